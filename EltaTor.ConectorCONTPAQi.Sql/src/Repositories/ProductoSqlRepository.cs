/*
 * Reads product rows from the `admProductos` table. The non-generic repository returns the tracked
 * entities. The generic one projects each query to `T` through the AutoMapper configuration.
 * Single-product lookups use `SingleOrDefault`: they return null when no row matches and throw
 * `InvalidOperationException` when more than one does. List queries run at once and give an empty
 * list when nothing matches.
 */
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Enums;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using Microsoft.EntityFrameworkCore;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class ProductoSqlRepository : ContpaqiComercialSqlRepositoryBase<admProductos>, IProductoSqlRepository<admProductos>
{
    
    private readonly ContpaqiComercialEmpresaDbContext _context;

    public ProductoSqlRepository(ContpaqiComercialEmpresaDbContext context)
        : base(context)
    {
        _context = context;
    }

    public admProductos BuscarPorCodigo(string codigoProducto)
    {
        // `@p0` is filled from `codigoProducto` as a database parameter, not pasted into the SQL
        // text. Duplicate codes make this call throw.
        return _context.admProductos.FromSqlRaw("SELECT * FROM admProductos WHERE CCODIGOPRODUCTO = @p0", codigoProducto).SingleOrDefault();
    }

    public admProductos BuscarPorId(int idProducto)
    {
        // The same raw SQL lookup as above, this time keyed on `CIDPRODUCTO`.
        return _context.admProductos.FromSqlRaw("SELECT * FROM admProductos WHERE CIDPRODUCTO = @p0", idProducto).SingleOrDefault();
    }

    public List<admProductos> TraerPorTipo(TipoProducto tipoProducto)
    {
        return _context.admProductos.WithSpecification(new Specifications.Productos.ProductosPorTipoSpecification(tipoProducto)).ToList();
    }

    public List<admProductos> TraerTodo()
    {
        // Spreading the `DbSet` into a collection expression enumerates it, which loads every
        // product row into memory.
        return [.. _context.admProductos];
    }

    public List<admProductos> TraerPorEstatus()
    {
        return _context.admProductos.WithSpecification(new Specifications.Productos.ProductosPorEstatusSpecification()).ToList();
    }

    public List<admProductos> BuscarPorCoincidencia(string codigoProducto, int seleccionPaginada)
    {
        // Returns one page of nine products whose code or name contains the search text.
        // `seleccionPaginada` is a zero-based page index: for example, 2 skips 18 rows and returns
        // rows 19 to 27. Ordering by `CIDPRODUCTO` before `Skip` keeps the pages in a fixed order
        // between calls.
        return _context.admProductos.OrderBy(c => c.CIDPRODUCTO).Where(c => c.CCODIGOPRODUCTO.Contains(codigoProducto) || c.CNOMBREPRODUCTO.Contains(codigoProducto)).Skip(seleccionPaginada * 9).Take(9).ToList();
    }

}

public sealed class ProductoSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<admProductos, T>, IProductoSqlRepository<T>
    where T : class, new()
{
    private readonly ContpaqiComercialEmpresaDbContext _context;
    private readonly AutoMapper.IMapper _mapper;

    public ProductoSqlRepository(ContpaqiComercialEmpresaDbContext context, AutoMapper.IMapper mapper)
        : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public T BuscarPorCodigo(string codigoProducto)
    {
        // Unlike the non-generic class, the lookups here go through specifications rather than raw
        // SQL. The projection to `T` needs a configured map from `admProductos`.
        return _context.admProductos.WithSpecification(new Specifications.Productos.ProductoPorCodigoSpecification(codigoProducto)).ProjectTo<T>(_mapper.ConfigurationProvider).SingleOrDefault();
    }

    public T BuscarPorId(int idProducto)
    {
        return _context.admProductos.WithSpecification(new Specifications.Productos.ProductoPorIdSpecification(idProducto)).ProjectTo<T>(_mapper.ConfigurationProvider).SingleOrDefault();
    }

    public List<T> TraerPorTipo(TipoProducto tipoProducto)
    {
        return _context.admProductos.WithSpecification(new Specifications.Productos.ProductosPorTipoSpecification(tipoProducto)).ProjectTo<T>(_mapper.ConfigurationProvider).ToList();
    }

    public List<T> TraerTodo()
    {
        // Projects the whole table, so each product row comes back as a `T`.
        return _context.admProductos.ProjectTo<T>(_mapper.ConfigurationProvider).ToList();
    }

    public List<T> TraerPorEstatus()
    {
        return _context.admProductos.WithSpecification(new Specifications.Productos.ProductosPorEstatusSpecification()).ProjectTo<T>(_mapper.ConfigurationProvider).ToList();
    }
}
