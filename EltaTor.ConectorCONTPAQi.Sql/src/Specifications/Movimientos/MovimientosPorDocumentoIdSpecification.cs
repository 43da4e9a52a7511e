/*
 * Filters admMovimientos to every line of one document by CIDDOCUMENTO; an id with no lines gives
 * an empty result.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Movimientos;

public sealed class MovimientosPorDocumentoIdSpecification : Specification<admMovimientos>
{
    public MovimientosPorDocumentoIdSpecification(int idDocumento)
    {
        Query.Where(m => m.CIDDOCUMENTO == idDocumento);
    }
}
