using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts;

/// <summary>
/// DbContext for Contpaqi Comercial empresa database access.
/// </summary>
public partial class ContpaqiComercialEmpresaDbContext : DbContext
{
    /// <summary>
    /// Runs on every context instance, so the connection string is read from the service each time
    /// a context is created rather than fixed at registration.
    /// </summary>
    protected override void OnConfiguring(
        DbContextOptionsBuilder optionsBuilder
    )
    {
        // Prevent EF Core from creating shadow properties
        optionsBuilder.ConfigureWarnings(b =>
            b.Throw(CoreEventId.ShadowPropertyCreated)
        );
        // ConnectionStringEmpresa selects the empresa database; a null or empty value fails at
        // this call or on first query.
        optionsBuilder.UseSqlServer(_connectionService.ConnectionStringEmpresa);
    }
}
