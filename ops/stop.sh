#!/usr/bin/env bash
# Stops what ops/start.sh started (RUN_DIR as for start.sh) and waits for it to end.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${RUN_DIR:-$ROOT/run}
for f in nginx.pid.start fastcgi.pid sqlserver.pid weixin.pid mail.pid; do
    [ -f "$RUN/$f" ] || continue
    pid=$(cat "$RUN/$f")
    kill -- -"$pid" 2>/dev/null || kill "$pid" 2>/dev/null
    for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    kill -9 -- -"$pid" 2>/dev/null
    rm -f "$RUN/$f"
done
echo stopped
