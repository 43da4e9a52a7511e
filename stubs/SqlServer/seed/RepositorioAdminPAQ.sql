-- Stand-in seed for SQL Server: the accounting suite's users repository.
CREATE TABLE [dbo].[CAC10000] (
    [CIDAUTOINCSQL] int IDENTITY(1,1) NOT NULL,
    [IDSISTEMA] varchar(1) NOT NULL DEFAULT (''),
    [CLAVE] varchar(15) NOT NULL DEFAULT (''),
    [NOMBRE] varchar(30) NOT NULL DEFAULT (''),
    [PASSWORD] varchar(10) NOT NULL DEFAULT (''),
    [IDUSUARIO] int NOT NULL,
    [FECHAALTA] datetime NOT NULL DEFAULT ('18991230'),
    [FECHAVENCIMIENTO] datetime NOT NULL DEFAULT ('18991230'),
    [NIVEL] int NOT NULL
)
INSERT INTO [dbo].[CAC10000] (IDSISTEMA, CLAVE, NOMBRE, PASSWORD, IDUSUARIO, FECHAALTA, NIVEL) VALUES
    ('C', 'SUPERVISOR', 'Supervisor', '', 1, '2024-01-02', 1),
    ('C', 'VENTAS', 'Usuario de ventas', '', 2, '2024-03-15', 2)
