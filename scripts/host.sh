#!/usr/bin/env bash
# Installs what is missing, builds the host program and starts it under the 32-bit Mono.
set -eu
cd "$(dirname "$0")/.."
bash scripts/install-runtime.sh
dotnet build host/Host.csproj -nologo -v q
scripts/run32 host/bin/Debug/net48/Host.exe
