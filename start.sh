#!/usr/bin/env bash
# Serves the Stores site: nginx on 127.0.0.1:${PORT:-8080} passing every request to
# fastcgi-mono-server4 on 127.0.0.1:${FCGI_PORT:-9000}. SITE (default: src beside this file)
# is the web root; its database is created from App_Data/Schema.sql when missing.
# Ctrl-C or SIGTERM stops both.
set -eu
SITE=$(cd "${SITE:-$(dirname "$0")/src}" && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
RUN=$(mktemp -d)
export HOME=${HOME:-$RUN} MONO_IOMAP=all
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/body;
    fastcgi_temp_path $RUN/fastcgi;
    proxy_temp_path $RUN/proxy;
    uwsgi_temp_path $RUN/uwsgi;
    scgi_temp_path $RUN/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:"$FCGI_PORT" >"$RUN/mono.log" 2>&1 &
MONO_PID=$!
nginx -c "$RUN/nginx.conf" &
NGINX_PID=$!
stop() { kill "$NGINX_PID" "$MONO_PID" 2>/dev/null; wait 2>/dev/null; rm -rf "$RUN"; }
trap 'stop; exit 0' INT TERM
echo "Stores at http://127.0.0.1:$PORT/SignIn.ashx"
wait -n "$MONO_PID" "$NGINX_PID" || true
stop
