-- Stand-in seed for SQL Server: the accounting suite's generales database (companies).
CREATE TABLE [dbo].[Empresas] (
    [CIDEMPRESA] int NOT NULL PRIMARY KEY,
    [CNOMBREEMPRESA] varchar(150) NOT NULL DEFAULT (''),
    [CRUTADATOS] varchar(253) NOT NULL DEFAULT ('')
)
INSERT INTO [dbo].[Empresas] (CIDEMPRESA, CNOMBREEMPRESA, CRUTADATOS) VALUES
    (1, 'Empresa de demostracion', 'C:\Compac\Empresas\adDEMO'),
    (2, 'Comercializadora del Norte', 'C:\Compac\Empresas\adNORTE')
