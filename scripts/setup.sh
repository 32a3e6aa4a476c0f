#!/usr/bin/env bash
# Installs from Debian's packages what the build, the tests and the program need:
# Mono, nginx with the Mono FastCGI server, Dovecot, Postfix, MariaDB and its ODBC driver.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
SUDO=""
[ "$(id -u)" = 0 ] || SUDO=sudo
$SUDO apt-get update
echo "postfix postfix/main_mailer_type select No configuration" | $SUDO debconf-set-selections
$SUDO apt-get install -y --no-install-recommends \
	mono-complete mono-fastcgi-server4 nginx-light \
	dovecot-imapd dovecot-lmtpd postfix \
	mariadb-server unixodbc odbc-mariadb \
	curl ca-certificates
