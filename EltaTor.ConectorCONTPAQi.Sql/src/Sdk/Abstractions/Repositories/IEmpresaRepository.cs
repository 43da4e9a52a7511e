/*
 * Contract for company lookups by name, or for all companies, returned as T.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IEmpresaRepository<T>
{
    T BuscarPorNombre(string nombreEmpresa);
    List<T> TraerTodo();
}
