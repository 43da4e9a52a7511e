/*
 * Row of admProductos; specifications filter it by code, id, CTIPOPRODUCTO and CSTATUSPRODUCTO
 * equal to 1.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class admProductos
{
    public int CIDPRODUCTO { get; set; }
    public string CCODIGOPRODUCTO { get; set; }
    public string CNOMBREPRODUCTO { get; set; }
    public int CTIPOPRODUCTO { get; set; }
    public int CSTATUSPRODUCTO { get; set; }
}
