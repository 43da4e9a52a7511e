/*
 * Loads the "ContpaqiConnection" connection string from configuration into two settable
 * properties, one for the company database and one for the assistant database. Each falls back to
 * an empty string when the key is missing, and callers may replace either value after
 * construction.
 */
using Microsoft.Extensions.Configuration;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts;

public class ConnectionStringService
{
    private string _connectionStringEmpresa = "";
    private string _connectionStringAsistente = "";

    public ConnectionStringService(IConfiguration configuration)
    {
        _connectionStringEmpresa = configuration.GetConnectionString("ContpaqiConnection") ?? "";
        // Both fields read the same key, so they hold equal values until one setter changes one of
        // them.
        _connectionStringAsistente = configuration.GetConnectionString("ContpaqiConnection") ?? "";
    }

    public string ConnectionStringEmpresa
    {
        get => _connectionStringEmpresa;
        set => _connectionStringEmpresa = value;
    }

    public string ConnectionStringAsistente
    {
        get => _connectionStringAsistente;
        set => _connectionStringAsistente = value;
    }
}
