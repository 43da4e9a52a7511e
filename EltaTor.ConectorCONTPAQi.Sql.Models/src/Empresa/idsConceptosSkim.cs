/*
 * Concept row tied to an IdTipoSkim, with a Baja flag and audit users and times.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsConceptosSkim
{
    public int IdConceptoSkim { get; set; }
    public string ConceptoSkim { get; set; } = null!;
    public int IdUsuarioAlta { get; set; }
    public DateTime FechaHoraAlta { get; set; }
    public int IdUsuarioCambio { get; set; }
    public DateTime FechaHoraCambio { get; set; }
    public bool Baja { get; set; }
    public int IdTipoSkim { get; set; }

    /// <summary>
    /// Excluded from database mapping; callers must fill it, because nothing here derives it from
    /// IdTipoSkim.
    /// </summary>
    [NotMapped]
    public string tipoSkim { get; set; } = null!;
}
