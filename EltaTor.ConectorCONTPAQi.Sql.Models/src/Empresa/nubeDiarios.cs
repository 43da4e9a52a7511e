/*
 * Row with string code and name and an int CTIPO.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class nubeDiarios
{
    public string CCODIGO { get; set; } = null!;
    public string CNOMBRE { get; set; } = null!;
    public int CTIPO { get; set; }
}
