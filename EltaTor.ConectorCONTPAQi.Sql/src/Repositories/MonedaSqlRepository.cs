/*
 * Looks up currency rows in the company database context, returning either the entity or a
 * projection to T built by AutoMapper. Both classes pair each lookup with a specification and
 * finish with SingleOrDefault. A lookup therefore gives null on no match and throws when the
 * specification matches more than one row.
 */
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sql.Specifications.Monedas;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class MonedaSqlRepository : ContpaqiComercialSqlRepositoryBase<admMonedas>, IMonedaSqlRepository<admMonedas>
{
    private readonly ContpaqiComercialEmpresaDbContext _context;

    public MonedaSqlRepository(ContpaqiComercialEmpresaDbContext context) : base(context)
    {
        _context = context;
    }

    public admMonedas BuscarPorId(int idMoneda)
    {
        // SingleOrDefault, unlike FirstOrDefault, makes a duplicate id an error: two matching rows
        // raise InvalidOperationException instead of returning one of them.
        var specification = new MonedaPorIdSpecification(idMoneda);
        return _context.admMonedas
            .WithSpecification(specification)
            .SingleOrDefault();
    }

    public admMonedas BuscarPorNombre(string nombreMoneda)
    {
        // The same single-result rule holds for names: if two currencies share the name the call
        // throws, so this lookup only works while names stay unique.
        var specification = new MonedaPorNombreSpecification(nombreMoneda);
        return _context.admMonedas
            .WithSpecification(specification)
            .SingleOrDefault();
    }

    public List<admMonedas> TraerTodo()
    {
        // Unlike the company list, no row is filtered out here; every currency in the table is
        // loaded.
        return _context.admMonedas.ToList();
    }
}

public sealed class MonedaSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<admMonedas, T>, IMonedaSqlRepository<T> where T : class, new()
{
    private readonly ContpaqiComercialEmpresaDbContext _context;
    private readonly IMapper _mapper;
    public MonedaSqlRepository(ContpaqiComercialEmpresaDbContext context, IMapper mapper) : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public T BuscarPorId(int idMoneda)
    {
        var specification = new MonedaPorIdSpecification(idMoneda);
        return _context.admMonedas
            .WithSpecification(specification)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .SingleOrDefault();
    }

    public T BuscarPorNombre(string nombreMoneda)
    {
        var specification = new MonedaPorNombreSpecification(nombreMoneda);
        return _context.admMonedas
            .WithSpecification(specification)
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .SingleOrDefault();
    }

    public List<T> TraerTodo()
    {
        return _context.admMonedas
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .ToList();
    }
}
