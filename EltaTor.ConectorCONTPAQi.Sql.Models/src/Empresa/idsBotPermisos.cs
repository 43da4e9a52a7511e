/*
 * Permission row with required name, description, permission and reference text, linked to roles
 * through Roles while idsBotRoles keeps the matching Permisos collection, plus one flag that is
 * not stored.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsBotPermisos
{
    public int IdPermiso { get; set; }
    public int IdTipoPermiso { get; set; }
    public string Nombre { get; set; } = null!;
    public string Descripcion { get; set; } = null!;
    public string Permiso { get; set; } = null!;
    public int IdPermisoBase { get; set; }
    public int? Orden { get; set; }
    public string Referencia { get; set; } = null!;

    [NotMapped]
    public bool visualizarCheck
    {
        // True only when IdPermisoBase is above zero, so 0 gives false; the empty setter discards
        // every write, so the value is always recomputed.
        get => IdPermisoBase > 0;
        set { }
    }

    public virtual ICollection<idsBotRoles> Roles { get; } = new List<idsBotRoles>();
}
