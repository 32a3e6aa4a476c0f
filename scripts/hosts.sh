#!/usr/bin/env bash
# Starts (or stops) the hosts the program needs, all on 127.0.0.1, their state in data/:
#   Dovecot IMAP :1143 (users from scripts/users.txt, Maildir, SASL auth and LMTP for Postfix),
#   Postfix SMTP :2525 (AUTH CRAM-MD5/PLAIN without TLS, local domain delivered over LMTP),
#   MariaDB :3306 with the WorkgroupShare database (scripts/workgroupshare.sql), ODBC DSN in data/odbc.ini,
#   the Mono registry in data/registry (IMail domain key), nginx :8080 + fastcgi-mono-server4 serving web/.
# Usage: hosts.sh start|stop. Both are idempotent. Needs root (the daemons drop to their own users).
set -euo pipefail
[ "$(id -u)" = 0 ] || exec sudo -E bash "$0" "$@"
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
D="$ROOT/data"
IMAP_PORT=1143 SMTP_PORT=2525 DB_PORT=3306 WEB_PORT=8080 FCGI_PORT=9000
DOMAIN="$(awk '!/^#/ && NF { split($1, a, "@"); print a[2]; exit }' "$ROOT/scripts/users.txt")"
export ODBCINI="$D/odbc.ini" MONO_REGISTRY_PATH="$D/registry"
if ! runuser -u mail -- test -x "$ROOT"; then
	# The daemons' users can't reach the checkout (a clone under /root, say): keep the data where they can.
	OUT="/var/tmp/priveren-$(echo "$ROOT" | md5sum | cut -c1-8)"
	mkdir -p "$OUT"; chmod 755 "$OUT"
	[ -L "$D" ] || { rm -rf "$D"; ln -s "$OUT" "$D"; }
	D="$OUT"
fi

alive() { [ -f "$1" ] && kill -0 "$(cat "$1" 2>/dev/null)" 2>/dev/null; }
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() {
	for _ in $(seq 1 120); do answers "$1" && return 0; sleep 0.5; done
	echo "hosts.sh: $2 does not answer on port $1 (see $3)" >&2; exit 1
}

# ---- Dovecot: IMAP, SASL auth socket, LMTP socket ----
dovecot_conf() {
	mkdir -p "$D/dovecot/run" "$D/dovecot/state" "$D/mail"
	chown mail:mail "$D/mail"
	# Made once: a password changed on the options page stays in force.
	[ -s "$D/dovecot/passwd" ] || awk '!/^#/ && NF { split($1, a, "@"); print a[1] ":{PLAIN}" $2 }' "$ROOT/scripts/users.txt" > "$D/dovecot/passwd"
	chmod 640 "$D/dovecot/passwd"; chown root:dovecot "$D/dovecot/passwd"
	cat > "$D/dovecot/dovecot.conf" <<EOF
protocols = imap lmtp
listen = 127.0.0.1
base_dir = $D/dovecot/run
state_dir = $D/dovecot/state
log_path = $D/dovecot/dovecot.log
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login cram-md5
auth_username_format = %Ln
first_valid_uid = 8
mail_location = maildir:~/Maildir
passdb {
  driver = passwd-file
  args = $D/dovecot/passwd
}
userdb {
  driver = static
  args = uid=mail gid=mail home=$D/mail/%n
}
service imap-login {
  inet_listener imap {
    address = 127.0.0.1
    port = $IMAP_PORT
  }
  inet_listener imaps {
    port = 0
  }
}
service auth {
  unix_listener auth-postfix {
    mode = 0660
    user = postfix
    group = postfix
  }
}
# Dovecot listens on 127.0.0.1 only: every login comes from the web client on this machine, so
# another user's failed logins put no penalty on the next (a closed socket turns the penalty off)
service anvil {
  unix_listener anvil-auth-penalty {
    mode = 0
  }
}
service lmtp {
  unix_listener lmtp-postfix {
    mode = 0660
    user = postfix
    group = postfix
  }
}
EOF
}

