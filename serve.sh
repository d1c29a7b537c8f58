#!/usr/bin/env bash
# Builds the site and serves it on http://127.0.0.1:8080/: nginx in front of fastcgi-mono-server4.
# "bash serve.sh" also starts the stand-ins (stubs/) on the SQLite file $YX_DB (default App_Data/YX.db);
# "bash serve.sh host" starts only the host (the tests start the stand-ins themselves).
set -e
cd "$(dirname "$0")"
site=$PWD/src/TM-telderia5-280
dotnet build -v q -nologo "$site/TM-telderia5-280.csproj"
tmp=$(mktemp -d)
trap 'kill 0' EXIT
if [ "$1" != host ]; then
  dotnet run --project stubs -- "${YX_DB:-$site/App_Data/YX.db}" "$site/App_Data/YX.sql" &
fi
cat > "$tmp/nginx.conf" <<CONF
daemon off;
user root;
pid $tmp/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  client_body_temp_path $tmp;
  fastcgi_temp_path $tmp;
  server {
    listen 127.0.0.1:8080;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
nginx -p "$tmp" -c "$tmp/nginx.conf" &
wait
