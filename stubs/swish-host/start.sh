#!/usr/bin/env bash
# Builds and starts the Swish host stand-in on 127.0.0.1:PORT (default 8085), after pointing this
# user's brileRix client at it: OrgNr 5560001234, RegId 01 and a client certificate (PKCS#12,
# password OrgNr + RegId) made in ~/.brilerix when missing.
set -eu
port=${1:-8085}
here=$(cd "$(dirname "$0")" && pwd)
certs="$HOME/.brilerix"
if [ ! -f "$certs/till.p12" ]; then
  mkdir -p "$certs"
  openssl req -x509 -newkey rsa:2048 -nodes -keyout "$certs/till.key" -out "$certs/till.pem" -subj /CN=till -days 3650 2>/dev/null
  openssl pkcs12 -export -in "$certs/till.pem" -inkey "$certs/till.key" -out "$certs/till.p12" -passout pass:556000123401 \
    -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
fi
dotnet build "$here" -nologo -v q -clp:ErrorsOnly
exec mono "$here/bin/Debug/net48/swish-host.exe" "$port" 5560001234 01 "$certs" till.p12
