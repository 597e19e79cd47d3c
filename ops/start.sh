#!/usr/bin/env bash
# Builds the site and starts it on http://127.0.0.1:$PORT/ (default 8080): fastcgi-mono-server4
# behind nginx. Settings by environment: PORT, FCGI_PORT (9000), RUN_DIR (run/: pids and logs).
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=$(mkdir -p "${RUN_DIR:-$ROOT/run}" && cd "${RUN_DIR:-$ROOT/run}" && pwd)
export MONO_IOMAP=all MONO_ENV_OPTIONS=--debug

dotnet build "$ROOT/src/Obvavo.csproj" -nologo -v q >"$RUN/build.log" 2>&1 || { cat "$RUN/build.log"; exit 1; }

setsid fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT \
    >"$RUN/fastcgi.log" 2>&1 </dev/null &
echo $! >"$RUN/fastcgi.pid"

sed -e "s#@RUN@#$RUN#g" -e "s#@SRC@#$ROOT/src#g" -e "s#@PORT@#$PORT#g" -e "s#@FCGI@#$FCGI_PORT#g" \
    "$ROOT/ops/nginx.conf" >"$RUN/nginx.conf"
setsid nginx -c "$RUN/nginx.conf" -p "$RUN" >"$RUN/nginx.log" 2>&1 </dev/null &
echo $! >"$RUN/nginx.pid.start"

# The first request compiles the site; wait until it answers with something other than a gateway error.
for i in $(seq 1 120); do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/" || true)
    case "$code" in 000|502|503|504) sleep 1 ;; *) echo "site started on http://127.0.0.1:$PORT/"; exit 0 ;; esac
done
echo "site did not answer; see $RUN/fastcgi.log" >&2
exit 1
