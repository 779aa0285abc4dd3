#!/usr/bin/env bash
# Builds and starts the Point P-KI stand-in on 127.0.0.1:PORT (default 5500), working on a copy of
# stubs/pki/data.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here" -nologo -v q -clp:ErrorsOnly
exec mono "$here/bin/Debug/net48/pki.exe" "${1:-5500}" "$here/data"