# ---- Postfix: smtpd on 2525, SASL via Dovecot, the domain's mail to Dovecot over LMTP ----
postfix_conf() {
	local P="$D/postfix"
	mkdir -p "$P/etc" "$P/spool" "$P/lib"
	chown postfix "$P/lib"
	awk '!/^#/ && NF { print $1 " OK" }' "$ROOT/scripts/users.txt" > "$P/etc/vmailbox"
	cat > "$P/etc/main.cf" <<EOF
compatibility_level = 3.6
queue_directory = $P/spool
data_directory = $P/lib
maillog_file = $P/maillog
maillog_file_prefixes = $P
myhostname = mail.$DOMAIN
mydomain = $DOMAIN
myorigin = $DOMAIN
mydestination =
inet_interfaces = 127.0.0.1
inet_protocols = ipv4
mynetworks = 127.0.0.0/8
relayhost =
alias_maps =
alias_database =
smtpd_tls_security_level = none
smtp_tls_security_level = none
smtpd_sasl_auth_enable = yes
smtpd_sasl_type = dovecot
smtpd_sasl_path = $D/dovecot/run/auth-postfix
smtpd_sasl_security_options = noanonymous
smtpd_relay_restrictions = permit_sasl_authenticated, reject_unauth_destination
virtual_mailbox_domains = $DOMAIN
virtual_mailbox_maps = texthash:$P/etc/vmailbox
virtual_transport = lmtp:unix:$D/dovecot/run/lmtp-postfix
EOF
	cat > "$P/etc/master.cf" <<EOF
127.0.0.1:$SMTP_PORT inet n - n - - smtpd
pickup    unix  n       -       n       60      1       pickup
cleanup   unix  n       -       n       -       0       cleanup
qmgr      unix  n       -       n       300     1       qmgr
rewrite   unix  -       -       n       -       -       trivial-rewrite
bounce    unix  -       -       n       -       0       bounce
defer     unix  -       -       n       -       0       bounce
trace     unix  -       -       n       -       0       bounce
verify    unix  -       -       n       -       1       verify
flush     unix  n       -       n       1000?   0       flush
proxymap  unix  -       -       n       -       -       proxymap
proxywrite unix -       -       n       -       1       proxymap
smtp      unix  -       -       n       -       -       smtp
relay     unix  -       -       n       -       -       smtp
showq     unix  n       -       n       -       -       showq
error     unix  -       -       n       -       -       error
retry     unix  -       -       n       -       -       error
discard   unix  -       -       n       -       -       discard
lmtp      unix  -       -       n       -       -       lmtp
anvil     unix  -       -       n       -       1       anvil
scache    unix  -       -       n       -       1       scache
postlog   unix-dgram n  -       n       -       1       postlogd
EOF
	postfix -c "$P/etc" check
}

# ---- MariaDB: own datadir, WorkgroupShare from the schema, a user for ODBC; the DSN ----
mariadb_start() {
	local M="$D/mysql"
	if [ ! -d "$M/db/mysql" ]; then
		mkdir -p "$M/db"; chown -R mysql:mysql "$M"
		mariadb-install-db --user=mysql --datadir="$M/db" --skip-test-db --auth-root-authentication-method=socket >"$M/install.log" 2>&1
	fi
	chown mysql:mysql "$M"
	alive "$M/mariadb.pid" || {
		mariadbd --no-defaults --user=mysql --datadir="$M/db" --socket="$M/mariadb.sock" --pid-file="$M/mariadb.pid" \
			--bind-address=127.0.0.1 --port=$DB_PORT --skip-name-resolve --log-error="$M/error.log" </dev/null >/dev/null 2>&1 &
	}
	wait_port $DB_PORT MariaDB "$M/error.log"
	for _ in $(seq 1 60); do [ -S "$M/mariadb.sock" ] && break; sleep 0.5; done
	{ echo "SET sql_mode='MSSQL';"; cat "$ROOT/scripts/workgroupshare.sql"
	  for h in 127.0.0.1 localhost; do
		echo "CREATE USER IF NOT EXISTS 'wgs'@'$h' IDENTIFIED BY 'wgs';"
		echo "GRANT ALL ON WorkgroupShare.* TO 'wgs'@'$h';"
	  done; } | mariadb --no-defaults --socket="$M/mariadb.sock" -u root
	local drv; drv="$(ls /usr/lib/*/odbc/libmaodbc.so 2>/dev/null | head -1)"
	[ -n "$drv" ] || drv="$(find /usr/lib* -name libmaodbc.so 2>/dev/null | head -1)"
	cat > "$ODBCINI" <<EOF
[WorkgroupShare]
Description = Priveren WorkgroupShare contacts
Driver      = $drv
Server      = 127.0.0.1
Port        = $DB_PORT
Database    = WorkgroupShare
User        = wgs
Password    = wgs
InitStmt    = SET sql_mode='MSSQL'
CHARSET     = utf8mb4
EOF
}

