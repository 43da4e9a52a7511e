/*
 * Product lookups by code or id, lists by TipoProducto or by status, or all products; T is the row
 * type.
 */
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Enums;

namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

public interface IProductoSqlRepository<T>
{
    T BuscarPorCodigo(string codigoProducto);
    T BuscarPorId(int idProducto);
    List<T> TraerPorTipo(TipoProducto tipoProducto);
    List<T> TraerTodo();
    List<T> TraerPorEstatus();
}
