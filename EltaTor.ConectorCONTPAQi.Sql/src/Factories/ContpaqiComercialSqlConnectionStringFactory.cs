using EltaTor.ConectorCONTPAQi.Sql.Models.Constants;
using Microsoft.Data.SqlClient;

namespace EltaTor.ConectorCONTPAQi.Sql.Factories;

/// <summary>
/// Builds connection strings to another database on the same server with the same credentials.
/// </summary>
public static class ContpaqiComercialSqlConnectionStringFactory
{
    public static string CreateAsistenteDbConnectionString(string connectionString)
    {
        return CreateContpaqiComercialEmpresaConnectionString(connectionString, ContpaqiComercialSqlConstants.AsistenteConexionEltaTorDatabaseName);
    }

    public static string CreateContpaqiComercialEmpresaConnectionString(string connectionString, string nombreBaseDatos)
    {
        var builder = new SqlConnectionStringBuilder(connectionString) { InitialCatalog = nombreBaseDatos };
        return builder.ConnectionString;
    }
}
