#!/usr/bin/env bash
# Builds everything and runs the tests under Mono; needs an X display (DISPLAY), e.g. Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all VSTEST_CONNECTION_TIMEOUT=120
dotnet build DeskMonix.slnx -nologo -v q
dotnet test DeskMonix.slnx --no-build -nologo
