#!/usr/bin/env bash
# Starts the patch/content server (python3 http.server on 127.0.0.1:80 over webroot/) and the
# program (Example/), which reads its commands from standard input. Stops the server on exit.
cd "$(dirname "$0")"
python3 -m http.server 80 --bind 127.0.0.1 --directory webroot >/dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
dotnet build Example -v q -nologo >&2 || exit 1
dotnet run --no-build --project Example -- "$@"
