/*
 * Amount entry tied to a turno, caja, skim type and concept, with a decimal Importe, currency key
 * and exchange rate, a Baja flag, and audit users and times.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsSkims
{
    public int IdSkim { get; set; }
    public int IdTurno { get; set; }
    public int IdTipoSkim { get; set; }
    public int IdCaja { get; set; }
    public DateTime Fecha { get; set; }
    public decimal Importe { get; set; }
    public int IdUsuarioAlta { get; set; }
    public DateTime FechaHoraAlta { get; set; }
    public int IdUsuarioCambio { get; set; }
    public DateTime FechaHoraCambio { get; set; }
    public bool Baja { get; set; }
    public int IdConceptoSkim { get; set; }
    public string ClaveMoneda { get; set; } = null!;
    public decimal ValorTipoCambio { get; set; }

    /// <summary>
    /// Both names below are excluded from mapping, and the null! initializer really assigns null,
    /// so they stay null until callers fill them.
    /// </summary>
    [NotMapped]
    public string ConceptoSkim { get; set; } = null!;

    [NotMapped]
    public string NombreCaja { get; set; } = null!;
}
