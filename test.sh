#!/bin/bash
# Builds the library, the program and the tests, then runs the tests under mono with a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/Tests.csproj -c Release -nologo -v q
out=tests/bin/Release/net48
status=0
xvfb-run -a mono $out/xunit.console.exe $out/Tests.dll -noshadow -parallel none -xml $out/results.xml "$@" || status=$?
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().findall('assembly')
n = lambda k: sum(int(x.get(k, 0)) for x in a)
print("xunit: %d passed, %d failed, %d skipped" % (n('passed'), n('failed') + n('errors'), n('skipped')))
PY
exit $status
