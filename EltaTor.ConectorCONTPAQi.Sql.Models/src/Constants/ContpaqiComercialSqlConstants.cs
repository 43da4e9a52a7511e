/*
 * Holds three database names as const strings, which callers compile in, so changing a value means
 * rebuilding every assembly that uses it.
 */
namespace EltaTor.ConectorCONTPAQi.Sql.Models.Constants
{
    public static class ContpaqiComercialSqlConstants
    {
        public const string ContpaqiComercialGeneralesDatabaseName = "CompacWAdmin";
        public const string ContpaqiComercialAdminPAQDatabaseName = "RepositorioAdminPAQ";
        public const string AsistenteConexionEltaTorDatabaseName = "AsistenteConexionEltaTor";
    }
}
