#!/usr/bin/env bash
# Builds and runs the tests under Xvfb, with the stand-in server on a loopback port and the start
# command's environment.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/FullRead.Tests.csproj -nologo -v q
port=${TEST_PORT:-18118}
python3 stubs/server.py --port "$port" 2> tests/bin/server.log &
server=$!
trap 'kill $server' EXIT
MONO_IOMAP=all MONO_BROWSER_ENGINE=webkit http_proxy=http://127.0.0.1:$port \
  xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test tests/FullRead.Tests.csproj --no-build "$@"
