#!/usr/bin/env bash
# Starts the SQL Server stand-in on 127.0.0.1:1433 and, if needed, PostgreSQL 15 on 127.0.0.1:5432 with the
# database dbixnedex (extension citext). Idempotent: whatever already runs is left alone; stop.sh stops only
# what this script started. Usage: start.sh [--fresh]   (--fresh drops and recreates the database)
# Settings: IXNEDEX_PG (Npgsql connection string, see Program.cs), IXNEDEX_TDS_PORT (default 1433),
# IXNEDEX_DB (the database made and emptied here, default dbixnedex).
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
RUN="$HERE/.run"
mkdir -p "$RUN"
FRESH=0
for a in "$@"; do
  case "$a" in
    --fresh) FRESH=1 ;;
    *) echo "usage: $0 [--fresh]" >&2; exit 2 ;;
  esac
done

PG_VERSION=15
PG_CLUSTER=main
DB="${IXNEDEX_DB:-dbixnedex}"
TDS_PORT="${IXNEDEX_TDS_PORT:-1433}"
export IXNEDEX_PG="${IXNEDEX_PG:-Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=$DB}"

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else sudo -n -u postgres "$@"; fi; }
psql_pg() { as_postgres psql -X -q -v ON_ERROR_STOP=1 -p 5432 -c "SET client_min_messages = warning" "$@"; }

# ---- PostgreSQL 15
if ! port_open 5432; then
  if ! command -v pg_ctlcluster >/dev/null; then
    echo "start.sh: PostgreSQL is not installed (apt-get install postgresql)" >&2; exit 1
  fi
  if ! pg_lsclusters -h 2>/dev/null | awk '{print $1" "$2}' | grep -qx "$PG_VERSION $PG_CLUSTER"; then
    pg_createcluster "$PG_VERSION" "$PG_CLUSTER" >/dev/null
  fi
  pg_ctlcluster "$PG_VERSION" "$PG_CLUSTER" start
  echo "$PG_VERSION $PG_CLUSTER" > "$RUN/pg.started"
  for _ in $(seq 1 60); do
    pg_isready -q -h 127.0.0.1 -p 5432 && break
    sleep 0.5
  done
  pg_isready -q -h 127.0.0.1 -p 5432 || { echo "start.sh: PostgreSQL did not come up" >&2; exit 1; }
fi

# password for TCP logins (Npgsql), database and extension
psql_pg -d postgres -c "ALTER USER postgres PASSWORD 'postgres'" >/dev/null
# one PostgreSQL connection per pooled SqlClient connection: more than the default 100 (takes effect at the
# next start; restarted here only when this run started the cluster itself)
if [ "$(psql_pg -d postgres -tAc "SHOW max_connections")" -lt 300 ]; then
  psql_pg -d postgres -c "ALTER SYSTEM SET max_connections = 300" >/dev/null
  if [ -f "$RUN/pg.started" ] && ! port_open "$TDS_PORT"; then
    pg_ctlcluster "$PG_VERSION" "$PG_CLUSTER" restart
    for _ in $(seq 1 60); do pg_isready -q -h 127.0.0.1 -p 5432 && break; sleep 0.5; done
  fi
fi
if [ "$FRESH" = 1 ]; then
  psql_pg -d postgres -c "DROP DATABASE IF EXISTS $DB WITH (FORCE)" >/dev/null
fi
if [ "$(psql_pg -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'")" != 1 ]; then
  psql_pg -d postgres -c "CREATE DATABASE $DB" >/dev/null
fi
psql_pg -d "$DB" -c "CREATE EXTENSION IF NOT EXISTS citext" >/dev/null
# SQL Server converts nvarchar to uniqueidentifier implicitly (nvarchar column or parameter = uniqueidentifier column)
psql_pg -d "$DB" -c "DO \$\$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'citext'::regtype AND casttarget = 'uuid'::regtype) THEN
    CREATE CAST (citext AS uuid) WITH INOUT AS IMPLICIT;
  END IF; END \$\$" >/dev/null
psql_pg -d postgres -c "ALTER DATABASE $DB SET datestyle TO 'ISO, DMY'" >/dev/null

# ---- the stand-in
DLL="$HERE/bin/Release/net10.0/SqlServerStandIn.dll"
if [ ! -f "$DLL" ] || [ -n "$(find "$HERE" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$DLL" -print -quit)" ]; then
  dotnet build "$HERE/SqlServerStandIn.csproj" -c Release -nologo -v q >&2
fi

if port_open "$TDS_PORT"; then
  echo "start.sh: 127.0.0.1:$TDS_PORT already listens; stand-in not started"
else
  setsid nohup dotnet "$DLL" </dev/null >"$RUN/standin.log" 2>&1 &
  echo $! > "$RUN/standin.pid"
  for _ in $(seq 1 100); do
    port_open "$TDS_PORT" && break
    if ! kill -0 "$(cat "$RUN/standin.pid")" 2>/dev/null; then
      echo "start.sh: the stand-in exited; log:" >&2; cat "$RUN/standin.log" >&2; rm -f "$RUN/standin.pid"; exit 1
    fi
    sleep 0.2
  done
  port_open "$TDS_PORT" || { echo "start.sh: the stand-in does not listen on $TDS_PORT" >&2; exit 1; }
  echo "start.sh: stand-in running (PID $(cat "$RUN/standin.pid"), log $RUN/standin.log)"
fi
