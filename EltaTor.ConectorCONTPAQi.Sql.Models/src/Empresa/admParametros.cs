/*
 * Row of admParametros, keyed by CIDEMPRESA in the company context.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class admParametros
{
    public int CIDEMPRESA { get; set; }
    public string CNOMBREEMPRESA { get; set; }
}
