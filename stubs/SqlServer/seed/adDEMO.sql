-- Stand-in seed for SQL Server: one company database of the accounting suite, with the tables
-- and columns that the repositories read.
CREATE TABLE [dbo].[admProductos] (
    [CIDPRODUCTO] int NOT NULL PRIMARY KEY,
    [CCODIGOPRODUCTO] varchar(30) NOT NULL,
    [CNOMBREPRODUCTO] varchar(60) NOT NULL,
    [CTIPOPRODUCTO] int NOT NULL,
    [CSTATUSPRODUCTO] int NOT NULL
)
INSERT INTO admProductos VALUES
    (1, 'TOR-001', 'Tornillo hexagonal', 1, 1),
    (2, 'TAL-001', 'Taladro inalambrico', 1, 1),
    (3, 'PLA-001', 'Playera de algodon', 1, 1),
    (4, 'SER-001', 'Servicio de instalacion', 3, 1),
    (5, 'MAR-001', 'Martillo descontinuado', 1, 0)
CREATE TABLE [dbo].[admMonedas] (
    [CIDMONEDA] int NOT NULL PRIMARY KEY,
    [CNOMBREMONEDA] varchar(60) NOT NULL,
    [CSIMBOLOMONEDA] varchar(1) NOT NULL
)
INSERT INTO admMonedas VALUES (1, 'Peso Mexicano', '$'), (2, 'Dolar Americano', '$')
CREATE TABLE [dbo].[admAlmacenes] (
    [CIDALMACEN] int NOT NULL PRIMARY KEY,
    [CCODIGOALMACEN] varchar(30) NOT NULL,
    [CNOMBREALMACEN] varchar(60) NOT NULL
)
INSERT INTO admAlmacenes VALUES (1, '1', 'Almacen general'), (2, '2', 'Almacen sucursal')
CREATE TABLE [dbo].[admDocumentos] (
    [CIDDOCUMENTO] int NOT NULL PRIMARY KEY,
    [CSERIEDOCUMENTO] varchar(11) NOT NULL,
    [CFOLIO] float NOT NULL,
    [CCANCELADO] int NOT NULL
)
INSERT INTO admDocumentos VALUES (1, 'COMP', 1, 0), (2, 'COMP', 2, 1)
CREATE TABLE [dbo].[admMovimientos] (
    [CIDMOVIMIENTO] int NOT NULL PRIMARY KEY,
    [CIDDOCUMENTO] int NOT NULL,
    [CNUMEROMOVIMIENTO] float NOT NULL,
    [CIDPRODUCTO] int NOT NULL,
    [CIDALMACEN] int NOT NULL,
    [CUNIDADES] float NOT NULL,
    [CAFECTAEXISTENCIA] int NOT NULL,
    [CIDMOVTOOWNER] int NOT NULL
)
INSERT INTO admMovimientos VALUES
    (1, 1, 1, 3, 1, 9, 0, 0),
    (2, 1, 2, 101, 1, 5, 1, 1),
    (3, 1, 3, 102, 1, 4, 1, 1),
    (4, 1, 4, 101, 1, 1.5, 2, 1),
    (5, 2, 1, 3, 1, 2, 0, 0),
    (6, 2, 2, 101, 1, 2, 1, 5)
