/*
 * Filters the admNumerosSerie table, not the CapasProductos query, by CIDPRODUCTO, so it also
 * returns serials whose CESTADO is not 1.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.ProductosCapas;

public sealed class SeriesPorIdProductoSpecification : Specification<admNumerosSerie>
{
    public SeriesPorIdProductoSpecification(int idProducto)
    {
        Query.Where(s => s.CIDPRODUCTO == idProducto);
    }
}
