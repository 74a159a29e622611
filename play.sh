#!/usr/bin/env bash
# Starts the game: the house-ad server stand-in on 127.0.0.1, then the example with http_proxy pointing at it.
# Type commands on standard input (see README.md). Usage: bash play.sh [PORT]
set -e
root="$(cd "$(dirname "$0")" && pwd)"
port="${1:-8765}"
python3 "$root/stubs/adserver/serve.py" "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 0.5
http_proxy="http://127.0.0.1:$port" dotnet run --project "$root/example"
