/*
 * Movement lookup by id or by document id, or all movements, returned as T.
 */
namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IMovimientoSqlRepository<T>
{
    T BuscarPorId(int idMovimiento);
    List<T> TraerPorDocumentoId(int idDocumento);
    List<T> TraerTodo();
}
