#!/usr/bin/env bash
# Stops what start.sh started: the stand-in (by its PID) and PostgreSQL (only if start.sh started it).
set -uo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
RUN="$HERE/.run"

if [ -f "$RUN/standin.pid" ]; then
  PID="$(cat "$RUN/standin.pid")"
  if kill -0 "$PID" 2>/dev/null && grep -q SqlServerStandIn "/proc/$PID/cmdline" 2>/dev/null; then
    kill "$PID"
    for _ in $(seq 1 50); do kill -0 "$PID" 2>/dev/null || break; sleep 0.1; done
    kill -0 "$PID" 2>/dev/null && kill -9 "$PID"
    echo "stop.sh: stand-in stopped (PID $PID)"
  fi
  rm -f "$RUN/standin.pid"
fi

if [ -f "$RUN/pg.started" ]; then
  read -r V C < "$RUN/pg.started"
  pg_ctlcluster "$V" "$C" stop && echo "stop.sh: PostgreSQL $V/$C stopped"
  rm -f "$RUN/pg.started"
fi
exit 0
