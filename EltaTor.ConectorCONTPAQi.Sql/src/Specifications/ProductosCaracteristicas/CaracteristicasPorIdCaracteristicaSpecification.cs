using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.ProductosCaracteristicas;

public sealed class CaracteristicasPorIdCaracteristicaSpecification : Specification<CaracteristicasProductos>
{
    public CaracteristicasPorIdCaracteristicaSpecification(int idProducto, int idAlmacen)
    {
        Query.Where(c => c.CIDPRODUCTO == idProducto && c.CIDALMACEN == idAlmacen);
    }
}
