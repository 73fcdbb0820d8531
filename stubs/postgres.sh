#!/usr/bin/env bash
# Stand-in host for SQL Server, which can't run here: starts PostgreSQL 15 on localhost:5432 for the tests,
# installing it where missing, and sets the password of the user postgres. Safe to run when it is already up.
set -e
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
pg_lsclusters -h | grep -q '^15 main' || pg_createcluster 15 main
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
runuser -u postgres -- psql -qc "ALTER USER postgres PASSWORD 'postgres'"
