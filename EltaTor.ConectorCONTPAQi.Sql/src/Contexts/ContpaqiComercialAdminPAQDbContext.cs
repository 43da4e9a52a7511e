/*
 * An Entity Framework Core context that maps the CAC10000 table and applies the
 * Modern_Spanish_CI_AS collation to the whole model. OnModelCreating defines the table's composite
 * key, two named indexes, column lengths, non-Unicode storage, and SQL defaults that the database
 * fills in for columns left unset on insert.
 */
using EltaTor.ConectorCONTPAQi.Sql.Models.AdminPAQ;
using Microsoft.EntityFrameworkCore;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts;

public class ContpaqiComercialAdminPAQDbContext : DbContext
{
    public ContpaqiComercialAdminPAQDbContext(DbContextOptions<ContpaqiComercialAdminPAQDbContext> options)
        : base(options)
    {
    }

    public virtual DbSet<CAC10000> CAC10000 { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.UseCollation("Modern_Spanish_CI_AS");

        modelBuilder.Entity<CAC10000>(entity =>
        {
            // A row is identified by user, system and CLAVE together, so the same CLAVE can repeat
            // across different users or systems.
            entity.HasKey(e => new { e.IDUSUARIO, e.IDSISTEMA, e.CLAVE });

            entity.HasIndex(e => e.CLAVE, "PORCLAVEUSUARIO");

            entity.HasIndex(e => new { e.NIVEL, e.CIDAUTOINCSQL }, "NIVEL");

            entity.Property(e => e.IDSISTEMA)
                .HasMaxLength(1)
                .IsUnicode(false)
                .HasDefaultValueSql("('')");
            entity.Property(e => e.CLAVE)
                .HasMaxLength(15)
                .IsUnicode(false)
                .HasDefaultValueSql("('')");
            // The database generates this value on insert, and EF reads it back instead of sending
            // it.
            entity.Property(e => e.CIDAUTOINCSQL).ValueGeneratedOnAdd();
            entity.Property(e => e.NOMBRE)
                .HasMaxLength(30)
                .IsUnicode(false)
                .HasDefaultValueSql("('')");
            entity.Property(e => e.PASSWORD)
                .HasMaxLength(10)
                .IsUnicode(false)
                .HasDefaultValueSql("('')");
            entity.Property(e => e.FECHAALTA)
                .HasDefaultValueSql("('18991230')")
                .HasColumnType("datetime");
            entity.Property(e => e.FECHAVENCIMIENTO)
                .HasDefaultValueSql("('18991230')")
                .HasColumnType("datetime");
        });
    }
}
