/*
 * Opening and closing record for an IdCaja and IdVendedor, tied to an IdCorteCaja.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsTurnos
{
    public int IdTurno { get; set; }
    public int IdVendedor { get; set; }
    public int IdUsuarioAperturaCaja { get; set; }
    public DateTime FechaHoraAperturaCaja { get; set; }
    public int IdUsuarioCierreCaja { get; set; }
    /// <summary>
    /// Nullable, unlike IdUsuarioCierreCaja, so an unclosed row has a null time but a user id of 0
    /// unless one is set.
    /// </summary>
    public DateTime? FechaHoraCierreCaja { get; set; }
    public int IdCorteCaja { get; set; }
    public int IdCaja { get; set; }

    [NotMapped]
    public string NombreCaja { get; set; } = null!;
}
