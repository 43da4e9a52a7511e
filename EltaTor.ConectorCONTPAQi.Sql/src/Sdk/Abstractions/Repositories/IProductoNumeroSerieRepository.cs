/*
 * Serial number rows of one product, returned as T.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IProductoNumeroSerieRepository<T>
{
    List<T> BuscarSeriesPorIdProducto(int idProducto);
}
