/*
 * Reads serial-number rows for a product from the company database through Entity Framework. The
 * non-generic repository returns the `admNumerosSerie` entities themselves. The generic one turns
 * the same query into an AutoMapper projection to `T`. Both pass the context to the base class and
 * also keep their own reference to it for these queries.
 */
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class ProductoNumeroSeriesSqlRepository : ContpaqiComercialSqlRepositoryBase<admNumerosSerie>, IProductoNumeroSerieRepository<admNumerosSerie>
{
    private readonly ContpaqiComercialEmpresaDbContext _context;

    public ProductoNumeroSeriesSqlRepository(ContpaqiComercialEmpresaDbContext context)
        : base(context)
    {
        _context = context;
    }

    public List<admNumerosSerie> BuscarSeriesPorIdProducto(int idProducto)
    {
        // `WithSpecification` adds the specification's criteria to the query, and `ToList` runs it
        // at once, giving an empty list when no row matches.
        return _context.admNumerosSerie.WithSpecification(new Specifications.ProductosCapas.SeriesPorIdProductoSpecification(idProducto)).ToList();
    }
}

public sealed class ProductoNumeroSeriesSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<admNumerosSerie, T>, IProductoNumeroSerieRepository<T>
    where T : class, new()
{
    private readonly ContpaqiComercialEmpresaDbContext _context;
    private readonly AutoMapper.IMapper _mapper;
    public ProductoNumeroSeriesSqlRepository(ContpaqiComercialEmpresaDbContext context, AutoMapper.IMapper mapper)
        : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public List<T> BuscarSeriesPorIdProducto(int idProducto)
    {
        // `ProjectTo` builds the mapping into the SQL select, so only the columns `T` needs are
        // read. It needs a configured map from `admNumerosSerie` to `T`, or it fails at run time.
        return _context.admNumerosSerie.WithSpecification(new Specifications.ProductosCapas.SeriesPorIdProductoSpecification(idProducto)).ProjectTo<T>(_mapper.ConfigurationProvider).ToList();
    }
}
