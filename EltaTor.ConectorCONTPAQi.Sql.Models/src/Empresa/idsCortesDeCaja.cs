/*
 * Closing summary for one IdCaja: totals and counts for sales and cancelled sales, pending credit
 * balance, delivered and final cash, observations, and audit users and times.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsCortesDeCaja
{
    public int IdCorteCaja { get; set; }
    public int IdCaja { get; set; }
    public decimal ImporteTotalVentas { get; set; }
    public int CantidadVentas { get; set; }
    public decimal ImporteTotalCancelado { get; set; }
    public int CantidadVentasCanceladas { get; set; }
    public DateTime FechaCorte { get; set; }
    public int IdUsuarioRealizaCorte { get; set; }
    public int IdUsuarioAlta { get; set; }
    public DateTime FechaHoraAlta { get; set; }
    public int IdUsuarioCambio { get; set; }
    public DateTime FechaHoraCambio { get; set; }
    public decimal ImporteSaldoPendienteCredito { get; set; }
    /// <summary>
    /// The two cash amounts are double while the other totals are decimal, so arithmetic mixing
    /// them needs an explicit conversion.
    /// </summary>
    public double EfectivoEntregado { get; set; }
    public double EfectivoFinal { get; set; }
    public string Observaciones { get; set; } = null!;

    /// <summary>
    /// Excluded from mapping; callers set it.
    /// </summary>
    [NotMapped]
    public string NombreCaja { get; set; } = null!;
}
