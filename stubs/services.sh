#!/usr/bin/env bash
# Installs what the add-in needs on Debian (Mono, Xvfb, PostgreSQL), starts PostgreSQL and sets up the CRM
# database stand-in (database and user "cobra") from stubs/database/crm-database.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || [ ! -x /usr/lib/postgresql/15/bin/postgres ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb xauth postgresql
fi
pg_ctlcluster 15 main start 2>/dev/null || pg_ctlcluster 15 main status >/dev/null
su postgres -c "psql -tc \"SELECT 1 FROM pg_roles WHERE rolname = 'cobra'\"" | grep -q 1 \
    || su postgres -c "psql -qc \"CREATE ROLE cobra LOGIN PASSWORD 'cobra'\""
su postgres -c "psql -tc \"SELECT 1 FROM pg_database WHERE datname = 'cobra'\"" | grep -q 1 \
    || su postgres -c "createdb -O cobra cobra"
PGPASSWORD=cobra psql -q -h localhost -U cobra cobra -f stubs/database/crm-database.sql 2>&1 | grep -v NOTICE || true
