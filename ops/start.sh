#!/usr/bin/env bash
# Builds the site and starts it on http://127.0.0.1:$PORT/ (default 8080): the SQL Server
# stand-in on 127.0.0.1:1433 (its database made from src/App_Data/schema.sql when missing), then
# fastcgi-mono-server4 behind nginx. Settings by environment: PORT, FCGI_PORT (9000), RUN_DIR
# (run/: pids and logs), DATA_DIR (data/: the databases), SQL_PORT (1433, as src/web.config
# names it), WEIXIN_PORT (8090, likewise), MAIL_PORT (587, the port Mvcbll.E_smtpbll sends to),
# MAIL_DIR (RUN_DIR/mail: the mailbox of the mail stand-in), NO_DATABASE=1 (no stand-in).
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=$(mkdir -p "${RUN_DIR:-$ROOT/run}" && cd "${RUN_DIR:-$ROOT/run}" && pwd)
export MONO_IOMAP=all MONO_ENV_OPTIONS=--debug

dotnet build "$ROOT/src/Obvavo.csproj" -nologo -v q >"$RUN/build.log" 2>&1 || { cat "$RUN/build.log"; exit 1; }

if [ "${NO_DATABASE:-}" != 1 ]; then
    DATA=$(mkdir -p "${DATA_DIR:-$ROOT/data}" && cd "${DATA_DIR:-$ROOT/data}" && pwd)
    dotnet build "$ROOT/stubs/SqlServer" -c Release -nologo -v q >>"$RUN/build.log" 2>&1 || { cat "$RUN/build.log"; exit 1; }
    setsid dotnet "$ROOT/stubs/SqlServer/bin/SqlServer.dll" --port "${SQL_PORT:-1433}" --data "$DATA" \
        --init obvavo="$ROOT/src/App_Data/schema.sql" >"$RUN/sqlserver.log" 2>&1 </dev/null &
    echo $! >"$RUN/sqlserver.pid"
    for i in $(seq 1 60); do grep -q '^ready' "$RUN/sqlserver.log" 2>/dev/null && break; sleep 0.5; done
    grep -q '^ready' "$RUN/sqlserver.log" || { echo "the SQL Server stand-in did not start; see $RUN/sqlserver.log" >&2; exit 1; }
fi

# WeChat's server stand-in, on the port src/web.config's WeixinApi names.
setsid python3 "$ROOT/stubs/Weixin/server.py" "${WEIXIN_PORT:-8090}" wx0000000000000000 stand-in-secret \
    >"$RUN/weixin.log" 2>&1 </dev/null &
echo $! >"$RUN/weixin.pid"

# The mail server stand-in: Debian's aiosmtpd keeps every mail it is sent in a Maildir.
MAIL=$(mkdir -p "${MAIL_DIR:-$RUN/mail}"/{cur,new,tmp} && cd "${MAIL_DIR:-$RUN/mail}" && pwd)
setsid /usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:${MAIL_PORT:-587}" -c aiosmtpd.handlers.Mailbox "$MAIL" \
    >"$RUN/mail.log" 2>&1 </dev/null &
echo $! >"$RUN/mail.pid"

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
