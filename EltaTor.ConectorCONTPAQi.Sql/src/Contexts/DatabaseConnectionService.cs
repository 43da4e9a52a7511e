/*
 * Keeps two SQL Server databases ready for the bot through Entity Framework Core: an assistant
 * database with tables for permissions, roles, users, role-permission links, registered companies
 * and WhatsApp configuration, and a per-company commercial database into which bot tables are
 * added. The methods that open contexts first store a rewritten connection string on the shared
 * ConnectionStringService, then open a DI scope, take a context from the registered
 * IDbContextFactory and dispose it before returning. The assistant-side methods turn every
 * exception into a quiet default, while the company-side path lets errors reach its caller.
 * Seeding and schema work run as raw T-SQL batches.
 */
using System;
using System.Linq;
using EltaTor.ConectorCONTPAQi.Sql.Factories;
using EltaTor.ConectorCONTPAQi.Sql.Models.Empresa;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace EltaTor.ConectorCONTPAQi.Sql.Contexts
{
    /// <summary>
    /// Keeps no state of its own beyond its two injected dependencies; the connection strings it
    /// changes live on ConnectionStringService, so two instances sharing that service also share
    /// every rewrite.
    /// </summary>
    public class DatabaseConnectionService
    {
        /// <summary>
        /// Used only to open a fresh scope per call, from which the context factories are resolved;
        /// no context outlives the call that created it.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Holds the assistant and company connection strings; the methods here overwrite its
        /// properties in place, so the rewritten values stay visible to anything reading the same
        /// instance after the call returns.
        /// </summary>
        private readonly ConnectionStringService _connectionService;
        public DatabaseConnectionService(IServiceProvider serviceProvider, ConnectionStringService connectionService)
        {
            _serviceProvider = serviceProvider;
            _connectionService = connectionService;
        }
        /// <summary>
        /// Creates and seeds the assistant database when it cannot be reached. Every exception is
        /// swallowed; a database this call created is dropped again when its seed fails, so
        /// existeAsistenteConexionBD reports false and the next call creates and seeds it anew.
        /// </summary>
        public void BaseDeDatosAsistenteConexion()
        {
            try
            {
                // The factory receives the string this service last stored, not a fixed starting
                // value, so each call feeds the previous call's output back in.
                _connectionService.ConnectionStringAsistente = ContpaqiComercialSqlConnectionStringFactory.CreateAsistenteDbConnectionString(_connectionService.ConnectionStringAsistente);
                using (var scope = _serviceProvider.CreateScope())
                {
                    // GetRequiredService throws when no factory is registered; here that lands in
                    // the outer catch and the call simply does nothing.
                    var factory = scope.ServiceProvider.GetRequiredService<IDbContextFactory<AsistenteConexionEltaTorDbContext>>();
                    // The factory's context belongs to this method; the scope does not dispose it.
                    using var context = factory.CreateDbContext();

                    // Only a database that refuses the connection leads to creation and seeding;
                    // once a connection succeeds, later calls skip both, so a successfully seeded
                    // database is seeded only once.
                    if (!context.Database.CanConnect())
                    {
                        // EnsureCreated returns true when it built the database or its tables here
                        // and false when it found them present, and it throws when the server
                        // cannot be reached; only a true result lets the catch below drop
                        // anything.
                        var creada = context.Database.EnsureCreated();
                        // initAsistente runs as one batch without an explicit transaction, so
                        // inserts that finished before a failing statement stay committed; that is
                        // how a half-seeded database can arise at all.
                        try { initAsistente(context); }
                        catch
                        {
                            // A half-seeded database would connect on the next call and never be
                            // seeded again, so the one created here is dropped.
                            if (creada) context.Database.EnsureDeleted();
                            // If EnsureDeleted itself throws, its exception replaces the seed
                            // failure; either way the outer catch ends the call without any signal
                            // to the caller.
                            throw;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Returns true only when a context built after the connection-string rewrite can open a
        /// connection; it never creates anything, so a false result leaves the database exactly as
        /// it was.
        /// </summary>
        public bool existeAsistenteConexionBD()
        {
            try
            {
                // A failure in this rewrite is caught below and reported as false, the same answer
                // as an unreachable server.
                _connectionService.ConnectionStringAsistente = ContpaqiComercialSqlConnectionStringFactory.CreateAsistenteDbConnectionString(_connectionService.ConnectionStringAsistente);
                using (var scope = _serviceProvider.CreateScope())
                {
                    var factory = scope.ServiceProvider.GetRequiredService<IDbContextFactory<AsistenteConexionEltaTorDbContext>>();
                    using (var context = factory.CreateDbContext())
                    {
                        // CanConnect catches connection errors itself and answers false, so
                        // exceptions reaching the catch come from the earlier steps such as the
                        // rewrite, service resolution or context creation.
                        return context.Database.CanConnect();
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }   
        }
        /// <summary>
        /// Reads the WhatsApp configuration row of the company currently marked in use, answering
        /// with an empty instance rather than throwing whenever the assistant database cannot be
        /// reached or a step fails.
        /// </summary>
        public idsBotConfiguracionWhatsapp obtenerConfigWhatsapp()
        {
            try
            {
                // Same rewrite as in the other assistant methods; if it throws, the caller gets
                // the empty configuration.
                _connectionService.ConnectionStringAsistente = ContpaqiComercialSqlConnectionStringFactory.CreateAsistenteDbConnectionString(_connectionService.ConnectionStringAsistente);
                using (var scope = _serviceProvider.CreateScope())
                {
                    var factory = scope.ServiceProvider.GetRequiredService<IDbContextFactory<AsistenteConexionEltaTorDbContext>>();
                    using (var context = factory.CreateDbContext())
                    {
                        if (!context.Database.CanConnect())
                        {
                            // Returned as a new instance with default property values, the same as
                            // the catch below, so callers cannot tell an unreachable database from
                            // a failed query.
                            return new idsBotConfiguracionWhatsapp();
                        }
                        // Takes the first registered company whose EnUso is true; the query has no
                        // ordering, so with several marked in use the database decides which comes
                        // first. With none in use, empresaEnUso is null, so reading its
                        // IdEmpresaContpaq while the next query is built throws and the catch
                        // returns an empty configuration.
                        var empresaEnUso = context.IdsBotEmpresasRegistradas.FirstOrDefault(e => e.EnUso == true);
                        // The company id comes from the row found above and is sent as a value;
                        // when no configuration row has that IdEmpresaContpaq, FirstOrDefault
                        // gives null, so this path, unlike the other two, can hand the caller
                        // null.
                        return context.IdsBotConfiguracionWhatsapp.FirstOrDefault(cw => cw.IdEmpresaContpaq == empresaEnUso.IdEmpresaContpaq);
                    }
                }
            }
            catch (Exception)
            {
                return new idsBotConfiguracionWhatsapp();
            }
        }
        /// <summary>
        /// Fills the assistant tables with a fixed permission catalog, two roles, one initial user
        /// and the role-to-permission links, all in one raw batch with no existence checks. The
        /// literal ids in IdPermisoBase, IdRol and IdPermiso refer to rows by position: they line
        /// up with the inserted rows only while each table starts empty and numbers rows 1, 2, 3 in
        /// insert order, so earlier rows or reordered statements make them point elsewhere.
        /// </summary>
        public void initAsistente(AsistenteConexionEltaTorDbContext context)
        {
            // Seven page permissions with IdTipoPermiso 1 come first, then sixteen of type 2: five
            // client actions with base 20, three user actions with base 21, three role actions
            // with base 22, one permission action with base 23, and four rows with base 0. Counted
            // in insert order, those four base-0 rows are the twentieth to twenty-third, the
            // values the action rows name as IdPermisoBase. The roles become 1 (SuperUser, Visible
            // 0) and 2 (Admin, Visible 1); the user row takes IdRol 1, and each role is linked to
            // permission ids 1 through 19.
            context.Database.ExecuteSqlRaw(@"
        INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'Configuracion','AConfiguracion', 'Pagina configuración', 1)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'CatalogoCliente','AClientes', 'Pagina administración de clientes', 1)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'CatalogoChats','AChats', 'Pagina administración de chats', 1)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'Cotizaciones','ACotizacion', 'Pagina historial cotizaciones', 1)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'Usuarios','AUsuarios', 'Pagina usuarios', 1)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'Roles','ARoles', 'Pagina de roles', 1)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(1,'Permisos','APermisos', 'Pagina administración de permisos', 1)

INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'AgregarClientes','PAgregarClientes', 'Agregar clientes', 20)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'ModificarClientes','PModificarClientes', 'Modificar clientes', 20)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'BajaClientes','PBajaClientes', 'Baja de clientes', 20)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'ImportarComercial','PImportarClientes', 'Importar clientes de comercial', 20)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'CargaMasiva','PCargaClientes', 'Carga masiva de clientes', 20)

INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'AgregarUsuarios','PAgregarUsuarios', 'Agregar usuarios', 21)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'ModificarUsuarios','PModificarUsuarios', 'Modificar usuarios', 21)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'BajaUsuarios','PBajaUsuarios', 'Baja de usuarios', 21)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'AgregarRoles','PAgregarRoles', 'Agregar roles', 22)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'ModificarRoles','PModificarRoles', 'Modificar roles', 22)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'BajaRoles','PBajaRoles', 'Baja de roles', 22)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'ModificarPermisos','PModificarPermisos', 'Modificar permisos', 23)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'PClientes','MPClientes', 'Clientes', 0)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'PUsuarios','MPUsuarios', 'Usuarios', 0)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'PRoles','MPRoles', 'Roles', 0)
INSERT INTO IdsBotPermisos (IdTipoPermiso, Nombre, Permiso, Descripcion, IdPermisoBase)
VALUES(2,'PPermisos','MPPermisos', 'Permisos', 0)
        INSERT INTO IdsBotRoles (Rol,Descripcion,Visible) VALUES ('SuperUser','Control total',0)
        INSERT INTO IdsBotRoles (Rol,Descripcion,Visible) VALUES ('Admin','Control administrativo',1)
        INSERT INTO IdsBotUsuarios (IdRol,Usuario,Contrasena,Nombre,IdStatusUsuario,IdUsuarioAlta,FechaHoraAlta,IdUsuarioCambio,FechaHoraCambio,IdEmpresaEnUso) VALUES (1,'super','wm+/nGjoJjxzZ+1nFPohfDT6stkBdBxP0qWPN3UGabE=','super usuario del sistema',1,0,getdate(),0,GETDATE(),0)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,1)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,2)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,3)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,4)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,5)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,6)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,7)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,8)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,9)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,10)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,11)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,12)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,13)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,14)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,15)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,16)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,17)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,18)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(1,19)

  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,1)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,2)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,3)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,4)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,5)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,6)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,7)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,8)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,9)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,10)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,11)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,12)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,13)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,14)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,15)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,16)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,17)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,18)
  INSERT INTO IdsBotRolPermiso (IdRol, IdPermiso) VALUES(2,19)
    ");

        }
        /// <summary>
        /// Points the company connection string at nombreBaseDatos and brings that database's bot
        /// tables up to date through Init. Unlike the assistant methods it has no catch, so a bad
        /// name, an unreachable server or a failing DDL statement reaches the caller, after the new
        /// connection string has already been stored.
        /// </summary>
        public void CambiarConexionComercialEmpresa(string nombreBaseDatos)
        {
            // The input is whatever string the previous switch stored, not a fixed template.
            _connectionService.ConnectionStringEmpresa =
                ContpaqiComercialSqlConnectionStringFactory.CreateContpaqiComercialEmpresaConnectionString(
                    _connectionService.ConnectionStringEmpresa,
                    nombreBaseDatos);
            using (var scope = _serviceProvider.CreateScope())
            {
                var factory = scope.ServiceProvider.GetRequiredService<IDbContextFactory<ContpaqiComercialEmpresaDbContext>>();
                // Disposed at the end of the enclosing block, before the scope itself is disposed.
                using var context = factory.CreateDbContext();
                // Init checks for each table and column before creating it, so switching back to a
                // database that was already prepared leaves its schema unchanged.
                Init(context);
            }
        }
        /// <summary>
        /// Brings a company database up to the bot schema with one idempotent T-SQL batch: each
        /// table is created only when sys.objects has no user table ('U') of that name, and each
        /// added column only when COL_LENGTH returns NULL. Creation order follows the foreign keys:
        /// clients and phones before their link table, conversations before messages, quotes and
        /// advisor requests, quotes before quote lines, and bulk loads before their detail rows.
        /// </summary>
        public void Init(ContpaqiComercialEmpresaDbContext context)
        {
            // On a new database the CREATE of idsBotClientes lacks ListaPrecio and that of
            // idsBotCotizacionDetalles lacks IdProducto, so both ALTERs run straight after
            // creation, while idsBotMensajes and idsBotCarritoTemporal are created with their
            // guarded columns and those ALTERs are skipped. Added NOT NULL columns carry defaults
            // (ListaPrecio 1, IdProducto 0, IdMensajeWhatsAppRespuesta empty), which SQL Server
            // writes into rows that already exist. The seven conversation states, with IdEstado 0
            // to 5 and 7, are inserted only inside the block that creates their table, so reruns
            // never duplicate them.
            context.Database.ExecuteSqlRaw(@"
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotClientes]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotClientes](
            IdCliente Int Identity(1,1) PRIMARY KEY not null, 
            IdEmpresaComercial int not null,
            CodigoClienteCONTPAQ nvarchar(100) not null,
            RFC nvarchar(15) not null,
            Nombre nvarchar(100) not null,
            TelefonoPrincipal nvarchar(15) not null,
            Activo bit not null,
            FechaSincronizacion DateTime null,
        ) 
    END
    IF COL_LENGTH('dbo.idsBotClientes', 'ListaPrecio') IS NULL
    BEGIN
	    ALTER TABLE idsBotClientes ADD ListaPrecio INT NOT NULL DEFAULT (1)
    END
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotTelefonos]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotTelefonos](
            IdTelefono Int Identity(1,1) PRIMARY KEY NOT NULL,
            NumeroTelefono nvarchar(15) not null,
            Activo bit not null,
            OptOut bit not null,
            FechaAlta datetime not null,
            FechaBaja datetime null
        ) 
    END
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotClienteTelefonos]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotClienteTelefonos](
            IdClienteTelefono Int Identity(1,1) PRIMARY KEY NOT NULL,
            IdCliente int not null,
            IdTelefono int not null,
            Activo bit not null,
            FechaAlta datetime not null,
            FechaBaja datetime null,
            Observaciones nvarchar(100) null,
            CONSTRAINT FK_ClienteTelefono_Cliente FOREIGN KEY (IdCliente) REFERENCES idsBotClientes(IdCliente),
            CONSTRAINT FK_ClienteTelefono_Telefono FOREIGN KEY (IdTelefono) REFERENCES idsBotTelefonos(IdTelefono)
        )
    END
