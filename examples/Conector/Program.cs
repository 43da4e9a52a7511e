/*
 * Runs one data-layer operation chosen by the first argument and prints its result. It builds the
 * provider from appsettings.json through Registro, resolves the DatabaseConnectionService
 * singleton, and resolves repositories from a single scope so they share that scope's company
 * context. For the company commands, the second argument names the company database, and
 * CambiarConexionComercialEmpresa is called with it before any repository is resolved. Most
 * commands then call both the entity repository and its Resumen-typed counterpart. The process
 * returns 0 after a handled command and 1 after printing the usage text.
 */
using Conector;
using EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Enums;
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Repositories;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// One command a job of the data layer, printing what comes back.
var configuration = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
// Disposing the provider at exit also disposes the singletons it created.
using var services = Registro.Servicios(configuration);
var conexion = services.GetRequiredService<DatabaseConnectionService>();
// There is one scope for the whole run; its scoped context and repositories are created on first
// request, which comes after the connection switch below, and they are disposed with the scope.
using var scope = services.CreateScope();
// Resolves from the scope rather than the root provider, so scoped repositories and the company
// context are shared within the run.
T Servicio<T>() => scope.ServiceProvider.GetRequiredService<T>();
// Missing arguments come back as null instead of throwing, which lets the when clauses test Arg(n)
// == null.
string Arg(int i) => i < args.Length ? args[i] : null;
// A missing or non-numeric argument throws, since int.Parse rejects both null and non-digits.
int Num(int i) => int.Parse(Arg(i));

void Mostrar(string titulo, object resultado)
{
    Console.WriteLine(titulo + ":");
    // Any enumerable except a string is printed row by row. A string or a single object becomes a
    // one-element list, so a null result prints "null" rather than "(none)".
    var filas = resultado is System.Collections.IEnumerable lista && resultado is not string ? lista.Cast<object>().ToList() : [resultado];
    if (filas.Count == 0) Console.WriteLine("  (none)");
    // Each row prints its public properties as Name=value joined by " | ", for example Id=3 |
    // Codigo=A1 | Nombre=x | Cantidad=0.
    foreach (var fila in filas)
        Console.WriteLine("  " + (fila == null ? "null" : string.Join(" | ", fila.GetType().GetProperties().Select(p => $"{p.Name}={p.GetValue(fila)}"))));
}

var comando = Arg(0);
// These commands take the database name as the second argument, and the switch happens before the
// scoped context and repositories are first resolved.
if (comando is "monedas" or "movimientos" or "parametros" or "productos" or "capas" or "caracteristicas" or "series")
    conexion.CambiarConexionComercialEmpresa(Arg(1));
