#!/usr/bin/env bash
# Starts the designer from the installed layout (dist/, made by the README's build command) on the SQL
# Server stand-in, on a free port that is written into dist/Config/config.xml. The database file given
# (default: a new one) is made from database/schema.sql and database/login.sql when it does not exist.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
db="${1:-$(mktemp -d)/shop.db}"
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
mono "$root/stubs/sqlserver/bin/SqlServerStandIn.exe" "$port" "$db" "$root/database/schema.sql" "$root/database/login.sql" > "$db.log" 2>&1 &
server=$!
trap 'kill $server' EXIT
until grep -q ready "$db.log"; do kill -0 $server; sleep 0.2; done
sed -i "s/127\.0\.0\.1,[0-9]*/127.0.0.1,$port/" "$root/dist/Config/config.xml"
MONO_IOMAP=all mono "$root/dist/Bin/Designer.exe"
