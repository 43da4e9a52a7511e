/*
 * Filters admProductos to the one row whose key, CIDPRODUCTO, equals id, or to none.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Productos;

public sealed class ProductoPorIdSpecification : Specification<admProductos>
{
    public ProductoPorIdSpecification(int id)
    {
        Query.Where(p => p.CIDPRODUCTO == id);
    }
}
