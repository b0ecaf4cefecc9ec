#!/usr/bin/python3
"""Stand-in for the SQL Server that holds the escolar database: a small TDS 7.4 server on
127.0.0.1 that runs the statements of System.Data.SqlClient on a SQLite file. It answers what the
program sends and no more: prelogin (no TLS), login (any SQL login), SQL batches, sp_executesql
calls with NVARCHAR parameters, result sets (every column as NVARCHAR), row counts and errors.
Only the T-SQL that SQLite lacks is translated. A new file gets the schema of src/escolar.sql.

    servidor_tds.py ARCHIVO_SQLITE [PUERTO]      (port 1433 by default)
"""
import os, re, socketserver, sqlite3, struct, sys

TAMANO_PAQUETE = 4096
COLACION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
TRADUCCIONES = [
    (r"CONVERT\s*\(\s*VARCHAR\s*,\s*(GETDATE\(\)|[\w.]+)\s*,\s*111\s*\)", r"strftime('%Y/%m/%d', \1)"),
    (r"DATEPART\s*\(\s*year\s*,\s*(GETDATE\(\)|[\w.]+)\s*\)", r"CAST(strftime('%Y', \1) AS INTEGER)"),
    (r"GETDATE\(\)", "datetime('now', 'localtime')"),
    (r"\bdbo\.", ""),
]


def traduce(sql):
    for patron, reemplazo in TRADUCCIONES:
        sql = re.sub(patron, reemplazo, sql, flags=re.IGNORECASE)
    return sql


def b_varchar(texto):
    return bytes([len(texto)]) + texto.encode("utf-16-le")


def envchange(tipo, nuevo, viejo=b"\x00"):
    cuerpo = bytes([tipo]) + nuevo + viejo
    return b"\xE3" + struct.pack("<H", len(cuerpo)) + cuerpo


def done(token, estado, filas):
    return bytes([token]) + struct.pack("<HHQ", estado | (0x10 if filas >= 0 else 0), 0, max(filas, 0))


def nvarchar(valor):
    if valor is None:
        return b"\xFF\xFF"
    datos = str(valor).encode("utf-16-le")
    return struct.pack("<H", len(datos)) + datos


class Conexion(socketserver.BaseRequestHandler):
    def lee_mensaje(self):
        tipo, datos = None, b""
        while True:
            cabecera = self.lee(8)
            if cabecera is None:
                return None, None
            tipo, estado, largo = cabecera[0], cabecera[1], struct.unpack(">H", cabecera[2:4])[0]
            datos += self.lee(largo - 8) or b""
            if estado & 0x01:
                return tipo, datos

    def lee(self, n):
        datos = b""
        while len(datos) < n:
            parte = self.request.recv(n - len(datos))
            if not parte:
                return None
            datos += parte
        return datos

    def envia(self, datos):
        for i in range(0, max(len(datos), 1), TAMANO_PAQUETE - 8):
            parte = datos[i:i + TAMANO_PAQUETE - 8]
            ultimo = i + TAMANO_PAQUETE - 8 >= len(datos)
            self.request.sendall(struct.pack(">BBHHBB", 0x04, 1 if ultimo else 0, len(parte) + 8, 0, 1, 0) + parte)

    def handle(self):
        self.bd = sqlite3.connect(self.server.archivo, isolation_level=None)
        while True:
            tipo, datos = self.lee_mensaje()
            if tipo is None:
                break
            if tipo == 0x12:  # PRELOGIN: VERSION and ENCRYPTION = not supported
                self.envia(b"\x00\x00\x0B\x00\x06\x01\x00\x11\x00\x01\xFF" + b"\x0F\x00\x07\xD0\x00\x00" + b"\x02")
            elif tipo == 0x10:  # LOGIN7: any login is accepted
                nombre = "servidor_tds"
                ack = b"\x01" + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar(nombre) + b"\x01\x00\x00\x00"
                self.envia(envchange(1, b_varchar("escolar"), b_varchar("master"))
                           + envchange(7, bytes([len(COLACION)]) + COLACION)
                           + envchange(4, b_varchar(str(TAMANO_PAQUETE)), b_varchar(str(TAMANO_PAQUETE)))
                           + b"\xAD" + struct.pack("<H", len(ack)) + ack + done(0xFD, 0, -1))
            elif tipo == 0x01:  # SQL batch
                inicio = struct.unpack("<I", datos[:4])[0]
                self.envia(self.ejecuta(datos[inicio:].decode("utf-16-le"), {}))
            elif tipo == 0x03:  # RPC: sp_executesql
                sentencia, parametros = self.lee_rpc(datos)
                self.envia(self.ejecuta(sentencia, parametros, 0xFF) + b"\x79\x00\x00\x00\x00" + done(0xFE, 0, -1))
        self.bd.close()

    def lee_rpc(self, datos):
        pos = struct.unpack("<I", datos[:4])[0] + 4 + 2  # ALL_HEADERS, 0xFFFF, ProcID (10), flags
        valores = []
        while pos < len(datos):
            largo_nombre = datos[pos]
            nombre = datos[pos + 1:pos + 1 + 2 * largo_nombre].decode("utf-16-le")
            pos += 1 + 2 * largo_nombre + 1  # name, status
            if datos[pos] != 0xE7:
                raise ValueError("tipo de parámetro no soportado: 0x%02X" % datos[pos])
            pos += 1 + 2 + 5  # NVARCHAR, max length, collation
            largo = struct.unpack("<H", datos[pos:pos + 2])[0]
            valor = None if largo == 0xFFFF else datos[pos + 2:pos + 2 + largo].decode("utf-16-le")
            pos += 2 + (0 if largo == 0xFFFF else largo)
            valores.append((nombre, valor))
        parametros = {nombre.lstrip("@"): valor for nombre, valor in valores[2:]}
        return valores[0][1], parametros

    def ejecuta(self, sql, parametros, token_fin=0xFD):
        try:
            cursor = self.bd.execute(traduce(sql), parametros)
            if cursor.description is None:
                return done(token_fin, 0x01 if token_fin == 0xFF else 0, cursor.rowcount)
            filas = cursor.fetchall()
        except sqlite3.Error as error:
            mensaje = str(error)
            cuerpo = (struct.pack("<IBB", 50000, 1, 16) + struct.pack("<H", len(mensaje)) + mensaje.encode("utf-16-le")
                      + b_varchar("servidor_tds") + b_varchar("") + struct.pack("<I", 1))
            return b"\xAA" + struct.pack("<H", len(cuerpo)) + cuerpo + done(token_fin, 0x02, -1)
        respuesta = b"\x81" + struct.pack("<H", len(cursor.description))
        for columna in cursor.description:
            respuesta += struct.pack("<IH", 0, 0x01) + b"\xE7" + struct.pack("<H", 8000) + COLACION + b_varchar(columna[0])
        for fila in filas:
            respuesta += b"\xD1" + b"".join(nvarchar(valor) for valor in fila)
        return respuesta + done(token_fin, 0x01 if token_fin == 0xFF else 0, len(filas))


def main():
    archivo = sys.argv[1]
    puerto = int(sys.argv[2]) if len(sys.argv) > 2 else 1433
    if not os.path.exists(archivo):
        esquema = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "escolar.sql")
        with open(esquema, encoding="utf-8") as f, sqlite3.connect(archivo) as bd:
            bd.executescript(traduce(f.read()))
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    with socketserver.ThreadingTCPServer(("127.0.0.1", puerto), Conexion) as servidor:
        servidor.archivo = archivo
        servidor.serve_forever()


if __name__ == "__main__":
    main()
