/*
 * Characteristic stock rows for one product and warehouse, either as one page or unpaged; Program
 * passes a page number.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IProductoCaracteristicasRepository<T>
{
    List<T> BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(int idProducto, int idAlmacen, int seleccionPaginada);
    List<T> BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(int idProducto, int idAlmacen);
}
