#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had here: speaks the part of TDS 7.4 that
SqlConnection.Open and SqlCommand.ExecuteNonQuery need (PRELOGIN with no encryption, LOGIN7
with any login, SQL batches) and runs each batch on a SQLite file, answering DONE with the
rows changed, or an ERROR token when SQLite refuses the SQL. With --browser it also answers
the SQL Browser's instance query on that UDP port with its TCP port, for any instance name.

    servidor_sql.py ARCHIVO_SQLITE PUERTO [--browser PUERTO_UDP]

PUERTO 0 takes a free port; the port taken is printed on the first line."""
import argparse
import socketserver
import sqlite3
import struct
import threading

PRELOGIN, LOGIN7, SQL_BATCH, RESPUESTA = 0x12, 0x10, 0x01, 0x04
DONE_ERROR, DONE_COUNT = 0x02, 0x10


def b_varchar(texto):
    return bytes([len(texto)]) + texto.encode("utf-16-le")


def done(estado=0, filas=0):
    return struct.pack("<BHHQ", 0xFD, estado, 0, filas)


def error(mensaje):
    cuerpo = struct.pack("<iBBH", 50000, 1, 16, len(mensaje)) + mensaje.encode("utf-16-le")
    cuerpo += b_varchar("servidor_sql") + b_varchar("") + struct.pack("<i", 1)
    return struct.pack("<BH", 0xAA, len(cuerpo)) + cuerpo


def prelogin():
    # VERSION 11.0, ENCRYPTION NOT_SUP, INSTOPT 0, MARS off.
    opciones = [(0x00, bytes([11, 0, 0, 0, 0, 0])), (0x01, b"\x02"), (0x02, b"\x00"), (0x04, b"\x00")]
    cabecera, datos = b"", b""
    inicio = 5 * len(opciones) + 1
    for codigo, valor in opciones:
        cabecera += struct.pack(">BHH", codigo, inicio + len(datos), len(valor))
        datos += valor
    return cabecera + b"\xff" + datos


def login_ack():
    cuerpo = b"\x01" + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar("servidor_sql") + bytes([11, 0, 0, 0])
    return struct.pack("<BH", 0xAD, len(cuerpo)) + cuerpo + done()


class Manejador(socketserver.BaseRequestHandler):
    archivo = None

    def leer_mensaje(self):
        tipo, datos = None, b""
        while True:
            cabecera = self.leer(8)
            if cabecera is None:
                return None, None
            tipo, estado, largo = struct.unpack(">BBH", cabecera[:4])
            datos += self.leer(largo - 8)
            if estado & 0x01:
                return tipo, datos

    def leer(self, n):
        datos = b""
        while len(datos) < n:
            parte = self.request.recv(n - len(datos))
            if not parte:
                return None
            datos += parte
        return datos

    def enviar(self, datos):
        self.request.sendall(struct.pack(">BBHHBB", RESPUESTA, 0x01, len(datos) + 8, 0, 1, 0) + datos)

    def handle(self):
        base = sqlite3.connect(self.archivo, isolation_level=None)
        try:
            while True:
                tipo, datos = self.leer_mensaje()
                if tipo is None:
                    return
                if tipo == PRELOGIN:
                    self.enviar(prelogin())
                elif tipo == LOGIN7:
                    self.enviar(login_ack())
                elif tipo == SQL_BATCH:
                    # The batch's text follows ALL_HEADERS, whose first 4 bytes give its length.
                    largo = struct.unpack("<I", datos[:4])[0]
                    self.enviar(self.ejecutar(base, datos[largo:].decode("utf-16-le")))
                else:
                    self.enviar(done())
        finally:
            base.close()

    def ejecutar(self, base, sql):
        antes = base.total_changes
        try:
            base.executescript(sql)
        except sqlite3.Error as e:
            return error(str(e)) + done(DONE_ERROR)
        return done(DONE_COUNT, base.total_changes - antes)


class Browser(socketserver.BaseRequestHandler):
    puerto_tcp = 0

    def handle(self):
        consulta, sock = self.request
        # CLNT_UCAST_INST (0x04) followed by the instance name.
        if consulta[:1] == b"\x04":
            instancia = consulta[1:].rstrip(b"\x00").decode("ascii", "replace")
            texto = f"ServerName;localhost;InstanceName;{instancia};IsClustered;No;Version;11.0.0.0;tcp;{self.puerto_tcp};;"
            sock.sendto(b"\x05" + struct.pack("<H", len(texto)) + texto.encode("ascii"), self.client_address)


def main():
    argumentos = argparse.ArgumentParser()
    argumentos.add_argument("archivo")
    argumentos.add_argument("puerto", type=int)
    argumentos.add_argument("--browser", type=int)
    opciones = argumentos.parse_args()

    Manejador.archivo = opciones.archivo
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    servidor = socketserver.ThreadingTCPServer(("127.0.0.1", opciones.puerto), Manejador)
    Browser.puerto_tcp = servidor.server_address[1]
    if opciones.browser is not None:
        browser = socketserver.UDPServer(("127.0.0.1", opciones.browser), Browser)
        threading.Thread(target=browser.serve_forever, daemon=True).start()
    print(servidor.server_address[1], flush=True)
    servidor.serve_forever()


if __name__ == "__main__":
    main()
