/*
 * Reads the parameters row of a company database, either as the entity or projected to T through
 * AutoMapper; both versions require the table to hold exactly one row.
 */
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Repositories;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories;

public sealed class ParametrosSqlRepository : ContpaqiComercialSqlRepositoryBase<admParametros>, IParametrosRepository<admParametros>
{
    private readonly ContpaqiComercialEmpresaDbContext _context;

    public ParametrosSqlRepository(ContpaqiComercialEmpresaDbContext context) : base(context)
    {
        _context = context;
    }

    public admParametros Buscar()
    {
        // Single throws InvalidOperationException if the table is empty or holds more than one
        // row, so a missing or duplicated parameters record surfaces as an exception rather than
        // null.
        return _context.admParametros.Single();
    }
}

public sealed class ParametrosSqlRepository<T> : ContpaqiComercialSqlRepositoryBase<admParametros, T>, IParametrosRepository<T> where T : class, new()
{
    private readonly ContpaqiComercialEmpresaDbContext _context;
    private readonly IMapper _mapper;
    public ParametrosSqlRepository(ContpaqiComercialEmpresaDbContext context, IMapper mapper) : base(context, mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public T Buscar()
    {
        return _context.admParametros
            .ProjectTo<T>(_mapper.ConfigurationProvider)
            .Single();
    }
}
