CREATE TABLE Empresas (CIDEMPRESA int NOT NULL PRIMARY KEY, CNOMBREEMPRESA varchar(150) NOT NULL, CRUTADATOS varchar(253) NOT NULL)
INSERT INTO Empresas VALUES (0, 'Predeterminada', ''), (1, 'Pruebas SA', 'C:\Empresas\adPRUEBAS'), (2, 'Otra SA', 'C:\Empresas\adOTRA')
