/*
 * Row of admNumerosSerie, keyed by CIDSERIE; series lookups filter CIDPRODUCTO.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class admNumerosSerie
{
    public int CIDSERIE { get; set; }
    public int CIDPRODUCTO { get; set; }
    public string CNUMEROSERIE { get; set; }
}
