/*
 * Reads inventory movement rows from the company database context, as entities or projected to T
 * through AutoMapper. Single-movement lookups end in SingleOrDefault, so they return null when
 * nothing matches and throw on more than one match. The list queries return every row, or every
 * row the document specification selects, and give an empty list when there are none.
 */
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sql.Specifications.Movimientos;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class MovimientoSqlRepository : ContpaqiComercialSqlRepositoryBase<admMovimientos>, IMovimientoSqlRepository<admMovimientos>
{
    private readonly ContpaqiComercialEmpresaDbContext _context;

    public MovimientoSqlRepository(ContpaqiComercialEmpresaDbContext context) : base(context)
    {
        _context = context;
    }

    public admMovimientos BuscarPorId(int idMovimiento)
    {
        // A missing id yields null, so callers that need a movement must handle that case.
        var specification = new MovimientoPorIdSpecification(idMovimiento);
        return _context.admMovimientos
            .WithSpecification(specification)
            .SingleOrDefault();
    }

    public List<admMovimientos> TraerPorDocumentoId(int idDocumento)
    {
        // Gives the movements that the specification ties to one document; a document without
        // movements yields an empty list, never null.
        var specification = new MovimientosPorDocumentoIdSpecification(idDocumento);
        return _context.admMovimientos
            .WithSpecification(specification)
            .ToList();
    }

    public List<admMovimientos> TraerTodo()
    {
        // Loads the whole table with no filter or paging, so the list grows with every movement
        // stored.
        return _context.admMovimientos.ToList();
    }
}

public sealed class MovimientoSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<admMovimientos, T>, IMovimientoSqlRepository<T> where T : class, new()
{
    private readonly ContpaqiComercialEmpresaDbContext _context;
    private readonly IMapper _mapper;
    public MovimientoSqlRepository(ContpaqiComercialEmpresaDbContext context, IMapper mapper) : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public T BuscarPorId(int idMovimiento)
    {
        var specification = new MovimientoPorIdSpecification(idMovimiento);
        return _context.admMovimientos
            .WithSpecification(specification)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .SingleOrDefault();
    }

    public List<T> TraerPorDocumentoId(int idDocumento)
    {
        var specification = new MovimientosPorDocumentoIdSpecification(idDocumento);
        // The specification filters first and ProjectTo then shapes the result, so the mapping
        // sees only the document's rows.
        return _context.admMovimientos
            .WithSpecification(specification)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .ToList();
    }

    public List<T> TraerTodo()
    {
        return _context.admMovimientos
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .ToList();
    }
}
