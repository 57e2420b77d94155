#!/usr/bin/env bash
# ./site.sh install | start | stop | test
# install: the Debian packages (the .NET SDK 10 is taken as there, for the stand-in and the tests).
# start: a Kerberos realm for the integrated login, MariaDB, the SQL Server stand-in
# (stubs/SqlServer), then the site on fastcgi-mono-server4 behind nginx, all on loopback, from the
# folder run/. test: start, the tests in tests/SiteTests, stop.
set -euo pipefail
cd "$(dirname "$0")"
top=$PWD
run=$top/run
export KRB5_CONFIG=$run/krb5.conf KRB5_KDC_PROFILE=$run/kdc.conf KRB5CCNAME=FILE:$run/krb5cc

stop() {
    local pids
    pids=$(cat "$run"/*.pid 2>/dev/null || true)
    kill $pids 2>/dev/null || true
    for pid in $pids; do
        for _ in $(seq 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    done
}

wait_for() {
    for _ in $(seq 120); do "$@" >/dev/null 2>&1 && return; sleep 1; done
    echo "gave up waiting for: $*" >&2
    return 1
}

start() {
    stop
    rm -rf "$run"
    mkdir -p "$run/site" "$run/db"

    cat >"$KRB5_CONFIG" <<EOF
[libdefaults]
 default_realm = BACKEND.TEST
 dns_lookup_kdc = false
 rdns = false
 dns_canonicalize_hostname = false
[realms]
 BACKEND.TEST = {
  kdc = 127.0.0.1:8888
 }
[domain_realm]
 localhost = BACKEND.TEST
EOF
    cat >"$KRB5_KDC_PROFILE" <<EOF
[kdcdefaults]
 kdc_ports = 8888
 kdc_tcp_ports = 8888
[realms]
 BACKEND.TEST = {
  database_name = $run/principal
  key_stash_file = $run/stash
  acl_file = $run/kadm5.acl
 }
EOF
    kdb5_util create -s -r BACKEND.TEST -P "$(head -c 12 /dev/urandom | base64)" >/dev/null
    for principal in site MSSQLSvc/localhost; do
        kadmin.local -q "addprinc -randkey $principal" >/dev/null 2>&1
    done
    kadmin.local -q "ktadd -k $run/site.keytab site" >/dev/null
    krb5kdc -P "$run/krb5kdc.pid"
    kinit -k -t "$run/site.keytab" site

    mariadb-install-db --no-defaults --datadir="$run/db" --user=root >/dev/null
    mariadbd --no-defaults --datadir="$run/db" --user=root --bind-address=127.0.0.1 --port=3307 \
        --socket="$run/mariadb.sock" --pid-file="$run/mariadb.pid" --skip-grant-tables >"$run/mariadb.log" 2>&1 &
    wait_for mariadb -S "$run/mariadb.sock" -e "select 1"
    for database in StationService Config; do
        mariadb -S "$run/mariadb.sock" -e "CREATE DATABASE $database"
        mariadb -S "$run/mariadb.sock" "$database" <"db/$database.sql"
    done

    dotnet build stubs/SqlServer -c Release -o "$run/sqlserver" >"$run/sqlserver-build.log"
    dotnet "$run/sqlserver/SqlServer.dll" >"$run/sqlserver.log" 2>&1 &
    echo $! >"$run/sqlserver.pid"

    cp init.xml "$run/site/C:\\init.xml"
    (cd "$run/site" && exec fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:9000 >"$run/fastcgi.log" 2>&1) &
    echo $! >"$run/fastcgi.pid"
    cat >"$run/nginx.conf" <<EOF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $top/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
EOF
    nginx -c "$run/nginx.conf" -p "$run"
    wait_for curl -sf http://127.0.0.1:8080/Default.aspx
    echo "Back end: http://127.0.0.1:8080/Default.aspx"
}

case "${1:-}" in
    install)
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light \
            mariadb-server krb5-kdc krb5-admin-server krb5-user curl
        ;;
    start) start ;;
    stop) stop ;;
    test)
        start
        trap stop EXIT
        dotnet test tests/SiteTests
        ;;
    *) echo "usage: $0 install | start | stop | test" >&2; exit 2 ;;
esac
