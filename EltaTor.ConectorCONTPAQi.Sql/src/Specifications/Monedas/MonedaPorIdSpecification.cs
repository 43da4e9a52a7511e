/*
 * Filters admMonedas to the row whose key, CIDMONEDA, equals id, so at most one row matches.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Monedas;

public sealed class MonedaPorIdSpecification : Specification<admMonedas>
{
    public MonedaPorIdSpecification(int id)
    {
        Query.Where(m => m.CIDMONEDA == id);
    }
}
