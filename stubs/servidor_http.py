#!/usr/bin/env python3
"""Stand-in for the update server and for download.microsoft.com, which this machine can't
reach: serves one folder on 127.0.0.1, HEAD and GET with a Range header (206 and
Content-Range), the query string ignored; HTTPS when given a certificate and its key.

    servidor_http.py CARPETA PUERTO [--cert CERT --key CLAVE] [--pausa SEGUNDOS]

PUERTO 0 takes a free port; the port taken is printed on the first line. --pausa waits that
long after each 64 KB sent, so that a person can pause a download."""
import argparse
import os
import re
import ssl
import time
from functools import partial
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer


class Manejador(SimpleHTTPRequestHandler):
    pausa = 0.0

    def send_head(self):
        ruta = self.translate_path(self.path)
        if not os.path.isfile(ruta):
            self.send_error(404)
            return None
        tamano = os.path.getsize(ruta)
        inicio, fin = 0, tamano - 1
        rango = re.fullmatch(r"bytes=(\d+)-(\d*)", self.headers.get("Range", ""))
        if rango:
            inicio, fin = int(rango[1]), min(int(rango[2] or fin), fin)
            if inicio >= tamano:
                self.send_error(416)
                return None
            self.send_response(206)
            self.send_header("Content-Range", f"bytes {inicio}-{fin}/{tamano}")
        else:
            self.send_response(200)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(fin - inicio + 1))
        self.send_header("Accept-Ranges", "bytes")
        self.end_headers()
        archivo = open(ruta, "rb")
        archivo.seek(inicio)
        self.restantes = fin - inicio + 1
        return archivo

    def copyfile(self, fuente, destino):
        while self.restantes > 0:
            bloque = fuente.read(min(65536, self.restantes))
            destino.write(bloque)
            self.restantes -= len(bloque)
            time.sleep(self.pausa)


def main():
    argumentos = argparse.ArgumentParser()
    argumentos.add_argument("carpeta")
    argumentos.add_argument("puerto", type=int)
    argumentos.add_argument("--cert")
    argumentos.add_argument("--key")
    argumentos.add_argument("--pausa", type=float, default=0.0)
    opciones = argumentos.parse_args()

    Manejador.pausa = opciones.pausa
    servidor = ThreadingHTTPServer(("127.0.0.1", opciones.puerto), partial(Manejador, directory=opciones.carpeta))
    if opciones.cert:
        contexto = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        contexto.load_cert_chain(opciones.cert, opciones.key)
        servidor.socket = contexto.wrap_socket(servidor.socket, server_side=True)
    print(servidor.server_address[1], flush=True)
    servidor.serve_forever()


if __name__ == "__main__":
    main()
