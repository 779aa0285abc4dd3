#!/usr/bin/env bash
# Builds the suite, runs every test under Mono (in Xvfb, for the forms) and ends with "N passed, N failed".
set -eu
cd "$(dirname "$0")/.."
dotnet build Suite.slnx -nologo -clp:ErrorsOnly
export MONO_IOMAP=all
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
# Mono's drawing library now and then crashes the whole runner, which then leaves no results: the
# run is then made again, at most three times. no-gdb-backtrace lets a crashed runner end at once.
for attempt in 1 2 3; do
  rm -f tests/results.xml
  MONO_DEBUG=no-gdb-backtrace timeout 1200 xvfb-run -a -s "-screen 0 1280x1024x24" mono --debug "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -xml tests/results.xml "$@" || true
  [ -f tests/results.xml ] && break
done
python3 - <<'PY'
import os, sys, xml.etree.ElementTree as ET
if not os.path.exists("tests/results.xml"):
    print("0 passed, 1 failed")
    sys.exit(1)
a = ET.parse("tests/results.xml").getroot().find("assembly")
passed, failed = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors", "0"))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or not passed else 0)
PY
