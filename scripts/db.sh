#!/usr/bin/env bash
# Crea la base dbPhonebookCompany en el PostgreSQL local cuando falta; con --reset la crea de nuevo.
set -euo pipefail
cd "$(dirname "$0")/.."
service postgresql start >/dev/null
psql_pg() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }
[ -n "$(psql_pg -c "SELECT 1 FROM pg_roles WHERE rolname = 'phonebook'")" ] || psql_pg -c "CREATE ROLE phonebook LOGIN PASSWORD 'phonebook'"
if [ "${1:-}" = "--reset" ]; then
  psql_pg -c 'DROP DATABASE IF EXISTS "dbPhonebookCompany" WITH (FORCE)'
fi
if [ -z "$(psql_pg -c "SELECT 1 FROM pg_database WHERE datname = 'dbPhonebookCompany'")" ]; then
  runuser -u postgres -- createdb -O phonebook dbPhonebookCompany
  PGPASSWORD=phonebook psql -h 127.0.0.1 -U phonebook -d dbPhonebookCompany -v ON_ERROR_STOP=1 -q \
    -f Solvivex.Phonebook.Company.Negocios/db/dbPhonebookCompany.sql
  echo "Base dbPhonebookCompany creada"
fi
