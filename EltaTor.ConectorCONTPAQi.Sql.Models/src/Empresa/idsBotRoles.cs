/*
 * Role row whose Usuario and Permisos collections are created empty and are get-only, so callers
 * add or remove items but never replace either collection.
 */
using System.Collections.Generic;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsBotRoles
{
    public int IdRol { get; set; }
    public string Rol { get; set; } = null!;
    public string Descripcion { get; set; } = null!;
    public bool Visible { get; set; }

    public virtual ICollection<idsBotUsuarios> Usuario { get; } = new List<idsBotUsuarios>();
    public virtual ICollection<idsBotPermisos> Permisos { get; } = new List<idsBotPermisos>();
}
