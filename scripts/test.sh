#!/usr/bin/env bash
# Builds the solution (restoring packages), then runs every test inside a network namespace that has only lo,
# so that no test traffic (mDNS included) leaves this machine. Prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build AES70.slnx -nologo -v q || exit 1
log=$(mktemp)
scripts/in-netns.sh dotnet test AES70.slnx --no-build -nologo 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | awk '{s += $2} END {print s + 0}')
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | awk '{s += $2} END {print s + 0}')
rm -f "$log"
echo "$passed passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
