#!/usr/bin/env bash
# Builds the site and the tests, runs the tests under Mono (each test class starts the copy of
# the site it needs), and prints "N passed, N failed".
set -uo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$ROOT/run-test"
dotnet build "$ROOT/src/Obvavo.csproj" -nologo -v q || exit 1
dotnet build "$ROOT/tests/Tests.csproj" -nologo -v q || exit 1
RUNNER=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
MONO_IOMAP=all mono "$RUNNER" "$ROOT/tests/bin/Tests.dll" -xml "$ROOT/run-test/results.xml"
python3 - "$ROOT/run-test/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
passed, failed = int(a.get('passed')), int(a.get('failed')) + int(a.get('errors', 0))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or passed == 0 else 0)
PY
