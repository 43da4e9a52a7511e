/*
 * Filters admProductos by CTIPOPRODUCTO against the enum's integer value, so TipoProducto.Servicio
 * matches 3; any int cast to TipoProducto is compared as it is.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Enums;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.Productos;

public sealed class ProductosPorTipoSpecification : Specification<admProductos>
{
    public ProductosPorTipoSpecification(TipoProducto tipoProducto)
    {
        Query.Where(p => p.CTIPOPRODUCTO == (int)tipoProducto);
    }
}
