/*
 * Maps the assistant database's tables to entity sets and takes its connection from
 * ConnectionStringService instead of from injected options. OnConfiguring runs for each new
 * context instance, so every context the registered factory creates reads the string the service
 * holds at that moment. The model gives each table one key column and ties each user to one role
 * through IdRol. Roles and permissions are linked many-to-many through the idsBotRolPermiso join
 * entity.
 */
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using Microsoft.EntityFrameworkCore;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts;

/// <summary>
/// DbContext of the assistant's own database (registered companies, WhatsApp settings, users,
/// roles and permissions).
/// </summary>
public class AsistenteConexionEltaTorDbContext : DbContext
{
    /// <summary>
    /// Registro registers this service as a singleton, so every context instance reads the same
    /// current value.
    /// </summary>
    private readonly ConnectionStringService _connectionService;

    public AsistenteConexionEltaTorDbContext(ConnectionStringService connectionService)
    {
        _connectionService = connectionService;
    }

    public virtual DbSet<idsBotEmpresasRegistradas> IdsBotEmpresasRegistradas { get; set; }
    public virtual DbSet<idsBotConfiguracionWhatsapp> IdsBotConfiguracionWhatsapp { get; set; }
    public virtual DbSet<idsBotPermisos> IdsBotPermisos { get; set; }
    public virtual DbSet<idsBotRoles> IdsBotRoles { get; set; }
    public virtual DbSet<idsBotUsuarios> IdsBotUsuarios { get; set; }
    public virtual DbSet<idsBotRolPermiso> IdsBotRolPermiso { get; set; }

    /// <summary>
    /// Reads ConnectionStringAsistente when each context is created, after
    /// DatabaseConnectionService has pointed it at the assistant database.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlServer(_connectionService.ConnectionStringAsistente);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<idsBotEmpresasRegistradas>().HasKey(e => e.IdEmpresaRegistrada);
        modelBuilder.Entity<idsBotConfiguracionWhatsapp>().HasKey(e => e.IdConfiguracionWhatsapp);
        modelBuilder.Entity<idsBotPermisos>().HasKey(e => e.IdPermiso);
        modelBuilder.Entity<idsBotUsuarios>(entity =>
        {
            entity.HasKey(e => e.IdUsuario);
            // Each user has one Rol through IdRol, and idsBotRoles.Usuario is the inverse
            // collection.
            entity.HasOne(e => e.Rol).WithMany(r => r.Usuario).HasForeignKey(e => e.IdRol);
        });
        modelBuilder.Entity<idsBotRoles>(entity =>
        {
            entity.HasKey(e => e.IdRol);
            // Each join row has its own key, IdRolPermiso, with IdPermiso and IdRol as its two
            // foreign keys; the first lambda configures the Permiso side and the second the Rol
            // side.
            entity.HasMany(r => r.Permisos).WithMany(p => p.Roles)
                .UsingEntity<idsBotRolPermiso>(
                    r => r.HasOne(rp => rp.Permiso).WithMany().HasForeignKey(rp => rp.IdPermiso),
                    l => l.HasOne(rp => rp.Rol).WithMany().HasForeignKey(rp => rp.IdRol),
                    j => j.HasKey(rp => rp.IdRolPermiso));
        });
    }
}
