/*
 * WhatsApp settings row that holds the company phone, account and app ids, an access token and a
 * webhook token, linked to a company id and stamped with an update time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Esta tabla es indispensable para la configuracion de la mensajeria de WhatsApp
    /// </summary>
    public class idsBotConfiguracionWhatsapp
    {
        public int IdConfiguracionWhatsapp { get; set; }
        /// <summary>
        /// These strings start as empty strings rather than null, so reading a new instance does
        /// not need null checks.
        /// </summary>
        public string IdTelefonoCompania { get; set; } = "";
        public string IdCuentaCompania { get; set; } = "";
        public string IdApp { get; set; } = "";
        public string TokenAcceso { get; set; } = "";
        public string TokenWebhook { get; set; } = "";
        public int IdEmpresaContpaq { get; set; }
        public DateTime FechaHoraActualizacion { get; set; }
    }
}
