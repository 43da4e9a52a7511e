using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Contiene los datos de un proceso acontecido que no se pudo completar 
    /// debido a un fallo en tiempo de ejecucion
    /// </summary>
    public class idsBotBitacoraErrores
    {
        /// <summary>
        /// Registro de un error de ejecucion; IdSesion es opcional y puede quedar en cero.
        /// </summary>
        public int IdBitacoraError { get; set; } //Identificador unico de la tabla
        public string MensajeError { get; set; } //Descripcion que deje el program en el mensaje de error
        public string PilaError { get; set; } //StackTrace OBLIGATORIO de cada error
        public int IdUsuario { get; set; } //Id del usuario del safkd que se usa en el programa o del usuario de sistema
        /// <summary>
        /// No anulable: si no se asigna, queda DateTime.MinValue.
        /// </summary>
        public DateTime FechaHora { get; set; } //Este campo es informativo y es la fecha y hora en la que ocurrio el fallo
        public string Componente { get; set; } //Tiene la ruta a la libreria y linea de codigo donde ocurrio el fallo
        public int IdSesion { get; set; } //Opcional, es el identificador del objeto SDK que lo esta generando
    }
}
