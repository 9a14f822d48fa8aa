#!/usr/bin/env bash
# Starts the program the way it runs here: Xvfb, a tray host, the SQL Server stand-in on
# 127.0.0.1:1433 with the schema and the working folder's *.sql, then the program in the working
# folder (settings.ez, devices/). Usage: ./run.sh [working folder, default ./work, made from example/]
set -e
root=$(cd "$(dirname "$0")" && pwd)
work=$(realpath -m "${1:-$root/work}")
[ -d "$work" ] || cp -r "$root/example" "$work"
export DISPLAY=${DISPLAY:-:99} MONO_IOMAP=all
dotnet build "$root/src" -c Release -v q -nologo
dotnet build "$root/stubs/SqlServer" -c Release -v q -nologo
xdpyinfo >/dev/null 2>&1 || { Xvfb "$DISPLAY" -screen 0 1024x768x24 & sleep 1; }
pgrep -x trayer >/dev/null || { trayer --edge bottom --align right --widthtype request --height 24 & }
dotnet "$root/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" "$root/src/db/schema.sql" "$work"/*.sql > "$work/sqlserver.log" &
trap 'kill %dotnet 2>/dev/null || true' EXIT
cd "$work" && mono "$root/src/bin/Release/net48/DataImport.exe"
