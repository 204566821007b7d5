#!/usr/bin/env bash
# Serves one part's site on 127.0.0.1:PORT through mono-fastcgi-server4 and nginx; stops both when it ends.
# Usage: scripts/serve.sh <part folder> <port>   (SKIP_BUILD=1 to serve what is built)
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
part=${1:?part folder, e.g. 001_Jurassic}; port=${2:?port}
site="$top/$part/site"
[ -d "$site" ] || { echo "no site at $site" >&2; exit 2; }
export MONO_IOMAP=all
[ "${SKIP_BUILD:-}" = 1 ] || dotnet build "$top/Syvonix.sln" -nologo -v q
run=$(mktemp -d /tmp/site.XXXXXX)
mkdir -p "$run"/{body,fastcgi,proxy,uwsgi,scgi}
sed -e "s#@PORT@#$port#g" -e "s#@ROOT@#$site#g" -e "s#@RUN@#$run#g" "$top/scripts/nginx.conf.template" > "$run/nginx.conf"
cleanup() { kill $mono_pid $nginx_pid 2>/dev/null || true; wait 2>/dev/null || true; rm -rf "$run"; }
trap cleanup EXIT INT TERM
fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$run/mono.sock" > "$run/mono.log" 2>&1 &
mono_pid=$!
nginx -c "$run/nginx.conf" &
nginx_pid=$!
echo "serving $part on http://127.0.0.1:$port/"
wait -n $mono_pid $nginx_pid
