CREATE TABLE [eFacRUTEmisorMailList] ([eFacRUTEmisorDocNro] char(12) NOT NULL PRIMARY KEY, [eFacRUTEmisorDenominacion] varchar(200) NOT NULL, [eFacRUTEmisorFchIni] datetime NOT NULL, [eFacRUTEmisorMail] varchar(200) NOT NULL);
CREATE TABLE [Parm] ([ParmNombre] varchar(40) NOT NULL PRIMARY KEY, [ParmValor] varchar(200) NOT NULL);
INSERT INTO [Parm] VALUES ('URLWSDGICONSULTAS', 'http://127.0.0.1:8089/');
