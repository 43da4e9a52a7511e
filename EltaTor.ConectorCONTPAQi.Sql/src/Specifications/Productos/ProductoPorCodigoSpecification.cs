/*
 * Filters admProductos by CCODIGOPRODUCTO equal to the code; that column is not the mapped key, so
 * several rows could match.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Productos;

public sealed class ProductoPorCodigoSpecification : Specification<admProductos>
{
    public ProductoPorCodigoSpecification(string codigo)
    {
        Query.Where(p => p.CCODIGOPRODUCTO == codigo);
    }
}
