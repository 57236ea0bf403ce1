#!/usr/bin/env bash
# Installs what is missing, builds, starts the stand-ins from stubs/, runs the tests and stops
# what it started.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
need=()
for pkg in mono-complete ca-certificates-mono openssl gcc libzint-dev; do
  dpkg -s "$pkg" >/dev/null 2>&1 || need+=("$pkg")
done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi

# Mono maps the backslashes in the INI paths, and finds libusps4cb.so for "usps4cb.dll".
export MONO_IOMAP=all LD_LIBRARY_PATH="$here/stubs/usps4cb${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
started=
[ -s "$here/stubs/run/standin.pid" ] && kill -0 "$(cat "$here/stubs/run/standin.pid")" 2>/dev/null || started=yes
"$here/stubs/start"
[ -z "$started" ] || trap '"$here/stubs/stop"' EXIT
dotnet test "$here/tests"
