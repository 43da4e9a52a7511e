/*
 * Filters admMovimientos to the row whose key, CIDMOVIMIENTO, equals id; at most one row matches.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Movimientos;

public sealed class MovimientoPorIdSpecification : Specification<admMovimientos>
{
    public MovimientoPorIdSpecification(int id)
    {
        Query.Where(m => m.CIDMOVIMIENTO == id);
    }
}
