#!/usr/bin/env bash
# Stands in, on this machine, for the three outside hosts that Form1 and Form3 name and that
# can't be reached from here: updates.example (HTTPS), download.microsoft.com (HTTP) and the
# SQL Server dbserver.example\SQL2008R2. Run as root; the servers go on in the background,
# with their files and logs in probar/.
set -euo pipefail
raiz=$(cd "$(dirname "$0")/.." && pwd)
trabajo=$raiz/probar
web=$trabajo/web
paquete=$trabajo/paquete

grep -q "updates.example" /etc/hosts || echo "127.0.0.1 updates.example download.microsoft.com dbserver.example" >> /etc/hosts

rm -rf "$web" "$paquete"
mkdir -p "$web/Test2/main" "$web/download/E/E/2/EE2D29A1-2D5C-463C-B7F1-40E4170F5E2C" "$paquete/Reportes" "$paquete/Scripts" "$paquete/Restaurar"

# A self-signed certificate for updates.example, trusted by the system and, through
# ca-certificates-mono's hook, by Mono.
if [ ! -f "$trabajo/updates.key" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=updates.example" \
        -addext "subjectAltName=DNS:updates.example" -keyout "$trabajo/updates.key" -out "$trabajo/updates.crt"
    cp "$trabajo/updates.crt" /usr/local/share/ca-certificates/updates.example.crt
    update-ca-certificates
fi

# The update package: this same program built as version 1.0.0.1, a report, a script and its
# undo script.
dotnet build "$raiz/src" -c Release -p:Version=1.0.0.1 -o "$trabajo/1.0.0.1"
cp "$trabajo/1.0.0.1/PruebaActualizacion.exe" "$paquete/"
echo "Reporte de facturas, versión 1.0.0.1" > "$paquete/Reportes/Facturas.rpt"
echo "CREATE TABLE Clientes (Id INTEGER, Nombre TEXT); INSERT INTO Clientes VALUES (1, 'Ana'), (2, 'Luis');" > "$paquete/Scripts/01_Clientes.sql"
echo "DROP TABLE Clientes;" > "$paquete/Restaurar/01_Clientes.sql"
(cd "$paquete" && python3 -m zipfile -c "$web/Test2/main/Actualizacion.zip" PruebaActualizacion.exe Reportes Scripts Restaurar)
echo "P-01|1.0.0.1|https://updates.example/Test2/main/Actualizacion.zip" > "$web/Test2/main/UpdateInfo.dat"

# Form3's download, some megabytes.
head -c 8M /dev/urandom > "$web/download/E/E/2/EE2D29A1-2D5C-463C-B7F1-40E4170F5E2C/KinectSDK-v1.0-Setup.exe"

pkill -f "stubs/servidor_" || true
nohup python3 "$raiz/stubs/servidor_http.py" "$web" 443 --cert "$trabajo/updates.crt" --key "$trabajo/updates.key" > "$trabajo/https.log" 2>&1 &
nohup python3 "$raiz/stubs/servidor_http.py" "$web" 80 --pausa 0.1 > "$trabajo/http.log" 2>&1 &
nohup python3 "$raiz/stubs/servidor_sql.py" "$trabajo/Torvevan.db" 1433 --browser 1434 > "$trabajo/sql.log" 2>&1 &
sleep 1
echo "Listo: updates.example, download.microsoft.com y dbserver.example\\SQL2008R2 responden en 127.0.0.1."
