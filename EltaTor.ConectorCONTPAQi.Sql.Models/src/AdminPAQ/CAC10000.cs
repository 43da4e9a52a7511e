/*
 * Plain property bag for one CAC10000 record; every string starts as an empty string instead of
 * null, and both dates default to DateTime.MinValue until assigned.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.AdminPAQ;

public class CAC10000
{
    public int CIDAUTOINCSQL { get; set; }
    public string IDSISTEMA { get; set; } = "";
    public string CLAVE { get; set; } = "";
    public string NOMBRE { get; set; } = "";
    public string PASSWORD { get; set; } = "";
    public int IDUSUARIO { get; set; }
    public DateTime FECHAALTA { get; set; }
    public DateTime FECHAVENCIMIENTO { get; set; }
    public int NIVEL { get; set; }
}
