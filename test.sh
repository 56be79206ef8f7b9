#!/bin/bash
# Builds the library, the program and the tests, then runs the tests under mono with a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/Tests.csproj -c Release -nologo -v q
xvfb-run -a mono tests/bin/Release/net48/xunit.console.exe tests/bin/Release/net48/Tests.dll -noshadow -parallel none "$@"
