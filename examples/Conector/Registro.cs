/*
 * Builds the service provider the example uses. Configuration and the two connection services are
 * singletons, the assistant and company contexts come from factories, and the generales and
 * AdminPAQ contexts get fixed connection strings. Every repository is scoped, and one AutoMapper
 * configuration maps each entity to Resumen. All connection strings derive from the
 * ContpaqiConnection entry and differ only in database name. Mapa fills Resumen's four columns for
 * each entity from one expression per column.
 */
using AutoMapper;
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Factories;
using EltaTor.ConectorCONTPAQi.Sql.Models.AdminPAQ;
using EltaTor.ConectorCONTPAQi.Sql.Models.Constants;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using EltaTor.ConectorCONTPAQi.Sql.Models.Generales;
using EltaTor.ConectorCONTPAQi.Sql.Repositories;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;

namespace Conector;

/// <summary>
/// The small row the typed repositories project to.
/// </summary>
public class Resumen
{
    public int Id { get; set; }
    public string Codigo { get; set; }
    public string Nombre { get; set; }
    public double Cantidad { get; set; }
}

/// <summary>
/// Wires the data layer as its host app does.
/// </summary>
public static class Registro
{
    public static ServiceProvider Servicios(IConfiguration configuration)
    {
        var cadena = configuration.GetConnectionString("ContpaqiConnection");
        var services = new ServiceCollection();
        services.AddSingleton(configuration);
        services.AddSingleton<ConnectionStringService>();
        services.AddSingleton<DatabaseConnectionService>();
        // Each factory call creates a new context, and each context reads the
        // ConnectionStringService singleton when it is configured.
        services.AddDbContextFactory<AsistenteConexionEltaTorDbContext>();
        services.AddDbContextFactory<ContpaqiComercialEmpresaDbContext>();
        // Exposes one company context per scope, created by the factory on first request, so every
        // scoped repository in that scope shares it.
        services.AddScoped(sp => sp.GetRequiredService<IDbContextFactory<ContpaqiComercialEmpresaDbContext>>().CreateDbContext());
        // Built from the captured ContpaqiConnection string with the generales database name, so
        // values set through ConnectionStringService do not reach this context.
        services.AddDbContext<ContpaqiComercialGeneralesDbContext>(o => o.UseSqlServer(
            ContpaqiComercialSqlConnectionStringFactory.CreateContpaqiComercialEmpresaConnectionString(cadena, ContpaqiComercialSqlConstants.ContpaqiComercialGeneralesDatabaseName)));
        services.AddDbContext<ContpaqiComercialAdminPAQDbContext>(o => o.UseSqlServer(
            ContpaqiComercialSqlConnectionStringFactory.CreateContpaqiComercialEmpresaConnectionString(cadena, ContpaqiComercialSqlConstants.ContpaqiComercialAdminPAQDatabaseName)));
        // Each repository, plain or open generic, is registered as scoped under its own concrete
        // type, so callers request the class itself, such as MonedaSqlRepository<Resumen>.
        foreach (var repositorio in new[] { typeof(EmpresaSqlRepository), typeof(EmpresaSqlRepository<>), typeof(MonedaSqlRepository), typeof(MonedaSqlRepository<>),
            typeof(MovimientoSqlRepository), typeof(MovimientoSqlRepository<>), typeof(ParametrosSqlRepository), typeof(ParametrosSqlRepository<>),
            typeof(ProductoSqlRepository), typeof(ProductoSqlRepository<>), typeof(ProductoCapasSqlRepository), typeof(ProductoCapasSqlRepository<>),
            typeof(ProductoCaracteristicasSqlRepository), typeof(ProductoCaracteristicasSqlRepository<>), typeof(ProductoNumeroSeriesSqlRepository), typeof(ProductoNumeroSeriesSqlRepository<>) })
            services.AddScoped(repositorio);
        // A single mapper is shared by all scopes, and its configuration is built once when the
        // provider is created.
        services.AddSingleton<IMapper>(new Mapper(new MapperConfiguration(cfg =>
        {
            // For Empresas, Codigo gets CRUTADATOS; entities with no quantity pass 0 for Cantidad.
            Mapa<Empresas>(cfg, e => e.CIDEMPRESA, e => e.CRUTADATOS, e => e.CNOMBREEMPRESA, e => 0);
            Mapa<admMonedas>(cfg, e => e.CIDMONEDA, e => "", e => e.CNOMBREMONEDA, e => 0);
            Mapa<admMovimientos>(cfg, e => e.CIDMOVIMIENTO, e => "", e => "", e => e.CNUMEROMOVIMIENTO);
            Mapa<admParametros>(cfg, e => e.CIDEMPRESA, e => "", e => e.CNOMBREEMPRESA, e => 0);
            Mapa<admProductos>(cfg, e => e.CIDPRODUCTO, e => e.CCODIGOPRODUCTO, e => e.CNOMBREPRODUCTO, e => e.CTIPOPRODUCTO);
            // For CapasProductos, Nombre holds CNUMEROSERIE, which is '' for rows from the layer
            // half of the query.
            Mapa<CapasProductos>(cfg, e => e.CIDPRODUCTO, e => e.CNUMEROLOTE, e => e.CNUMEROSERIE, e => e.CEXISTENCIA);
            // Codigo and Nombre carry CNEMOCARACTERISTICA1 and CNEMOCARACTERISTICA2, and Cantidad
            // carries the summed existencia.
            Mapa<CaracteristicasProductos>(cfg, e => e.CIDCaracteristica, e => e.CNEMOCARACTERISTICA1, e => e.CNEMOCARACTERISTICA2, e => e.existencia);
            Mapa<admNumerosSerie>(cfg, e => e.CIDSERIE, e => "", e => e.CNUMEROSERIE, e => 0);
        })));
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Each expression becomes the MapFrom source of one Resumen member. Int values widen into the
    /// double Cantidad inside the lambda, so CTIPOPRODUCTO 3 maps to Cantidad 3.0.
    /// </summary>
    private static void Mapa<T>(IMapperConfigurationExpression cfg, Expression<Func<T, int>> id, Expression<Func<T, string>> codigo,
        Expression<Func<T, string>> nombre, Expression<Func<T, double>> cantidad)
    {
        cfg.CreateMap<T, Resumen>()
            .ForMember(d => d.Id, o => o.MapFrom(id))
            .ForMember(d => d.Codigo, o => o.MapFrom(codigo))
            .ForMember(d => d.Nombre, o => o.MapFrom(nombre))
            .ForMember(d => d.Cantidad, o => o.MapFrom(cantidad));
    }
}
