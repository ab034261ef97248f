#!/usr/bin/env bash
# Builds FullRead, starts the stand-in server on 127.0.0.1 and runs the program through it.
# Without a display, run it as: xvfb-run -a ./run.sh
set -e
cd "$(dirname "$0")"
port=${PORT:-8118}
dotnet build src/FullRead.csproj -nologo -v q
python3 stubs/server.py --port "$port" &
server=$!
trap 'kill $server' EXIT
cd src/bin/Debug/net48
MONO_IOMAP=all MONO_BROWSER_ENGINE=webkit http_proxy=http://127.0.0.1:$port mono FullRead.exe
