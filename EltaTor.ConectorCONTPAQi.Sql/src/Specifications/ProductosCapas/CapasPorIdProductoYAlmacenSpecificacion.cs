/*
 * Narrows the CapasProductos raw query to one product and one warehouse; EF Core wraps the SQL and
 * applies both conditions over it.
 */
using Ardalis.Specification;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

namespace EltaTor.ConectorCONTPAQi.Sql.Specifications.ProductosCapas;

public sealed class CapasPorIdProductoYAlmacenSpecificacion : Specification<CapasProductos>
{
    public CapasPorIdProductoYAlmacenSpecificacion(int idProducto, int idAlmacen)
    {
        Query.Where(c => c.CIDPRODUCTO == idProducto && c.CIDALMACEN == idAlmacen);
    }
}
