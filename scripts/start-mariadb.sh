#!/usr/bin/env bash
# Запускает MariaDB на временном каталоге данных (доступ через Unix-сокет) и создаёт базу МАП по схеме.
# Использование: scripts/start-mariadb.sh DATADIR [DATABASE]
# Печатает строку подключения для Set-AsmDbConnection / Config.xml.
set -euo pipefail
datadir=$(realpath -m "$1")
database=${2:-asm}
here=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$datadir"
if [ ! -d "$datadir/mysql" ]; then
  mariadb-install-db --no-defaults --datadir="$datadir" --user="$(id -un)" --auth-root-authentication-method=normal >"$datadir/install.log" 2>&1
fi
if [ ! -S "$datadir/mysqld.sock" ]; then
  mariadbd --no-defaults --datadir="$datadir" --socket="$datadir/mysqld.sock" --skip-networking \
    --pid-file="$datadir/mysqld.pid" --user="$(id -un)" --log-error="$datadir/error.log" &
  for _ in $(seq 1 60); do [ -S "$datadir/mysqld.sock" ] && break; sleep 0.5; done
fi
mariadb --no-defaults --socket="$datadir/mysqld.sock" -uroot -e "CREATE DATABASE IF NOT EXISTS \`$database\`"
mariadb --no-defaults --socket="$datadir/mysqld.sock" -uroot "$database" < "$here/DSS.AutoSigner.WebController/Database/schema.sql"
echo "Data Source=$datadir/mysqld.sock;Initial Catalog=$database;User ID=root;Password="
