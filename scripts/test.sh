#!/usr/bin/env bash
# Builds everything, starts the hosts that the tests need and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/build.sh
bash scripts/hosts.sh start
set +e
dotnet test tests/Tests.csproj -nologo --no-build -v quiet --logger "console;verbosity=normal" 2>&1 | tee data.test.log
rc=${PIPESTATUS[0]}
set -e
passed=$(grep -cE '^\s+Passed ' data.test.log || true)
failed=$(grep -cE '^\s+Failed ' data.test.log || true)
rm -f data.test.log
echo "$passed passed, $failed failed"
exit $rc
