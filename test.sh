#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds the program with the converter stand-ins from stubs/
# laid into ConvertUtils/ beside it, and runs all the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  sudo=$([ "$(id -u)" = 0 ] || echo sudo)
  $sudo apt-get update && $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb
fi
dotnet build tests
mkdir -p src/bin/Debug/net48/ConvertUtils
for tool in comp decomp; do mcs -out:src/bin/Debug/net48/ConvertUtils/$tool.exe stubs/ConvertUtils/$tool.cs; done
cp -r src/bin/Debug/net48/ConvertUtils tests/bin/Debug/net48/
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
scratch=$(mktemp -d)
cd tests/bin/Debug/net48
MONO_REGISTRY_PATH=$scratch/registry HOME=$scratch timeout 600 xvfb-run -a mono "$runner" FFEDIT_Sub.Tests.dll
