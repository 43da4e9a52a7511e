using AutoMapper;
using Microsoft.EntityFrameworkCore;

namespace EltaTor.ConectorCONTPAQi.Sql.Repositories.Common;

/// <summary>
/// Common base of the repositories that return the stored rows as TEntity.
/// </summary>
public abstract class ContpaqiComercialSqlRepositoryBase<TEntity> where TEntity : class
{
    protected ContpaqiComercialSqlRepositoryBase(DbContext context)
    {
    }
}

/// <summary>
/// Common base of the repositories that project TEntity to TDto through AutoMapper.
/// </summary>
public abstract class ContpaqiComercialSqlRepositoryBase<TEntity, TDto> where TEntity : class where TDto : class
{
    protected ContpaqiComercialSqlRepositoryBase(DbContext context, IMapper mapper)
    {
    }
}
