/*
 * Single lookup of the company parameters row, returned as T.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IParametrosRepository<T>
{
    T Buscar();
}
