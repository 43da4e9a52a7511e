/*
 * Tests DatabaseConnectionService against the shared server: creating and seeding the assistant
 * database, picking the WhatsApp settings of the company flagged in use, and switching to a
 * company database. Each test resolves the service from a new provider and checks results with raw
 * SQL through Servidor.Escalar. All classes in the Servidor collection share one server, so the
 * seeded counts must hold across tests. Any rows a test adds are either rolled back or replaced by
 * Empresas.
 */
using EltaTor.ConectorCONTPAQi.Sql.Contexts;
using EltaTor.ConectorCONTPAQi.Sql.Models.Constants;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace EltaTor.Tests;

/// <summary>
/// The assistant database, the WhatsApp settings and the company switch.
/// </summary>
[Collection("Servidor")]
public class AsistenteTests(Servidor servidor)
{
    private const string Asistente = ContpaqiComercialSqlConstants.AsistenteConexionEltaTorDatabaseName;

    /// <summary>
    /// Each call builds a new provider. A non-null string replaces the configured connection, which
    /// is how one test reaches an unreachable server.
    /// </summary>
    private DatabaseConnectionService Conexion(string cadena = null) => servidor.Servicios(cadena).GetRequiredService<DatabaseConnectionService>();

    /// <summary>
    /// The table name is concatenated into the SQL, so only the fixed names below are passed. The
    /// scalar comes back boxed, hence the conversion.
    /// </summary>
    private long Contar(string tabla) => Convert.ToInt64(servidor.Escalar(Asistente, "SELECT count(*) FROM " + tabla));

    [Fact]
    public void BaseDeDatosAsistente_se_crea_con_permisos_roles_superusuario_y_enlaces()
    {
        var conexion = Conexion();
        conexion.BaseDeDatosAsistenteConexion();

        Assert.True(conexion.existeAsistenteConexionBD());
        Assert.Equal(23, Contar("IdsBotPermisos"));
        Assert.Equal("SuperUser", servidor.Escalar(Asistente, "SELECT Rol FROM IdsBotRoles WHERE IdRol = 1"));
        Assert.Equal(1L, Convert.ToInt64(servidor.Escalar(Asistente, "SELECT IdRol FROM IdsBotUsuarios WHERE Usuario = 'super'")));
        Assert.Equal(38, Contar("IdsBotRolPermiso"));
    }

    [Fact]
    public void BaseDeDatosAsistente_existente_no_se_siembra_otra_vez()
    {
        // A second run must not seed again: the counts below match one seeding.
        Conexion().BaseDeDatosAsistenteConexion();
        Conexion().BaseDeDatosAsistenteConexion();

        Assert.Equal(2, Contar("IdsBotRoles"));
        Assert.Equal(1, Contar("IdsBotUsuarios"));
    }

    [Fact]
    public void Usuario_con_solo_IdRol_no_agrega_un_rol_vacio()
    {
        using var servicios = servidor.Servicios();
        servicios.GetRequiredService<DatabaseConnectionService>().BaseDeDatosAsistenteConexion();
        using var context = servicios.GetRequiredService<IDbContextFactory<AsistenteConexionEltaTorDbContext>>().CreateDbContext();
        // Rolled back at the end so the other tests still count one user; the stand-in has no savepoints.
        using var transaccion = context.Database.BeginTransaction();
        context.Database.AutoSavepointsEnabled = false;
        // Only IdRol is set, so the role count must stay at the two seeded roles.
        context.IdsBotUsuarios.Add(new idsBotUsuarios { IdRol = 2, Usuario = "ventas", Contrasena = "x", Nombre = "Ventas" });
        context.SaveChanges();

        Assert.Equal(2, context.IdsBotRoles.Count());
        Assert.Equal(2, context.IdsBotUsuarios.Where(u => u.Usuario == "ventas").Select(u => u.IdRol).Single());
    }

