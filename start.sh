#!/usr/bin/env bash
# Builds and starts DeskMonix under Mono on the display in DISPLAY (default :5, started with Xvfb
# when nothing answers there). Its option file motcfg.ini lies beside DeskMonix.exe.
set -euo pipefail
cd "$(dirname "$0")"
export DISPLAY="${DISPLAY:-:5}" MONO_IOMAP=all
# Stand-ins for programs that Mono starts by name (stubs/bin) come first on PATH.
export PATH="$PWD/stubs/bin:$PATH"
if ! timeout 3 xdpyinfo >/dev/null 2>&1; then
  Xvfb "$DISPLAY" -screen 0 1280x800x24 -noreset >/dev/null 2>&1 &
  sleep 1
  # A system tray at the top left holds the tray icon and its menu (Debian package trayer).
  if command -v trayer >/dev/null; then
    trayer --edge top --align left --widthtype pixel --width 100 --height 28 --transparent false >/dev/null 2>&1 &
    sleep 1
  fi
fi
[ -f 001_DeskMonix/bin/Debug/net48/DeskMonix.exe ] || dotnet build 001_DeskMonix/DeskMonix.csproj -nologo -v q
# The stand-in of the AI service and the bug report address (motcfg.ini SERVICE), while DeskMonix runs.
python3 stubs/service/service.py &
SERVICE=$!
trap 'kill $SERVICE 2>/dev/null || true' EXIT
cd 001_DeskMonix/bin/Debug/net48
mono DeskMonix.exe "$@"
