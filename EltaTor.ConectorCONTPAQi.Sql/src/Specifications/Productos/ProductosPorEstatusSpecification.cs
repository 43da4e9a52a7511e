/*
 * Keeps only admProductos rows whose CSTATUSPRODUCTO equals 1; it takes no parameters.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Productos;

public sealed class ProductosPorEstatusSpecification : Specification<admProductos>
{
    public ProductosPorEstatusSpecification()
    {
        Query.Where(p => p.CSTATUSPRODUCTO == 1);
    }
}
