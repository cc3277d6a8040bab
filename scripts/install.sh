#!/bin/bash
# Installs what a fresh machine lacks (Debian's packages), starts PostgreSQL on localhost
# and makes the database DATABASE anew, loaded with db/schema.sql and the files named after it (which may name the login that
# runs this, :'login').
# Usage: bash scripts/install.sh DATABASE [--keep] [FILE.sql ...]; with --keep a DATABASE that is
# there already is kept as it is.
set -e
db=$1; shift
keep=0
[ "$1" = --keep ] && { keep=1; shift; }
need=""
for p in mono-devel xvfb xauth postgresql; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
pg_lsclusters -h | grep -q "^$ver main" || pg_createcluster "$ver" main
pg_ctlcluster "$ver" main start 2>/dev/null || true
for i in $(seq 30); do pg_isready -q -h localhost && break; sleep 1; done
su postgres -c "psql -qtc \"SELECT 1 FROM pg_roles WHERE rolname='wsc'\"" | grep -q 1 ||
  su postgres -c "psql -qc \"CREATE ROLE wsc LOGIN PASSWORD 'wsc'\""
if [ $keep = 1 ] && su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname='$db'\"" | grep -q 1; then exit 0; fi
su postgres -c "psql -qc 'DROP DATABASE IF EXISTS $db'"
su postgres -c "psql -qc 'CREATE DATABASE $db OWNER wsc'"
root=$(cd "$(dirname "$0")/.." && pwd)
for f in "$root"/db/schema.sql "$root"/db/schema-libraries.sql "$@"; do
  [ -f "$f" ] && PGPASSWORD=wsc psql -q -v ON_ERROR_STOP=1 -v login="$(id -un)" -h localhost -U wsc -d "$db" -f "$f"
done
true
