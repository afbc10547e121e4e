#!/usr/bin/env bash
# Stand-in for Mojang's version and download server: builds the game stand-in into client.jar,
# then serves this folder on 127.0.0.1 at the port given (default 8089).
set -euo pipefail
cd "$(dirname "$0")"
build=$(mktemp -d)
javac -d "$build" Main.java
jar cf client.jar -C "$build" .
rm -rf "$build"
exec python3 -m http.server "${1:-8089}" --bind 127.0.0.1
