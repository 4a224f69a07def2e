#!/usr/bin/env bash
# Creates a database from sql/schema.sql, then the other sql/*.sql in name order: sql/create-db.sh DBNAME [psql connection options...]
set -euo pipefail
db=$1; shift
cd "$(dirname "$0")"
createdb "$@" "$db"
for f in schema.sql $(ls *.sql | grep -v "^schema.sql$"); do psql "$@" -q -v ON_ERROR_STOP=1 -f "$f" "$db"; done
