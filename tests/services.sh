#!/bin/bash
# Starts, on loopback, the database servers the tests use (run as root; idempotent):
# PostgreSQL 15 on 127.0.0.1:5433, MariaDB on 127.0.0.1:3307 and the MongoDB stand-in on 127.0.0.1:27018,
# each with the login bridge/bridge.
set -e
PGBIN=/usr/lib/postgresql/15/bin; D=/tmp/pgdata-backend
mkdir -p $D && chown postgres:postgres $D
[ -f $D/data/PG_VERSION ] || runuser -u postgres -- $PGBIN/initdb -D $D/data -U postgres --auth-local=trust --auth-host=scram-sha-256 >/dev/null
runuser -u postgres -- $PGBIN/pg_ctl -D $D/data status >/dev/null || runuser -u postgres -- $PGBIN/pg_ctl -D $D/data -l $D/log -w -t 60 -o "-p 5433 -k $D -c listen_addresses=127.0.0.1" start >/dev/null
runuser -u postgres -- psql -h $D -p 5433 -U postgres -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'bridge'" | grep -q 1 ||
  runuser -u postgres -- psql -h $D -p 5433 -U postgres -qc "CREATE ROLE bridge LOGIN SUPERUSER PASSWORD 'bridge'"

M=/tmp/mariadb-backend; mkdir -p $M/data $M/run; chown -R mysql:mysql $M/data $M/run
[ -d $M/data/mysql ] || mariadb-install-db --user=mysql --datadir=$M/data --auth-root-authentication-method=normal --skip-test-db >/dev/null
if ! mariadb-admin --no-defaults --socket=$M/run/mysqld.sock -uroot ping >/dev/null 2>&1; then
  nohup mariadbd --no-defaults --user=mysql --datadir=$M/data --port=3307 --bind-address=127.0.0.1 --socket=$M/run/mysqld.sock --pid-file=$M/run/mysqld.pid --log-error=$M/error.log --skip-name-resolve </dev/null >/dev/null 2>&1 &
  for i in $(seq 60); do mariadb-admin --no-defaults --socket=$M/run/mysqld.sock -uroot ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb --no-defaults --socket=$M/run/mysqld.sock -uroot -e "CREATE USER IF NOT EXISTS 'bridge'@'%' IDENTIFIED BY 'bridge'; GRANT ALL ON *.* TO 'bridge'@'%' WITH GRANT OPTION; FLUSH PRIVILEGES;"

# The MongoDB stand-in (stubs/MongoDB.Server, built with the solution) on 127.0.0.1:27018, users bridge/bridge and rui/p@ss/1.
if ! (exec 3<>/dev/tcp/127.0.0.1/27018) 2>/dev/null; then
  nohup mono "$(dirname "$0")/../stubs/MongoDB.Server/bin/Debug/net48/MongoDB.Server.exe" 27018 bridge:bridge rui:p@ss/1 </dev/null >/tmp/mongodb-backend.log 2>&1 &
  for i in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/27018) 2>/dev/null && break; sleep 1; done
fi
