#!/usr/bin/env bash
# Собирает все части и запускает все тесты: .NET 10 (dotnet test) и net48 под Mono (xunit.runner.console).
# Поднимает собственный MariaDB во временном каталоге. Последняя строка: "N passed, N failed".
set -uo pipefail
root=$(cd "$(dirname "$0")" && pwd)
cd "$root"
work=$(mktemp -d /tmp/asm-tests.XXXXXX)
cleanup() {
  [ -f "$work/db/mysqld.pid" ] && kill "$(cat "$work/db/mysqld.pid")" 2>/dev/null
  rm -rf "$work"
}
trap cleanup EXIT

scripts/start-mariadb.sh "$work/db" asm >/dev/null || { echo "MariaDB не запустился"; echo "0 passed, 1 failed"; exit 1; }
export ASM_TEST_MYSQL_SOCKET="$work/db/mysqld.sock"

# Заменители внешних служб (stubs/): собираются здесь, тесты запускают их сами на 127.0.0.1
if [ -f stubs/DssServer/DssServer.csproj ]; then
  dotnet build stubs/DssServer/DssServer.csproj -c Release -nologo -v q >"$work/build-dss.log" 2>&1 || cat "$work/build-dss.log"
  export ASM_DSS_STANDIN="$root/stubs/DssServer/bin/Release/net10.0/DssServer.dll"
fi
if [ -f stubs/SvsServer/SvsServer.csproj ]; then
  dotnet build stubs/SvsServer/SvsServer.csproj -c Release -nologo -v q >"$work/build-svs.log" 2>&1 || cat "$work/build-svs.log"
  export ASM_SVS_STANDIN="$root/stubs/SvsServer/bin/Release/net48/SvsServer.exe"
fi

passed=0; failed=0
count() { # $1 passed, $2 failed
  passed=$((passed + $1)); failed=$((failed + $2))
}

for project in tests/*/*.csproj; do
  if grep -q '<TargetFramework>net48<' "$project"; then
    dir=$(dirname "$project"); name=$(basename "$project" .csproj)
    if ! dotnet build "$project" -c Release -nologo -v q > "$work/build-$name.log" 2>&1; then
      cat "$work/build-$name.log"; count 0 1; continue
    fi
    runner=$(ls ~/.nuget/packages/xunit.runner.console/*/tools/net48/xunit.console.exe | tail -n 1)
    (cd "$dir/bin/Release/net48" && mono "$runner" "$name.dll" -parallel none) 2>&1 | tee "$work/test-$name.log"
    line=$(grep -oP 'Total: \d+, Errors: \d+, Failed: \d+, Skipped: \d+' "$work/test-$name.log" | tail -n 1)
    if [ -z "$line" ]; then count 0 1; continue; fi
    total=$(echo "$line" | grep -oP 'Total: \K\d+'); errors=$(echo "$line" | grep -oP 'Errors: \K\d+')
    fails=$(echo "$line" | grep -oP 'Failed: \K\d+'); skipped=$(echo "$line" | grep -oP 'Skipped: \K\d+')
    count $((total - fails - skipped)) $((fails + errors))
  else
    name=$(basename "$project" .csproj)
    dotnet test "$project" -nologo 2>&1 | tee "$work/test-$name.log"
    line=$(grep -oP '(Passed|Failed)!\s+- Failed:\s+\d+, Passed:\s+\d+' "$work/test-$name.log" | tail -n 1)
    if [ -z "$line" ]; then count 0 1; continue; fi
    count "$(echo "$line" | grep -oP 'Passed:\s+\K\d+')" "$(echo "$line" | grep -oP 'Failed:\s+\K\d+')"
  fi
done

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
