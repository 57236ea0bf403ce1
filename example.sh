#!/usr/bin/env bash
# Plays the host: ./example.sh METHOD [ARG...] creates the component, calls that method by name
# and prints what it returns. Run ./test.sh once first: it installs what is missing.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
export MONO_IOMAP=all LD_LIBRARY_PATH="$here/stubs/usps4cb${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
"$here/stubs/start"
dotnet build "$here/examples/Host/Host.csproj" -nologo -v q >"$here/stubs/run/host-build.log" 2>&1 || { cat "$here/stubs/run/host-build.log"; exit 1; }
exec mono "$here/examples/Host/bin/Debug/net48/Host.exe" "$@"
