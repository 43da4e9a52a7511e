/*
 * Maps Empresas keyed by CIDEMPRESA. Its connection comes through options, which Registro builds
 * from the ContpaqiConnection string pointed at the generales database name.
 */
using EltaTor.ConectorCONTPAQi.Sql.Models.Generales;
using Microsoft.EntityFrameworkCore;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts;

public class ContpaqiComercialGeneralesDbContext : DbContext
{
    public ContpaqiComercialGeneralesDbContext(DbContextOptions<ContpaqiComercialGeneralesDbContext> options)
        : base(options)
    {
    }

    public virtual DbSet<Empresas> Empresas { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Empresas>(entity => entity.HasKey(e => e.CIDEMPRESA));
    }
}
