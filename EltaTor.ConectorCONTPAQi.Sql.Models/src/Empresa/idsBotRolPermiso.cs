namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

/// <summary>
/// Join row between a role and a permission; both navigations stay null until they are loaded, so
/// IdRol and IdPermiso alone set the link.
/// </summary>
public class idsBotRolPermiso
{
    public long IdRolPermiso { get; set; }
    public int IdRol { get; set; }
    public int IdPermiso { get; set; }
    public virtual idsBotRoles Rol { get; set; }
    public virtual idsBotPermisos Permiso { get; set; }
}
