/*
 * Account row with C-prefixed names: string account code, name, type, currency and segment, plus
 * int status, cash-flow and CAFECTABLE fields.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class nubeCuentas
{
    public string CCUENTA { get; set; } = null!;
    public string CNOMBRE { get; set; } = null!;
    public int CESTATUS { get; set; }
    public int CFLUJOEFECTIVO { get; set; }
    public string CTIPO { get; set; } = null!;
    public string CMONEDA { get; set; } = null!;
    public int CAFECTABLE { get; set; }
    public string CSEGMENTO { get; set; } = null!;
}
