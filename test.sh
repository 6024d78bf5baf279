#!/usr/bin/env bash
# Builds the program, starts the driver and instrument stand-ins on their ports, runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/ports.sh
LD_PRELOAD="$PWD/stubs/bin/ptyioctl.so" MONO_IOMAP=all dotnet test tests/WindowsApplication2.Tests "$@"