switch (comando)
{
    // Calls BaseDeDatosAsistenteConexion first, then prints whether the assistant database exists.
    case "asistente":
        conexion.BaseDeDatosAsistenteConexion();
        Console.WriteLine("existeAsistenteConexionBD: " + conexion.existeAsistenteConexionBD());
        break;
    case "whatsapp":
        Mostrar("obtenerConfigWhatsapp", conexion.obtenerConfigWhatsapp());
        break;
    case "empresas":
        Mostrar("TraerTodo", Servicio<EmpresaSqlRepository>().TraerTodo());
        Mostrar("TraerTodo (typed)", Servicio<EmpresaSqlRepository<Resumen>>().TraerTodo());
        break;
    case "empresa":
        Mostrar("BuscarPorNombre", Servicio<EmpresaSqlRepository>().BuscarPorNombre(Arg(1)));
        Mostrar("BuscarPorNombre (typed)", Servicio<EmpresaSqlRepository<Resumen>>().BuscarPorNombre(Arg(1)));
        break;
    case "usuarios":
        // Queries the AdminPAQ context directly; Registro fixes its connection string at
        // registration.
        Mostrar("CAC10000", Servicio<ContpaqiComercialAdminPAQDbContext>().CAC10000.ToList());
        break;
    // Only calls CambiarConexionComercialEmpresa; the process ends right after, so nothing later
    // in this run uses the new connection.
    case "cambiar":
        conexion.CambiarConexionComercialEmpresa(Arg(1));
        Console.WriteLine("CambiarConexionComercialEmpresa: " + Arg(1));
        break;
    // Case order matters: with no third argument all currencies are listed, a numeric argument is
    // looked up by id (for example, "monedas bd 2" calls BuscarPorId(2)), and anything else falls
    // through to the name lookup.
    case "monedas" when Arg(2) == null:
        Mostrar("TraerTodo", Servicio<MonedaSqlRepository>().TraerTodo());
        Mostrar("TraerTodo (typed)", Servicio<MonedaSqlRepository<Resumen>>().TraerTodo());
        break;
    case "monedas" when int.TryParse(Arg(2), out var id):
        Mostrar("BuscarPorId", Servicio<MonedaSqlRepository>().BuscarPorId(id));
        Mostrar("BuscarPorId (typed)", Servicio<MonedaSqlRepository<Resumen>>().BuscarPorId(id));
        break;
    case "monedas":
        Mostrar("BuscarPorNombre", Servicio<MonedaSqlRepository>().BuscarPorNombre(Arg(2)));
        Mostrar("BuscarPorNombre (typed)", Servicio<MonedaSqlRepository<Resumen>>().BuscarPorNombre(Arg(2)));
        break;
    case "movimientos" when Arg(2) == null:
        Mostrar("TraerTodo", Servicio<MovimientoSqlRepository>().TraerTodo());
        Mostrar("TraerTodo (typed)", Servicio<MovimientoSqlRepository<Resumen>>().TraerTodo());
        break;
    // With a document id present, Num(2) must parse, so a non-numeric id throws before any query
    // runs.
    case "movimientos":
        Mostrar("TraerPorDocumentoId", Servicio<MovimientoSqlRepository>().TraerPorDocumentoId(Num(2)));
        Mostrar("TraerPorDocumentoId (typed)", Servicio<MovimientoSqlRepository<Resumen>>().TraerPorDocumentoId(Num(2)));
        break;
    case "parametros":
        Mostrar("Buscar", Servicio<ParametrosSqlRepository>().Buscar());
        Mostrar("Buscar (typed)", Servicio<ParametrosSqlRepository<Resumen>>().Buscar());
        break;
    case "productos":
        var productos = Servicio<ProductoSqlRepository>();
        var tipados = Servicio<ProductoSqlRepository<Resumen>>();
        // A missing or unknown subcommand falls through to default and lists all products.
        switch (Arg(2))
        {
            case "codigo": Mostrar("BuscarPorCodigo", productos.BuscarPorCodigo(Arg(3))); Mostrar("BuscarPorCodigo (typed)", tipados.BuscarPorCodigo(Arg(3))); break;
            case "id": Mostrar("BuscarPorId", productos.BuscarPorId(Num(3))); Mostrar("BuscarPorId (typed)", tipados.BuscarPorId(Num(3))); break;
            // The number is cast to TipoProducto without a range check, so 3 means Servicio and
            // any other int is passed through as it is.
            case "tipo": Mostrar("TraerPorTipo", productos.TraerPorTipo((TipoProducto)Num(3))); Mostrar("TraerPorTipo (typed)", tipados.TraerPorTipo((TipoProducto)Num(3))); break;
            case "estatus": Mostrar("TraerPorEstatus", productos.TraerPorEstatus()); Mostrar("TraerPorEstatus (typed)", tipados.TraerPorEstatus()); break;
            // Only the untyped repository's BuscarPorCoincidencia is called; it takes the search
            // text and the page number from the fourth argument.
            case "buscar": Mostrar("BuscarPorCoincidencia", productos.BuscarPorCoincidencia(Arg(3), Num(4))); break;
            default: Mostrar("TraerTodo", productos.TraerTodo()); Mostrar("TraerTodo (typed)", tipados.TraerTodo()); break;
        }
        break;
    case "capas":
        Mostrar("BuscarPorIdProductoYIdAlmacen", Servicio<ProductoCapasSqlRepository>().BuscarPorIdProductoYIdAlmacen(Num(2), Num(3)));
        Mostrar("BuscarPorIdProductoYIdAlmacen (typed)", Servicio<ProductoCapasSqlRepository<Resumen>>().BuscarPorIdProductoYIdAlmacen(Num(2), Num(3)));
        break;
    // Without a fourth argument the unpaged query runs; with one, that argument is the page number
    // for the paginated query.
    case "caracteristicas" when Arg(4) == null:
        Mostrar("SinPaginacion", Servicio<ProductoCaracteristicasSqlRepository>().BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(Num(2), Num(3)));
        Mostrar("SinPaginacion (typed)", Servicio<ProductoCaracteristicasSqlRepository<Resumen>>().BuscarValoresCaracteristicasPorIdProductoYIdAlmacenSinPaginacion(Num(2), Num(3)));
        break;
    case "caracteristicas":
        Mostrar("Paginada", Servicio<ProductoCaracteristicasSqlRepository>().BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(Num(2), Num(3), Num(4)));
        Mostrar("Paginada (typed)", Servicio<ProductoCaracteristicasSqlRepository<Resumen>>().BuscarValoresCaracteristicasPorIdProductoYIdAlmacen(Num(2), Num(3), Num(4)));
        break;
    case "series":
        Mostrar("BuscarSeriesPorIdProducto", Servicio<ProductoNumeroSeriesSqlRepository>().BuscarSeriesPorIdProducto(Num(2)));
        Mostrar("BuscarSeriesPorIdProducto (typed)", Servicio<ProductoNumeroSeriesSqlRepository<Resumen>>().BuscarSeriesPorIdProducto(Num(2)));
        break;
    // Unknown or missing commands print the usage text and exit with code 1.
    default:
        Console.WriteLine("commands: asistente | whatsapp | empresas | empresa <nombre> | usuarios | cambiar <bd> | monedas <bd> [id|nombre] | movimientos <bd> [idDocumento]"
            + " | parametros <bd> | productos <bd> [codigo <c>|id <n>|tipo <n>|estatus|buscar <texto> <pagina>] | capas <bd> <idProducto> <idAlmacen>"
            + " | caracteristicas <bd> <idProducto> <idAlmacen> [pagina] | series <bd> <idProducto>");
        return 1;
}
// Reached only after a handled command.
return 0;
