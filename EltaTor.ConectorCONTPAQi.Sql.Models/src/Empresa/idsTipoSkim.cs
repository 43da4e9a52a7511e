/*
 * Lookup row pairing IdTipoSkim with its TipoSkim text.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsTipoSkim
{
    public int IdTipoSkim { get; set; }
    public string TipoSkim { get; set; } = null!;
}