    /// <summary>
    /// Clears both tables and inserts the given VALUES tuples, with columns in the listed order. A
    /// null second argument leaves the WhatsApp table empty.
    /// </summary>
    private void Empresas(string filas, string configuraciones)
    {
        Conexion().BaseDeDatosAsistenteConexion();
        servidor.Escalar(Asistente, "DELETE FROM IdsBotEmpresasRegistradas; DELETE FROM IdsBotConfiguracionWhatsapp;"
            + " INSERT INTO IdsBotEmpresasRegistradas (NombreEmpresa, RutaEmpresa, EnUso, IdEmpresaContpaq) VALUES " + filas
            + (configuraciones == null ? "" : "; INSERT INTO IdsBotConfiguracionWhatsapp (IdTelefonoCompania, IdCuentaCompania, IdApp, TokenAcceso,"
            + " TokenWebhook, IdEmpresaContpaq, FechaHoraActualizacion) VALUES " + configuraciones));
    }

    [Fact]
    public void ConfigWhatsapp_es_la_de_la_empresa_en_uso()
    {
        // Both companies have a configuration, but only company 2 has EnUso = 1, so TEL-2 must
        // win.
        Empresas("('Norte', 'adNORTE', 0, 1), ('Pruebas', 'adPRUEBAS', 1, 2)",
            "('TEL-1', 'C1', 'A1', 'T1', 'W1', 1, '2024-01-01'), ('TEL-2', 'C2', 'A2', 'T2', 'W2', 2, '2024-01-02')");

        var configuracion = Conexion().obtenerConfigWhatsapp();

        Assert.Equal("TEL-2", configuracion.IdTelefonoCompania);
        Assert.Equal("W2", configuracion.TokenWebhook);
    }

    [Fact]
    public void ConfigWhatsapp_vacia_sin_base_o_sin_empresa_en_uso_y_nula_sin_fila()
    {
        // Loopback port 1 with no retries and a three-second timeout fails fast. The service then
        // returns a configuration with Id 0 rather than throwing.
        var inalcanzable = Conexion("Data Source=127.0.0.1,1;User ID=sa;Password=x;Encrypt=False;Connect Retry Count=0;Connect Timeout=3");
        Assert.Equal(0, inalcanzable.obtenerConfigWhatsapp().IdConfiguracionWhatsapp);
        Assert.False(inalcanzable.existeAsistenteConexionBD());

        Empresas("('Norte', 'adNORTE', 0, 1)", "('TEL-1', 'C1', 'A1', 'T1', 'W1', 1, '2024-01-01')");
        var sinEmpresaEnUso = Conexion().obtenerConfigWhatsapp();
        Assert.NotNull(sinEmpresaEnUso);
        Assert.Equal("", sinEmpresaEnUso.IdTelefonoCompania);

        // When the company is in use but has no configuration row, the result is null, unlike the
        // two cases above.
        Empresas("('Norte', 'adNORTE', 1, 1)", null);
        Assert.Null(Conexion().obtenerConfigWhatsapp());
    }

    [Fact]
    public void CambiarEmpresa_crea_las_tablas_del_bot_una_sola_vez()
    {
        var conexion = Conexion();
        conexion.CambiarConexionComercialEmpresa("adPRUEBAS");
        conexion.CambiarConexionComercialEmpresa("adPRUEBAS");

        // COL_LENGTH yields NULL when the column does not exist, so a non-null result proves
        // IdProducto was added.
        Assert.Equal(16L, Convert.ToInt64(servidor.Escalar("adPRUEBAS", "SELECT count(*) FROM sys.objects WHERE type = 'U' AND name LIKE 'idsBot%'")));
        Assert.Equal(7L, Convert.ToInt64(servidor.Escalar("adPRUEBAS", "SELECT count(*) FROM idsBotConversacionEstados")));
        Assert.NotEqual(DBNull.Value, servidor.Escalar("adPRUEBAS", "SELECT COL_LENGTH('dbo.idsBotCotizacionDetalles', 'IdProducto')"));
    }
}
