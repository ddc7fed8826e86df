#!/usr/bin/env bash
# Inicia el sitio: compila si hace falta, crea la base si falta, levanta fastcgi-mono-server4 y nginx.
# PHONEBOOK_PORT (8080) es el puerto del sitio y PHONEBOOK_FCGI_PORT (9000) el de Mono. Ctrl-C los detiene.
set -euo pipefail
cd "$(dirname "$0")/.."
PORT=${PHONEBOOK_PORT:-8080}
FCGI_PORT=${PHONEBOOK_FCGI_PORT:-9000}
WEBROOT=$PWD/Solvivex.Phonebook.Company.Presentacion/src
[ -f "$WEBROOT/bin/Solvivex.Phonebook.Company.Presentacion.dll" ] || dotnet build -v q Solvivex.Phonebook.Company.Presentacion
scripts/db.sh
sed -e "s|@PORT@|$PORT|; s|@FCGI_PORT@|$FCGI_PORT|; s|@WEBROOT@|$WEBROOT|" scripts/nginx.conf > /tmp/phonebook-nginx.conf
fastcgi-mono-server4 --applications=/:"$WEBROOT" --socket=tcp:127.0.0.1:"$FCGI_PORT" &
FCGI=$!
nginx -c /tmp/phonebook-nginx.conf &
NGINX=$!
trap 'kill $FCGI $NGINX 2>/dev/null' EXIT
trap 'exit 0' INT TERM
echo "Sitio en http://127.0.0.1:$PORT/login.aspx"
wait
