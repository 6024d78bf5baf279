#!/usr/bin/env bash
# Builds the program, starts the driver and instrument stand-ins on their ports, starts the program under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -v q -nologo
bash stubs/ports.sh "$@"
LD_PRELOAD="$PWD/stubs/bin/ptyioctl.so" MONO_IOMAP=all exec mono src/bin/Debug/net48/WindowsApplication2.exe