CREATE TABLE [dbo].[admParametros] (
    [CIDEMPRESA] int NOT NULL PRIMARY KEY,
    [CNOMBREEMPRESA] varchar(150) NOT NULL,
    [CRFCEMPRESA] varchar(20) NOT NULL
)
INSERT INTO admParametros VALUES (1, 'Empresa de demostracion', 'EKU9003173C9')
CREATE TABLE [dbo].[admCapasProducto] (
    [CIDCAPA] int NOT NULL PRIMARY KEY,
    [CIDALMACEN] int NOT NULL,
    [CIDPRODUCTO] int NOT NULL,
    [CFECHA] datetime NOT NULL,
    [CTIPOCAPA] int NOT NULL,
    [CNUMEROLOTE] varchar(30) NOT NULL,
    [CFECHACADUCIDAD] datetime NOT NULL,
    [CFECHAFABRICACION] datetime NOT NULL,
    [CPEDIMENTO] varchar(30) NOT NULL,
    [CADUANA] varchar(60) NOT NULL,
    [CFECHAPEDIMENTO] datetime NOT NULL,
    [CTIPOCAMBIO] float NOT NULL,
    [CEXISTENCIA] float NOT NULL,
    [CCOSTO] float NOT NULL,
    [CNUMADUANA] int NOT NULL,
    [CCLAVESAT] varchar(20) NOT NULL
)
INSERT INTO admCapasProducto VALUES
    (1, 1, 1, '2024-02-01', 2, 'L-100', '2026-02-01', '2024-01-20', '', '', '2024-02-01', 1, 10, 2.5, 0, ''),
    (2, 1, 1, '2024-03-01', 2, 'L-101', '2026-03-01', '2024-02-20', '', '', '2024-03-01', 1, 0, 2.5, 0, ''),
    (3, 2, 1, '2024-03-05', 2, 'L-102', '2026-03-05', '2024-02-25', '', '', '2024-03-05', 1, 4, 2.6, 0, '')
CREATE TABLE [dbo].[admNumerosSerie] (
    [CIDSERIE] int NOT NULL PRIMARY KEY,
    [CIDPRODUCTO] int NOT NULL,
    [CIDALMACEN] int NOT NULL,
    [CNUMEROSERIE] varchar(30) NOT NULL,
    [CESTADO] int NOT NULL,
    [CNUMEROLOTE] varchar(30) NOT NULL,
    [CPEDIMENTO] varchar(30) NOT NULL,
    [CFECHACADUCIDAD] datetime NOT NULL,
    [CFECHAFABRICACION] datetime NOT NULL,
    [CADUANA] varchar(60) NOT NULL,
    [CFECHAPEDIMENTO] datetime NOT NULL,
    [CTIPOCAMBIO] float NOT NULL,
    [CCOSTO] float NOT NULL,
    [CNUMADUANA] int NOT NULL,
    [CCLAVESAT] varchar(20) NOT NULL
)
INSERT INTO admNumerosSerie VALUES
    (1, 2, 1, 'TAL-SN-0001', 1, '', '', '2030-01-01', '2024-01-10', '', '2024-01-15', 1, 1500, 0, ''),
    (2, 2, 1, 'TAL-SN-0002', 1, '', '', '2030-01-01', '2024-01-10', '', '2024-01-15', 1, 1500, 0, ''),
    (3, 2, 1, 'TAL-SN-0003', 2, '', '', '2030-01-01', '2024-01-10', '', '2024-01-15', 1, 1500, 0, '')
CREATE TABLE [dbo].[admCaracteristicasValores] (
    [CIDVALORCARACTERISTICA] int NOT NULL PRIMARY KEY,
    [CIDPADRECARACTERISTICA] int NOT NULL,
    [CVALORCARACTERISTICA] varchar(20) NOT NULL,
    [CNEMOCARACTERISTICA] varchar(3) NOT NULL
)
INSERT INTO admCaracteristicasValores VALUES (0, 0, '', ''), (1, 1, 'Chica', 'CH'), (2, 1, 'Grande', 'G'), (3, 2, 'Rojo', 'R')
CREATE TABLE [dbo].[admProductosDetalles] (
    [CIDPRODUCTO] int NOT NULL PRIMARY KEY,
    [CIDPRODUCTOPADRE] int NOT NULL,
    [CIDVALORCARACTERISTICA1] int NOT NULL,
    [CIDVALORCARACTERISTICA2] int NOT NULL,
    [CIDVALORCARACTERISTICA3] int NOT NULL
)
INSERT INTO admProductosDetalles VALUES (101, 3, 1, 3, 0), (102, 3, 2, 3, 0)
