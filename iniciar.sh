#!/bin/bash
# Builds and starts the program with what it needs on this machine: the SQL Server stand-in
# (stubs/servidor_tds.py on escolar.db, created with src/escolar.sql when new), aiosmtpd (the mail
# it receives goes to correo/new) and, where there is no display, Xvfb.
set -e
cd "$(dirname "$0")"
xbuild /nologo /v:quiet src/AutorizacionPreInscripcionesEnBloque.csproj
trap 'kill $(jobs -p) 2>/dev/null' EXIT
/usr/bin/python3 stubs/servidor_tds.py escolar.db 1433 &
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox correo &
if [ -z "$DISPLAY" ]; then
    Xvfb :99 &
    export DISPLAY=:99
fi
until (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null; do sleep 0.2; done
mono src/bin/Debug/AutorizacionPreInscripcionesEnBloque.exe
