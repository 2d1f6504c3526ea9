#!/usr/bin/env bash
# 전체 빌드 후 Mono 에서 xunit 테스트를 실행한다.
# DB 테스트를 위해 임시 폴더에 MariaDB 를 띄우고(127.0.0.1, 빈 포트) 새 DB 구조를 넣은 뒤, 끝나면 멈춘다.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build ALLALOR.sln -c Release

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="${packages%/}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"

log=tests/bin/Release/net48/test-output.log

# 테스트용 MariaDB
dbdir=$(mktemp -d)
dbpid=
stop_db() {
    if [ -n "$dbpid" ]; then
        kill "$dbpid" 2>/dev/null || true
        wait "$dbpid" 2>/dev/null || true
    fi
    rm -rf "$dbdir"
}
trap stop_db EXIT

mariadb-install-db --user=root --datadir="$dbdir/data" >"$dbdir/install.log" 2>&1
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
mariadbd --user=root --datadir="$dbdir/data" --socket="$dbdir/sock" --port="$port" \
    --bind-address=127.0.0.1 --pid-file="$dbdir/pid" >"$dbdir/server.log" 2>&1 &
dbpid=$!
for i in $(seq 1 60); do
    mariadb-admin --socket="$dbdir/sock" ping >/dev/null 2>&1 && break
    sleep 0.5
done

# 테스트가 읽는 접속 정보
export ALLALOR_TEST_DB_HOST=127.0.0.1 ALLALOR_TEST_DB_PORT="$port" ALLALOR_TEST_DB_NAME=allalor \
    ALLALOR_TEST_DB_USER=allalor ALLALOR_TEST_DB_PASSWORD=allalor-test
mariadb --socket="$dbdir/sock" -u root <<SQL
CREATE DATABASE allalor CHARACTER SET utf8;
CREATE USER 'allalor'@'127.0.0.1' IDENTIFIED BY '$ALLALOR_TEST_DB_PASSWORD';
GRANT ALL ON allalor.* TO 'allalor'@'127.0.0.1';
SQL
mariadb --socket="$dbdir/sock" -u root allalor <ALLALOR/Sql/allalor.sql

set +e
mono "$runner" tests/bin/Release/net48/ALLALOR.Tests.dll -noshadow | tee "$log"
rc=${PIPESTATUS[0]}
set -e

# 요약: "N passed, N failed"
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tail -1 |
    awk -F'[:,] *' '{ printf "tests: %d passed, %d failed, %d skipped\n", $2 - $6 - $8, $6, $8 }'
exit $rc
