/*
 * Printing settings row tied to IdUsuario: printer, paper size and font name as strings, font size
 * as an int, and the last change time.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsConfiguracionGeneral
{
    public int IdConfiguracionGeneral { get; set; }
    public int IdUsuario { get; set; }
    public string Impresora { get; set; } = null!;
    public string TamanoPapel { get; set; } = null!;
    public int TamanoFuente { get; set; }
    public string Fuente { get; set; } = null!;
    public DateTime FechaHoraCambio { get; set; }
}
