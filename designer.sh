#!/usr/bin/env bash
# Starts the designer from the installed layout (dist/, made by the README's build command) on the SQL
# Server stand-in and the shop web server stand-in (data stubs/shopweb/shop.xml), on free ports that
# are written into dist/Config/config.xml. The database file given (default: a new one) is made from
# database/schema.sql and database/login.sql when it does not exist.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
db="${1:-$(mktemp -d)/shop.db}"
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
mono "$root/stubs/sqlserver/bin/SqlServerStandIn.exe" "$port" "$db" "$root/database/schema.sql" "$root/database/login.sql" > "$db.log" 2>&1 &
server=$!
webport=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
mono "$root/stubs/shopweb/bin/ShopWebStandIn.exe" "$webport" "$root/stubs/shopweb/shop.xml" > "$db.web.log" 2>&1 &
web=$!
trap 'kill $server $web' EXIT
until grep -q ready "$db.log" && grep -q ready "$db.web.log"; do kill -0 $server $web; sleep 0.2; done
sed -i -e "s/127\.0\.0\.1,[0-9]*/127.0.0.1,$port/" -e "s/127\.0\.0\.1:[0-9]*/127.0.0.1:$webport/" "$root/dist/Config/config.xml"
MONO_IOMAP=all mono "$root/dist/Bin/Designer.exe"
