/*
 * Reads company rows from the general database context, either as the entity itself or projected
 * to a caller-chosen type T through the AutoMapper configuration. Both classes pass the context to
 * their base, keep it for their own queries, and build name lookups from
 * EmpresaPorNombreSpecification. The two versions differ only in whether projection is added to
 * the query.
 */
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Generales;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using EltaTor.ConectorCONTPAQi.Sql.Specifications.Empresas;
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class EmpresaSqlRepository : ContpaqiComercialSqlRepositoryBase<Empresas>, IEmpresaRepository<Empresas>
{
    private readonly ContpaqiComercialGeneralesDbContext _context;

    public EmpresaSqlRepository(ContpaqiComercialGeneralesDbContext context) : base(context)
    {
        _context = context;
    }

    public Empresas BuscarPorNombre(string nombreEmpresa)
    {
        // The first match wins, and when no row matches FirstOrDefault returns null rather than
        // throwing, so callers must check the result.
        var specification = new EmpresaPorNombreSpecification(nombreEmpresa);
        return _context.Empresas
            .WithSpecification(specification)
            .FirstOrDefault();
    }

    public List<Empresas> TraerTodo()
    {
        // The filter is part of the database query, so excluded rows are never loaded; an empty
        // table gives an empty list, not null.
        return _context.Empresas
            .Where(e => e.CIDEMPRESA > 0)
            .ToList();
    }
}


public sealed class EmpresaSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<Empresas, T>, IEmpresaRepository<T> where T : class, new()
{
    private readonly ContpaqiComercialGeneralesDbContext _context;
    private readonly AutoMapper.IMapper _mapper;
    public EmpresaSqlRepository(ContpaqiComercialGeneralesDbContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public T BuscarPorNombre(string nombreEmpresa)
    {
        var specification = new EmpresaPorNombreSpecification(nombreEmpresa);
        return _context.Empresas
            .WithSpecification(specification)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .FirstOrDefault();
    }

    /// <summary>
    /// As in the untyped version, only rows with an id above zero are returned, so rows with id
    /// zero or below are left out.
    /// </summary>
    public List<T> TraerTodo()
    {
        return _context.Empresas
            .Where(e => e.CIDEMPRESA > 0)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .ToList();
    }
}