# ---- Registry: the IMail domain key as the IMail server writes it; user folders ----
registry_write() {
	local top="$D/imail" key="$MONO_REGISTRY_PATH/LocalMachine/software/priveren/imail/domains/$DOMAIN"
	mkdir -p "$key"
	for u in $(awk '!/^#/ && NF { split($1, a, "@"); print a[1] }' "$ROOT/scripts/users.txt"); do
		mkdir -p "$top/users/$u"
	done
	cat > "$key/values.xml" <<EOF
<values>
<value name="Flags"
type="int">0</value>
<value name="TopDir"
type="string">$top</value>
<value name="PasswdFile"
type="string">$D/dovecot/passwd</value>
</values>
EOF
}

# ---- Web: fastcgi-mono-server4 serving web/, nginx in front ----
web_start() {
	local W="$D/nginx"
	mkdir -p "$W/temp" "$W/logs"
	cat > "$W/nginx.conf" <<EOF
worker_processes 1;
pid $W/nginx.pid;
error_log $W/logs/error.log;
events { worker_connections 64; }
http {
  access_log $W/logs/access.log;
  client_body_temp_path $W/temp/body;
  proxy_temp_path $W/temp/proxy;
  fastcgi_temp_path $W/temp/fastcgi;
  uwsgi_temp_path $W/temp/uwsgi;
  scgi_temp_path $W/temp/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$WEB_PORT;
    root $ROOT/web;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
EOF
	alive "$D/fastcgi.pid" || {
		nohup fastcgi-mono-server4 /applications=/:"$ROOT/web/" /socket=tcp:127.0.0.1:$FCGI_PORT \
			</dev/null >"$D/fastcgi.log" 2>&1 &
		echo $! > "$D/fastcgi.pid"
	}
	wait_port $FCGI_PORT fastcgi-mono-server4 "$D/fastcgi.log"
	alive "$W/nginx.pid" || nginx -c "$W/nginx.conf" -e "$W/logs/error.log" </dev/null >>"$W/logs/error.log" 2>&1
	wait_port $WEB_PORT nginx "$W/logs/error.log"
}

start() {
	mkdir -p "$D"
	dovecot_conf
	alive "$D/dovecot/run/master.pid" || dovecot -c "$D/dovecot/dovecot.conf" </dev/null >>"$D/dovecot/dovecot.log" 2>&1
	wait_port $IMAP_PORT Dovecot "$D/dovecot/dovecot.log"
	for _ in $(seq 1 60); do [ -S "$D/dovecot/run/auth-postfix" ] && break; sleep 0.5; done
	postfix_conf
	postfix -c "$D/postfix/etc" status >/dev/null 2>&1 || postfix -c "$D/postfix/etc" start </dev/null >>"$D/postfix/maillog" 2>&1
	wait_port $SMTP_PORT Postfix "$D/postfix/maillog"
	mariadb_start
	registry_write
	web_start
	echo "hosts started: IMAP 127.0.0.1:$IMAP_PORT, SMTP 127.0.0.1:$SMTP_PORT, MariaDB 127.0.0.1:$DB_PORT, web http://127.0.0.1:$WEB_PORT/"
	echo "export ODBCINI=$ODBCINI MONO_REGISTRY_PATH=$MONO_REGISTRY_PATH"
}

# Ends the process in a pid file and waits for it to go.
stop_pid() {
	alive "$1" || return 0
	local pid; pid="$(cat "$1")"
	kill "$pid" 2>/dev/null || true
	for _ in $(seq 1 60); do kill -0 "$pid" 2>/dev/null || return 0; sleep 0.5; done
	kill -9 "$pid" 2>/dev/null || true
}

stop() {
	[ -d "$D" ] || return 0
	stop_pid "$D/nginx/nginx.pid"
	stop_pid "$D/fastcgi.pid"
	stop_pid "$D/mysql/mariadb.pid"
	[ -f "$D/postfix/etc/main.cf" ] && { postfix -c "$D/postfix/etc" stop >/dev/null 2>&1 || true; }
	stop_pid "$D/postfix/spool/pid/master.pid"
	stop_pid "$D/dovecot/run/master.pid"
	echo "hosts stopped"
}

case "${1:-}" in
	start) start ;;
	stop) stop ;;
	*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
