#!/usr/bin/env bash
# Starts the game: builds the game-server stand-in and the start program, runs the server on
# loopback and points the game at it through http_proxy. Saved data: $GAME_PREFS.
set -e
cd "$(dirname "$0")"
dotnet build stubs/server/Server.csproj -v q -nologo > /dev/null
dotnet build player/Player.csproj -v q -nologo > /dev/null
PORT="${GAME_SERVER_PORT:-8391}"
dotnet stubs/server/bin/Debug/net10.0/GameServer.dll "$PORT" > /dev/null &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
http_proxy="http://127.0.0.1:$PORT" GAME_PREFS="${GAME_PREFS:-$HOME/.smash-prefs.json}" dotnet player/bin/Debug/net10.0/Player.dll
