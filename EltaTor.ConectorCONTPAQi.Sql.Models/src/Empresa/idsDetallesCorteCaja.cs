/*
 * Row placing one IdVenta under one IdCorteCaja, with audit users and times and a Baja flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsDetallesCorteCaja
{
    public int IdDetalleCorteCaja { get; set; }
    public int IdCorteCaja { get; set; }
    public int IdVenta { get; set; }
    public int IdUsuarioAlta { get; set; }
    public int IdUsuarioCambio { get; set; }
    public DateTime FechaHoraAlta { get; set; }
    public DateTime FechaHoraCambio { get; set; }
    public bool Baja { get; set; }

    /// <summary>
    /// Excluded from mapping, so callers fill it after loading.
    /// </summary>
    [NotMapped]
    public string NombreCaja { get; set; } = null!;
}
