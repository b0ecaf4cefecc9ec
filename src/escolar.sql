-- Schema of the escolar database: the four tables that FormAutorizaciones reads and writes, with
-- the columns its SQL names.
CREATE TABLE dbo.CalendarioProcesos (
    clave_ciclo_escolar VARCHAR(9) NOT NULL,
    periodo VARCHAR(2) NOT NULL,
    id_proceso VARCHAR(2) NOT NULL,
    id_tipo_proceso INT NOT NULL,
    fecha_inicial DATETIME NOT NULL,
    fecha_final DATETIME NOT NULL,
    instrucciones NVARCHAR(4000) NULL
);

CREATE TABLE dbo.AlumnosPre_Inscripciones (
    clave_unica VARCHAR(20) NOT NULL,
    clave_ciclo_escolar VARCHAR(9) NOT NULL,
    periodo VARCHAR(2) NOT NULL,
    id_edo_preinscripcion INT NOT NULL,
    fechaAutorizacion DATETIME NULL,
    autorizo NVARCHAR(150) NULL
);

CREATE TABLE dbo.Alumnos (
    clave_unica VARCHAR(20) NOT NULL PRIMARY KEY,
    email VARCHAR(100) NULL,
    email_jalvivio VARCHAR(100) NULL
);

CREATE TABLE dbo.Facultad (
    id_dependencia VARCHAR(10) NOT NULL PRIMARY KEY,
    nombre NVARCHAR(200) NOT NULL
);
