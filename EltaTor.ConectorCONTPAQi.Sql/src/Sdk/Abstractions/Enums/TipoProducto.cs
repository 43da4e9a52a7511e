namespace EltaTor.ConectorCONTPAQi.Sdk.Abstractions.Enums;

/// <summary>
/// Valores de CTIPOPRODUCTO del sistema contable.
/// </summary>
public enum TipoProducto
{
    Producto = 1,
    Paquete = 2,
    Servicio = 3
}