if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotCarritoTemporal]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotCarritoTemporal](
            IdCarrito Int Identity(1,1) PRIMARY KEY NOT NULL,
            IdConversacion int not null,
            CodigoProducto nvarchar(100) null,
            IdProducto int null,
            IdCaracteristica int null,
            Nombre nvarchar(200) null,
            Precio money null,
            BusquedaProducto nvarchar(200) null,
            Cantidad float null,
            Siguiente int null,
            Anterior int null
        )
    END
    IF COL_LENGTH('dbo.idsBotCarritoTemporal', 'IdCaracteristica') IS NULL
    BEGIN
	    ALTER TABLE idsBotCarritoTemporal ADD IdCaracteristica INT NULL
    END
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotConversaciones]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotConversaciones](
            IdConversacion int IDENTITY(1,1) PRIMARY KEY NOT NULL,
            IdTelefono int NOT NULL,
            IdCliente int NOT NULL,
            IdEstadoActual int NOT NULL,
            FechaInicio datetime NOT NULL,
            FechaUltimaActividad datetime NOT NULL,
            FechaFin datetime NULL,
            Expirada bit NOT NULL,
        )
    END

    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotMensajes]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotMensajes](
            [IdMensaje] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdConversacion] [int] NOT NULL,
            [TipoMensaje] nvarchar(100) NOT NULL,
            [Direccion] nvarchar(10) NOT NULL,
            [Mensaje] nvarchar(1000) NOT NULL,
            [PayLoadJSON] nvarchar(1000) NOT NULL,
            [FechaMensaje] [datetime] NOT NULL,
            [EstatusEnvio] [int] NOT NULL,
            [IdMensajeWhatsApp] nvarchar(250) NOT NULL,
            [IdMensajeWhatsAppRespuesta] nvarchar(250) NOT NULL,
            CONSTRAINT FK_Mensajes_Conversaciones FOREIGN KEY(IdConversacion) REFERENCES idsBotConversaciones(IdConversacion)
        )
    END
    IF COL_LENGTH('dbo.idsBotMensajes', 'IdMensajeWhatsAppRespuesta') IS NULL
    BEGIN
	    ALTER TABLE idsBotMensajes ADD IdMensajeWhatsAppRespuesta nvarchar(250) NOT NULL DEFAULT('')
    END
     if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotConversacionEstados]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotConversacionEstados](
            [IdConversacionEstado] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [NombreEstado] Nvarchar(25) NOT NULL,
            [IdEstado] [int] NOT NULL
        )
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Nueva Conversacion', 0)
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Menu Principal', 1)
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Seleccion cliente', 2)
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Busqueda producto', 3)
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Esperando cantidad', 4)
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Confirmando cotizacion', 5)
        INSERT INTO idsBotConversacionEstados (NombreEstado, IdEstado) VALUES('Registro cliente', 7)
    END

    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotCotizaciones]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotCotizaciones](
            [IdCotizacion] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdConversacion] [int] NOT NULL,
            [IdCliente] [int] NOT NULL,
            [FolioCONTPAQ] [int] NOT NULL,
            [FechaCreacion] [Datetime] NOT NULL,
            [Total] [money] NOT NULL,
            [PdfGenerado] [bit] NOT NULL,
            [RutaPdf] nvarchar(300) NOT NULL,
            [Estatus] [int] NOT NULL,
            CONSTRAINT FK_Cotizacion_Conversacion FOREIGN KEY (IdConversacion) REFERENCES idsBotConversaciones(IdConversacion),
            CONSTRAINT FK_Cotizacion_Cliente FOREIGN KEY (IdCliente) REFERENCES idsBotClientes(IdCliente)
        ) 
    END

    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotCotizacionDetalles]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotCotizacionDetalles](
            [IdCotizacionDetalle] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdCotizacion] [int] NOT NULL,
            [CodigoProducto] nvarchar(100) NOT NULL,
            [Descripcion] nvarchar(100) NOT NULL,
            [Cantidad] [float] NOT NULL,
            [Precio] [money] NOT NULL,
            [Importe] [money] NOT NULL,
            CONSTRAINT FK_DetalleCotizacion_Cotizacion FOREIGN KEY (IdCotizacion) REFERENCES idsBotCotizaciones(IdCotizacion)
        ) 
    END
    IF COL_LENGTH('dbo.idsBotCotizacionDetalles', 'IdProducto') IS NULL
    BEGIN
	    ALTER TABLE idsBotCotizacionDetalles ADD IdProducto Int NOT NULL DEFAULT(0)
    END
    
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotCargaMasiva]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotCargaMasiva](
            [IdCarga] int IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdEmpresaComercial] [int] NOT NULL,
            [TipoCarga] nvarchar(100) NOT NULL,
            [Archivo] varbinary(max) NOT NULL,
            [FechaCarga] [DateTime] NOT NULL,
            [Usuario] nvarchar(100) NOT NULL,
            [RegistrosProcesados] [int] NOT NULL,                                                    
            [RegistrosOmitidos] [int] NOT NULL,
            [Estatus] [int] NOT NULL,
        ) 
    END
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotCargaMasivaDetalle]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotCargaMasivaDetalle](
            [IdCargaDetalle] BIGINT IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdCarga] int NOT NULL,
            [NumeroFila] [int] NOT NULL,
            [RFC] nvarchar(15) NOT NULL,
            [NombreCliente] nvarchar(100) NOT NULL,
            [Telefono] nvarchar(15) NOT NULL,
            [Resultado] nvarchar(25) NOT NULL,                                                    
            [Motivo] nvarchar(100) NOT NULL,
            [ClienteExistente] [bit] NOT NULL,
            [TelefonoExistente] [bit] NOT NULL,
            [RelacionExistente] [bit] NOT NULL,
            [FechaProcesamiento] [datetime] NOT NULL,
            [PayloadOriginal] nvarchar(1000) NOT NULL,
            [IdClienteGenerado] [int] NOT NULL,
            [IdTelefonoGenerado] [int] NOT NULL,
            CONSTRAINT FK_CargaMasivaDetalle_CargaMasiva FOREIGN KEY (IdCarga) REFERENCES idsBotCargaMasiva(IdCarga)
        ) 
    END
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotSolicitudesAsesor]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotSolicitudesAsesor](
            [IdSolicitud] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdConversacion] [int] NOT NULL,
            [IdCliente] [int] NOT NULL,
            [FechaSolicitud] [datetime] NOT NULL,
            [Atendida] [bit] NOT NULL,
            [FechaAtencion] [datetime] NULL,
            [Observaciones] nvarchar(100) NULL,
            CONSTRAINT FK_SolicitudesAsesor_Conversacion FOREIGN KEY (IdConversacion) REFERENCES idsBotConversaciones(IdConversacion),
            CONSTRAINT FK_SolicitudesAsesor_Cliente FOREIGN KEY (IdCliente) REFERENCES idsBotClientes(IdCliente)
        ) 
    END
    if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotWebHookEventos]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotWebHookEventos](
            [IdEvento] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [TipoEvento] [int] NOT NULL,
            [PayloadJSON] Nvarchar(1000) NOT NULL,
            [Procesado] [bit] NOT NULL,
            [FechaRecepcion] [datetime] NOT NULL,
            [FechaProcesamiento] [datetime] NULL,
            [Error] nvarchar(100) NULL,
        ) 
    END
				
				if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotBitacoraOperacion]') and type = 'U'))
				BEGIN
				CREATE TABLE [dbo].[idsBotBitacoraOperacion](
				[IdBitacoraOperacion] [int] IDENTITY(1,1) NOT NULL,
				[IdUsuario] [int] NOT NULL,
				[FechaHora] [datetime] NOT NULL,
				[IdTipoBitacoraOperacion] [int] NOT NULL,
				[Componente] [nvarchar](100) NULL,
				[Valor] [nvarchar](250) NULL,
				[IdSesion] [int] NULL DEFAULT(0),
				[FechaHoraFin] [datetime] NULL,
 CONSTRAINT [PK_BitacoraOperacion] PRIMARY KEY CLUSTERED 
(
				[IdBitacoraOperacion] ASC
)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, OPTIMIZE_FOR_SEQUENTIAL_KEY = OFF) ON [PRIMARY]
) ON [PRIMARY]
				END
				if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotBitacoraErrores]') and type = 'U'))
				BEGIN
				CREATE TABLE [dbo].[idsBotBitacoraErrores](
				[IdBitacoraError] [int] IDENTITY(1,1) NOT NULL,
				[MensajeError] [nvarchar](500) NOT NULL,
				[PilaError] [nvarchar](max) NOT NULL,
				[IdUsuario] [int] NULL,
				[FechaHora] [datetime] NOT NULL,
				[Componente] [nvarchar](100) NULL,
				[IdSesion] [int] NULL,
 CONSTRAINT [PK_BitacoraErrores] PRIMARY KEY CLUSTERED 
(
				[IdBitacoraError] ASC
)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, OPTIMIZE_FOR_SEQUENTIAL_KEY = OFF) ON [PRIMARY]
) ON [PRIMARY]
				END
if (not exists (select object_id from sys.objects where object_id = OBJECT_ID(N'[dbo].[idsBotConfiguracion]') and type = 'U'))
    BEGIN
        CREATE TABLE [dbo].[idsBotConfiguracion](
            [IdConfiguracion] [int] IDENTITY(1,1) PRIMARY KEY NOT NULL,
            [IdEmpresaComercial] [int] NOT NULL,
            [Categoria] nvarchar(100) NOT NULL,
            [Clave] nvarchar(100) NOT NULL,
            [Valor] nvarchar(100) NOT NULL,
            [Descripcion] nvarchar(100) NOT NULL,
            [TipoDato] nvarchar(100) NOT NULL,                                                    
            [RequiereReinicio] [bit] NOT NULL,
            [Activo] [bit] NOT NULL,
            [FechaActualizacion] [DateTime] NOT NULL,
        )
    END");
        }

    }
}
