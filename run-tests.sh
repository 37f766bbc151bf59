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
