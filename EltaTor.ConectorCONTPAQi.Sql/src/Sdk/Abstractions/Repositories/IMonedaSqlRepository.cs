/*
 * Currency lookup by id or by name, or all currencies, returned as T.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IMonedaSqlRepository<T>
{
    T BuscarPorId(int idMoneda);
    T BuscarPorNombre(string nombreMoneda);
    List<T> TraerTodo();
}
