#!/usr/bin/env bash
# Installs PostgreSQL if needed, starts it on 127.0.0.1 and creates the databases "rensaren" and "rensaren_magasin" from the
# setup's scripts (SetupRensaren/Resources/Sql, in the setup's order: 0_ first, then 2…, 3_).
# Connection: Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren
set -euo pipefail
cd "$(dirname "$0")/.."
if ! ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
PGV=$(ls /usr/lib/postgresql | sort -V | tail -1)
[ -d /etc/postgresql/$PGV/main ] || pg_createcluster $PGV main >/dev/null
echo "listen_addresses = '127.0.0.1'" > /etc/postgresql/$PGV/main/conf.d/listen.conf
pg_ctlcluster $PGV main status >/dev/null || pg_ctlcluster $PGV main start
# The scripts create a function in information_schema: the local role is a superuser, as the setup's is.
runuser -u postgres -- psql -qtAc "SELECT 1 FROM pg_roles WHERE rolname='rensaren'" | grep -q 1 \
  || runuser -u postgres -- psql -qc "CREATE ROLE rensaren LOGIN PASSWORD 'rensaren'"
runuser -u postgres -- psql -qc "ALTER ROLE rensaren SUPERUSER"
# The databases the setup creates (075 Replicateur) get its schema from its non-superuser account, as on the
# PostgreSQL the setup installs: template1 gives back what PostgreSQL 12 and 15 took away from every new database,
# information_schema._pg_keysequal (the schema loaders call it) and CREATE on the public schema.
runuser -u postgres -- psql -q -d template1 \
  -c "CREATE OR REPLACE FUNCTION information_schema._pg_keysequal(smallint[], smallint[]) RETURNS boolean AS 'SELECT \$1 operator(pg_catalog.<@) \$2 AND \$2 operator(pg_catalog.<@) \$1' LANGUAGE sql IMMUTABLE" \
  -c "GRANT CREATE ON SCHEMA public TO PUBLIC"
# rensaren, the head office's (MisaTia/conf/repdconf.xml), and rensaren_magasin, a store's under it (repdconf-magasin.xml)
for db in rensaren rensaren_magasin; do
runuser -u postgres -- dropdb --if-exists $db
runuser -u postgres -- createdb -O rensaren -E UTF8 -T template0 $db
for f in $(ls SetupRensaren/Resources/Sql/*.sql | LC_ALL=C sort); do
  PGPASSWORD=rensaren psql -h 127.0.0.1 -U rensaren -d $db -q -v ON_ERROR_STOP=1 -f "$f"
done
# Statistics and visibility of the freshly loaded tables now, not by autovacuum while the programs run
PGPASSWORD=rensaren psql -h 127.0.0.1 -U rensaren -d $db -q -c "VACUUM ANALYZE"
done
echo "databases rensaren and rensaren_magasin ready on 127.0.0.1:5432"
