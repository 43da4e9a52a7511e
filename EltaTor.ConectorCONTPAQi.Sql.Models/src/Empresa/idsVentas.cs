/*
 * Sale row with decimal amounts for the total, subtotal and transferred and withheld taxes,
 * product and item quantities, status and payment-mode text, and two separate caja ids, IdCaja and
 * IdCajaPago.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;

public class idsVentas
{
    public int IdVenta { get; set; }
    public int CIDDOCUMENTO { get; set; }
    public int IdAlmacen { get; set; }
    public int IdCliente { get; set; }
    public int IdVendedor { get; set; }
    public decimal ImporteTotal { get; set; }
    public decimal ImporteImpuestosTraslado { get; set; }
    public decimal ImporteImpuestosRetenidos { get; set; }
    public decimal SubTotal { get; set; }
    public decimal CantidadProductos { get; set; }
    public decimal CantidadArticulos { get; set; }
    public string Estatus { get; set; } = null!;
    public string ModalidadPago { get; set; } = null!;
    public int IdCaja { get; set; }
    public int IdCajaPago { get; set; }
    /// <summary>
    /// A bool, so it records whether the sale is included in a closing but not which one.
    /// </summary>
    public bool CorteCaja { get; set; }
    public DateTime FechaHoraImpresion { get; set; }

    /// <summary>
    /// The next four are excluded from mapping, so they exist only in memory and must be filled by
    /// callers.
    /// </summary>
    [NotMapped]
    public string Serie { get; set; } = null!;

    [NotMapped]
    public double Folio { get; set; }

    [NotMapped]
    public int IdTurno { get; set; }

    [NotMapped]
    public decimal ValorTipoCambio { get; set; }

    /// <summary>
    /// Mapping resumes here: FormaPago, ClaveMoneda and Concepto are stored again.
    /// </summary>
    public string FormaPago { get; set; } = null!;
    public string ClaveMoneda { get; set; } = null!;
    public int Concepto { get; set; }
}
