/*
 * Row of admMonedas; the company context keys it by CIDMONEDA.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class admMonedas
{
    public int CIDMONEDA { get; set; }
    public string CNOMBREMONEDA { get; set; }
}
