#!/usr/bin/env bash
# Builds the application and starts it on 127.0.0.1: the SQL Server stand-in (stubs/SqlServer),
# fastcgi-mono-server4 with the web root site/, and nginx in front of it; prints the URL.
#   ./start.sh        build and start
#   ./start.sh stop   stop what it started
# Settings: HTTP_PORT (8080), FCGI_PORT (9001) and DATA_DIR (data/, the database files) from the environment; the SQL Server port is the one
# the connection strings in site/web.config name.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/run
DATA=${DATA_DIR:-$ROOT/data}
HTTP_PORT=${HTTP_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9001}
SQL_PORT=$(sed -n 's/.*Data Source=127\.0\.0\.1,\([0-9]*\);Initial Catalog=TAWeb.*/\1/p' site/web.config)

stop() {
    for name in nginx fastcgi sqlserver; do
        if [ -f "$RUN/$name.pid" ]; then
            kill "$(cat "$RUN/$name.pid")" 2>/dev/null || true
            rm -f "$RUN/$name.pid"
        fi
    done
}

wait_port() {
    for i in $(seq 1 120); do
        if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then return 0; fi
        sleep 0.5
    done
    echo "nothing answers on port $1 ($2); see $RUN/$2.log" >&2
    exit 1
}

if [ "$1" = "stop" ]; then
    stop
    exit 0
fi

stop
mkdir -p "$RUN/nginx" "$DATA"
dotnet build TAWeb.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -o "$RUN/sqlserver"

dotnet "$RUN/sqlserver/SqlServer.dll" --port "$SQL_PORT" --data "$DATA" \
    --init TAWeb="$ROOT/db/TAWeb.sql" --init wdms_db="$ROOT/stubs/SqlServer/wdms_db.sql" \
    --init TAWebData="$ROOT/stubs/SqlServer/TAWebData.sql" > "$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
wait_port "$SQL_PORT" sqlserver

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/site" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
wait_port "$FCGI_PORT" fastcgi

cat > "$RUN/nginx/nginx.conf" <<CONF
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx.log;
daemon off;
events { }
http {
    access_log off;
    client_body_temp_path $RUN/nginx;
    proxy_temp_path $RUN/nginx;
    fastcgi_temp_path $RUN/nginx;
    uwsgi_temp_path $RUN/nginx;
    scgi_temp_path $RUN/nginx;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$HTTP_PORT;
        root $ROOT/site;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$RUN/nginx/nginx.conf" > "$RUN/nginx.log" 2>&1 &
echo $! > "$RUN/nginx.pid"
wait_port "$HTTP_PORT" nginx
echo "http://127.0.0.1:$HTTP_PORT/Default.aspx"
