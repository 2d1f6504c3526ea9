#!/usr/bin/env bash
# 전체 빌드 후 Mono 에서 xunit 테스트를 실행한다.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build ALLALOR.sln -c Release

packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="${packages%/}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"

log=tests/bin/Release/net48/test-output.log

set +e
mono "$runner" tests/bin/Release/net48/ALLALOR.Tests.dll -noshadow | tee "$log"
rc=${PIPESTATUS[0]}
set -e

# 요약: "N passed, N failed"
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$log" | tail -1 |
    awk -F'[:,] *' '{ printf "tests: %d passed, %d failed, %d skipped\n", $2 - $6 - $8, $6, $8 }'
exit $rc
