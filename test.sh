#!/bin/bash
# Builds BackEnd.sln, starts the servers the tests use, runs every test project.
# Prints "N passed, N failed"; exits non-zero on a failure or when no test ran.
set -o pipefail
cd "$(dirname "$0")"
dotnet build BackEnd.sln -v q -nologo || exit 1
bash tests/services.sh || exit 1
passed=0; failed=0; status=0
for project in tests/*/*.csproj; do
  xvfb-run -a -s "-screen 0 1024x768x24" dotnet test "$project" --no-build -nologo 2>&1 | tee /tmp/backend-test.log || status=1
  line=$(grep -E "(Passed|Failed)! +- Failed: +[0-9]+, Passed: +[0-9]+" /tmp/backend-test.log | tail -1)
  failed=$((failed + $(echo "$line" | sed -E 's/.*Failed: +([0-9]+),.*/\1/;t;s/.*/0/')))
  passed=$((passed + $(echo "$line" | sed -E 's/.*Passed: +([0-9]+),.*/\1/;t;s/.*/0/')))
done
echo "$passed passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
