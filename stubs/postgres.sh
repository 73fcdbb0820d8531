#!/usr/bin/env bash
# Stand-in host for SQL Server, which can't run here: starts PostgreSQL 15 on localhost:5432 for the tests,
# installing it where missing, and sets the password of the user postgres. Safe to run when it is already up.
set -e
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
pg_lsclusters -h | grep -q '^15 main' || pg_createcluster 15 main
# A server killed just before may leave processes and lock files for a moment: try the start again.
for try in 1 2 3 4 5; do
  pg_isready -q && break
  pg_ctlcluster 15 main start || sleep 2
done
runuser -u postgres -- psql -qc "ALTER USER postgres PASSWORD 'postgres'"
