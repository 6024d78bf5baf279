#!/usr/bin/env bash
# Serial ports for the stand-ins: two pseudo-terminal pairs (socat) linked as /dev/ttyUSB0 (the LED
# driver's port) and /dev/ttyUSB1 (the instrument's), with stubs/Driver answering on their other ends
# (/tmp/ledstubs/end0, end1). Builds the preload library and the stand-in into stubs/bin when stale.
# Arguments go to the stand-in: --model N --jobs N --error P --imax mA. `ports.sh stop` ends it all.
# Prints the LD_PRELOAD setting under which the program (Mono) can open the ports.
set -euo pipefail
stubs="$(cd "$(dirname "$0")" && pwd)"; bin="$stubs/bin"; run=/tmp/ledstubs
ours() { kill -0 "$1" 2>/dev/null && grep -qa "$run" "/proc/$1/cmdline"; }
stop() {
  for f in "$run"/*.pid; do
    [ -e "$f" ] || continue
    p="$(cat "$f")"; rm -f "$f"; ours "$p" || continue
    kill "$p"; for _ in $(seq 50); do ours "$p" || break; sleep 0.05; done
  done
}
alive() { for n in socat0 socat1 driver; do ours "$(cat "$run/$n.pid" 2>/dev/null)" || return 1; done; }
if [ "${1:-}" = stop ]; then stop; exit 0; fi
mkdir -p "$bin" "$run"; new=
[ "$bin/ptyioctl.so" -nt "$stubs/ptyioctl.c" ] || { gcc -shared -fPIC -o "$bin/ptyioctl.so" "$stubs/ptyioctl.c" -ldl; new=1; }
if ! [ "$bin/Driver.exe" -nt "$stubs/Driver/Driver.cs" ] || ! [ "$bin/Driver.exe" -nt "$stubs/Driver/Driver.csproj" ]; then
  new=1; dotnet build "$stubs/Driver" -o "$bin" -nologo -v q >"$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
fi
if [ -n "$new" ] || ! alive || [ "$*" != "$(cat "$run/args" 2>/dev/null)" ]; then
  stop
  for i in 0 1; do
    rm -f "$run/end$i"
    socat pty,raw,echo=0,link=/dev/ttyUSB$i pty,raw,echo=0,link="$run/end$i" </dev/null >"$run/socat$i.log" 2>&1 &
    echo $! >"$run/socat$i.pid"
  done
  for _ in $(seq 50); do [ -e "$run/end0" ] && [ -e "$run/end1" ] && break; sleep 0.1; done
  LD_PRELOAD="$bin/ptyioctl.so" mono "$bin/Driver.exe" "$run/end0" "$run/end1" "$@" </dev/null >"$run/driver.log" 2>&1 &
  echo $! >"$run/driver.pid"
  until grep -q ready "$run/driver.log"; do
    ours "$(cat "$run/driver.pid")" || { cat "$run/driver.log"; stop; exit 1; }
    sleep 0.1
  done
  echo "$*" >"$run/args"
fi
echo "LD_PRELOAD=$bin/ptyioctl.so"
