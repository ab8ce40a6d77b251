# Start steps shared by run.sh and test.sh (sourced): installs the Debian packages it lacks, builds, and starts
# PostgreSQL with a fresh database, the SQL Server stand-in, mono-fastcgi-server4 and nginx on 127.0.0.1:8080.
# All that it starts is stopped when the calling script exits.
set -e
cd "$(dirname "${BASH_SOURCE[0]}")"
packages="mono-fastcgi-server4 mono-devel nginx-light postgresql"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -yq $packages
fi
PATH=$(echo /usr/lib/postgresql/*/bin | tr ' ' ':'):$PATH
dotnet build -v q src/ElraTor.csproj
dotnet build -v q stubs/SqlServer -o stubs/SqlServer/bin/out

run=$(mktemp -d)
chmod 755 "$run"
pids=()
stop() {
  kill "${pids[@]}" 2>/dev/null || true
  runuser -u postgres -- pg_ctl -D "$run/pg" -m fast stop >/dev/null 2>&1 || true
  rm -rf "$run"
}
trap stop EXIT
trap 'exit 130' INT TERM

mkdir "$run/pg" "$run/nginx" && chown postgres "$run" "$run/pg"
runuser -u postgres -- initdb -D "$run/pg" -A trust -U postgres >/dev/null
runuser -u postgres -- pg_ctl -D "$run/pg" -o "-k $run -c listen_addresses=''" -l "$run/pg/server.log" -w start >/dev/null
psql -h "$run" -U postgres -qc 'CREATE DATABASE elrator'
psql -h "$run" -U postgres -d elrator -q -v ON_ERROR_STOP=1 -f Database/ElraTor.sql

dotnet stubs/SqlServer/bin/out/SqlServer.dll "Host=$run;Username=postgres;Database=elrator" & pids+=($!)
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 & pids+=($!)
ln -s "$PWD/src" "$run/nginx/src"
nginx -c "$PWD/nginx.conf" -p "$run/nginx" -g "pid $run/nginx.pid;" & pids+=($!)
for port in 1433 9000 8080; do
  for try in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.5; done
done
