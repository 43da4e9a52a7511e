/*
 * Narrows the CaracteristicasProductos query by its CIDPRODUCTO, which the SQL takes from
 * CIDPRODUCTOPADRE, so the id given is the parent product's id; CIDALMACEN is the movement's
 * warehouse.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.ProductosCaracteristicas;

public sealed class CaracteristicasPorIdProductoYAlmacenSpecification : Specification<CaracteristicasProductos>
{
    public CaracteristicasPorIdProductoYAlmacenSpecification(int idProducto, int idAlmacen)
    {
        Query.Where(c => c.CIDPRODUCTO == idProducto && c.CIDALMACEN == idAlmacen);
    }
}
