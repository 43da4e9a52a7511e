/*
 * Inventory layer and serial rows for one product in one warehouse.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IProductoCapasRepository<T>
{
    List<T> BuscarPorIdProductoYIdAlmacen(int idProducto, int idAlmacen);
}
