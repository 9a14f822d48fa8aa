#!/usr/bin/env bash
# Builds the program, the SQL Server stand-in and the tests, then runs the tests under Mono in an
# Xvfb display of their own. The last line is "N passed, N failed".
set -e
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root/stubs/SqlServer" -c Release -v q -nologo
dotnet build "$root/tests" -c Release -v q -nologo
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
# Xvfb takes the first free display and writes its number to fd 3.
rm -f "$root/tests/bin/display"
Xvfb -displayfd 3 -screen 0 1024x768x24 3>"$root/tests/bin/display" >/dev/null 2>&1 &
xvfb=$!
trap 'kill $xvfb' EXIT
for _ in $(seq 100); do [ -s "$root/tests/bin/display" ] && break; sleep 0.1; done
export DISPLAY=:$(cat "$root/tests/bin/display") MONO_IOMAP=all
set +e
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" "$root/tests/bin/Release/net48/Tests.dll" -noshadow -noappdomain | tee "$root/tests/bin/results.txt"
code=${PIPESTATUS[0]}
read -r total errors failed skipped < <(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$root/tests/bin/results.txt" | tail -1 | tr -dc '0-9 ' | tr -s ' ')
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
exit $code
