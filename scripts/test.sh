#!/usr/bin/env bash
# Installs what is missing, builds the tests and runs them under the 32-bit Mono, in the default
# domain and one at a time: the module keeps process-wide state, as under the host.
set -eu -o pipefail
cd "$(dirname "$0")/.."
bash scripts/install-runtime.sh
dotnet build tests/Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner=${packages%/}/xunit.runner.console/2.9.3/tools/net48/xunit.console.x86.exe
log=$(mktemp)
rc=0
scripts/run32 "$runner" tests/bin/Debug/net48/Tests.dll -appdomains denied -parallel none "$@" | tee "$log" || rc=$?
# The plain closing line: N passed, N failed.
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$log" | tail -n 1 |
	while read -r total errors failed skipped; do echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; done
rm -f "$log"
exit "$rc"
