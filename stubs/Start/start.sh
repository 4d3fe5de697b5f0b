#!/usr/bin/env bash
# Starts the server replacement, then the app on the text device, pointed at the server by the proxy settings.
# Usage: stubs/Start/start.sh [DATA_DIR [--offline]] < commands   (DATA_DIR keeps the device's and the server's files; default ./device-data)
set -euo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
data="$(mkdir -p "${1:-device-data}" && cd "${1:-device-data}" && pwd)"
dotnet build "$root/stubs/Start/Start.csproj" -nologo -v q >&2
dotnet build "$root/stubs/Server/Server.csproj" -nologo -v q >&2
# An earlier start's log must not be read as this server's.
rm -f "$data/server.log"
dotnet "$root/stubs/Server/bin/Debug/net10.0/Server.dll" 0 --log --db "$data/server.db3" --cert-out "$data/server-ca.pem" > "$data/server.log" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until grep -q "^listening" "$data/server.log" 2>/dev/null; do kill -0 $server || exit 1; sleep 0.2; done
proxy="http://$(sed -n 's/^listening //p' "$data/server.log" | head -1)"
http_proxy=$proxy https_proxy=$proxy SSL_CERT_FILE="$data/server-ca.pem" \
    dotnet "$root/stubs/Start/bin/Debug/net10.0/Start.dll" --data "$data/device" "${@:2}"
