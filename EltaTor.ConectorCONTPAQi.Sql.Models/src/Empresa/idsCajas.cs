/*
 * Row holding defaults for client, concept and payment concept, two series and folio pairs (Serie
 * with Folio, SeriePago with FolioPago), a cash limit, header and footer text, and audit users and
 * times.
 */
using System;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsCajas
{
    public int IdCaja { get; set; }
    public string Nombre { get; set; } = null!;
    public int IdUsuario { get; set; }
    public double ImporteMaximoEfectivo { get; set; }
    public int IdClienteDefault { get; set; }
    public int ConceptoDefault { get; set; }
    public string Serie { get; set; } = null!;
    public double Folio { get; set; }
    public int ConceptoPagoDefault { get; set; }
    public string SeriePago { get; set; } = null!;
    public double FolioPago { get; set; }
    public DateTime FechaHoraAlta { get; set; }
    public int IdUsuarioAlta { get; set; }
    public DateTime FechaHoraCambio { get; set; }
    public int IdUsuarioCambio { get; set; }
    /// <summary>
    /// Non-nullable, so a row that was never removed still holds a date, DateTime.MinValue when
    /// unset.
    /// </summary>
    public DateTime FechaHoraBaja { get; set; }
    public int IdUsuarioBaja { get; set; }
    public string Encabezado { get; set; } = null!;
    public string PiePagina { get; set; } = null!;
}
