using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EltaTor.ConectorCONTPAQi.Sql.Models.Empresa
{
    /// <summary>
    /// Contiene el registro de las operaciones de negocio realizadas
    /// </summary>
    public class idsBotBitacoraOperacion
    {
        /// <summary>
        /// Una operacion de negocio con su inicio y su fin.
        /// </summary>
        public int IdBitacoraOperacion { get; set; } //Identificador unico generado por la base de datos
        public int IdUsuario { get; set; } //Id del usuario del safkd con el cual se genero la operacion
        public DateTime FechaHora { get; set; } //Fecha de inicio en que ocurrio la operacion
        public int IdTipoBitacoraOperacion { get; set; } //Id que trae relacionado a que tipo de transaccion pertenece: caja chica, caja grande
        public string Componente { get; set; } //Componente donde se esta generando la operacion: windows, web api, libreria d eleuante
        public string Valor { get; set; } //Información adicional sobre la operacion
        public int IdSesion { get; set; } // Campo para poder utilizarse Si es que lo necesita desde un programa SDK y no pierda la conexion con la BD de SQL SERVER
        /// <summary>
        /// No anulable: mientras la operacion sigue en curso conserva DateTime.MinValue, no null.
        /// </summary>
        public DateTime FechaHoraFin { get; set; } // Esta fecha se actualiza al fin de cada proceso ya sea exito o fallo
    }
}
