#!/usr/bin/env bash
# Starts MathDunk: builds it, starts the game server stand-in when none answers on its port (and stops it
# again at the end), then plays the game (example/) pointed at it, from the lines typed on standard input.
set -e
cd "$(dirname "$0")"
export MATHDUNK_PORT=${MATHDUNK_PORT:-8411}
export MATHDUNK_SERVER=${MATHDUNK_SERVER:-http://localhost:$MATHDUNK_PORT/}
for project in example stubs/GameServer; do
  dotnet build $project -nologo -v q > /tmp/mathdunk-build.log || { cat /tmp/mathdunk-build.log; exit 1; }
done
answers() { (exec 3<> "/dev/tcp/127.0.0.1/$MATHDUNK_PORT") 2> /dev/null; }
if ! answers; then
  dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
  server=$!
  trap 'kill $server' EXIT
  for _ in $(seq 100); do answers && break; sleep 0.1; done
fi
dotnet example/bin/Debug/net10.0/Example.dll
