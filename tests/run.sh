#!/usr/bin/env bash
# Builds the program and its tests, runs the tests under mono in a virtual display and prints
# the closing line "N passed, N failed". Exits non-zero when the build or any test fails.
set -u
cd "$(dirname "$0")"
dotnet build NordaNix.Tests.csproj -nologo -v q || exit 1
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
xvfb-run -a mono "$runner" bin/Debug/net48/NordaNix.Tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
line=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+" "$out" | tail -n 1)
rm -f "$out"
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<< "$line")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<< "$line")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<< "$line")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<< "$line")
if [ -z "$line" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
