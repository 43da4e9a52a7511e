/*
 * Shared fixture for the Servidor collection. It starts an in-process SQL Server-compatible server
 * on a port chosen at start, with a temporary data folder seeded from the data folder beside the
 * test binaries, and stops it on dispose.
 */
using Conector;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SqlServerStandIn;

namespace EltaTor.Tests;

/// <summary>
/// The SQL Server stand-in hosted in-process on a free port, with a temporary data folder seeded
/// from tests/data.
/// </summary>
public sealed class Servidor : IDisposable
{
    private readonly Server _server;
    public string Cadena { get; }

    public Servidor()
    {
        _server = new Server(Directory.CreateTempSubdirectory("eltator-").FullName, Path.Combine(AppContext.BaseDirectory, "data"));
        // Start(0) returns the bound port. The string has no Initial Catalog, and Escalar appends
        // one per call.
        Cadena = $"Data Source=127.0.0.1,{_server.Start(0)};User ID=sa;Password=x;Encrypt=False;Connect Retry Count=0";
    }

    /// <summary>
    /// Each call builds a provider from the shared registration, overriding only
    /// ContpaqiConnection.
    /// </summary>
    public ServiceProvider Servicios(string cadena = null) => Registro.Servicios(new ConfigurationBuilder()
        .AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:ContpaqiConnection"] = cadena ?? Cadena }).Build());

    public object Escalar(string baseDatos, string sql)
    {
        using var conexion = new SqlConnection(Cadena + ";Initial Catalog=" + baseDatos);
        conexion.Open();
        using var comando = new SqlCommand(sql, conexion);
        // Returns the first column of the first row, or null when no rows come back, as with the
        // DELETE and INSERT batches.
        return comando.ExecuteScalar();
    }

    public void Dispose() => _server.Stop();
}

/// <summary>
/// Classes tagged with this collection name share one Servidor and do not run in parallel with each
/// other.
/// </summary>
[CollectionDefinition("Servidor")]
public sealed class ServidorCollection : ICollectionFixture<Servidor>;
