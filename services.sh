#!/usr/bin/env bash
# Installs MariaDB, Redis and RabbitMQ from Debian's packages when they are missing, starts each
# (no systemd here), waits until each answers, and creates the database and user that
# 001_IMAPI/src/appsettings.json names. Running it again does no harm.
set -euo pipefail

need=()
command -v mysqld_safe >/dev/null || need+=(mariadb-server)
command -v redis-server >/dev/null || need+=(redis-server)
command -v rabbitmq-server >/dev/null || need+=(rabbitmq-server)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi

wait_for() {
  for _ in $(seq 1 120); do
    if eval "$2" >/dev/null 2>&1; then echo "$1 is up"; return 0; fi
    sleep 1
  done
  echo "$1 did not answer" >&2
  exit 1
}

if ! mysqladmin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (setsid mysqld_safe >/dev/null 2>&1 &)
fi
wait_for MariaDB "mysqladmin ping"
mysql -e "CREATE DATABASE IF NOT EXISTS im CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'im'@'localhost' IDENTIFIED BY 'im_pass';
GRANT ALL PRIVILEGES ON im.* TO 'im'@'localhost';
FLUSH PRIVILEGES;"

redis-cli ping >/dev/null 2>&1 || redis-server --daemonize yes --dir /tmp >/dev/null
wait_for Redis "redis-cli ping | grep -q PONG"

if ! rabbitmq-diagnostics -q ping >/dev/null 2>&1; then
  rabbitmq-server -detached >/dev/null 2>&1 || true
fi
wait_for RabbitMQ "rabbitmq-diagnostics -q check_port_connectivity"
