#!/usr/bin/env bash
# Builds the stand-ins, starts the SQL Server stand-in (database file $DB, default db/StudentManager.db, created from
# db/schema.sql when absent), fastcgi-mono-server4 and nginx, waits for the login page and prints its URL.
# Each one's PID goes to run/*.pid; stop them with: kill $(cat run/*.pid)
set -e
cd "$(dirname "$0")"
root=$(pwd)
mkdir -p run
for stub in AspNetPager OleDb; do dotnet build -nologo -v q stubs/$stub -o src/bin; done
dotnet build -nologo -v q stubs/SqlServer -o run/SqlServer
dotnet run/SqlServer/SqlServer.dll 14330 "${DB:-db/StudentManager.db}" db/schema.sql > run/sqlserver.log 2>&1 &
echo $! > run/sqlserver.pid
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 > run/mono.log 2>&1 &
echo $! > run/mono.pid
nginx -c "$root/nginx.conf" -p "$root/run/" > run/nginx.log 2>&1 &
echo $! > run/nginx.pid
url=http://127.0.0.1:8080/Manager/AdminLogin.aspx
# the first request of a page compiles it: allow a few minutes
curl -fs -o /dev/null --retry 30 --retry-delay 2 --retry-all-errors --max-time 240 $url
echo "Login: $url"
