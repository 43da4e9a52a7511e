namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

/// <summary>
/// Join row between a role and a permission; both navigations start as new empty objects, never
/// null.
/// </summary>
public class idsBotRolPermiso
{
    public long IdRolPermiso { get; set; }
    public int IdRol { get; set; }
    public int IdPermiso { get; set; }
    public virtual idsBotRoles Rol { get; set; } = new idsBotRoles();
    public virtual idsBotPermisos Permiso { get; set; } = new idsBotPermisos();
}
