#!/usr/bin/env bash
# Starts the local servers the runs and tests use, on 127.0.0.1 only (each in the background):
#   8765  update feed and installer (python3 -m http.server over stubs/update)
# Usage: bash stubs/servers.sh [run folder]   (default: ./run)
top=$(cd "$(dirname "$0")/.." && pwd)
RUN=$(mkdir -p "${1:-$top/run}" && cd "${1:-$top/run}" && pwd)
mkdir -p "$RUN/logs"

(cd "$top/stubs/update" && exec python3 -m http.server 8765 --bind 127.0.0.1) > "$RUN/logs/update.log" 2>&1 &
echo $! >> "$RUN/servers.pid"

for i in $(seq 50); do
  (echo > /dev/tcp/127.0.0.1/8765) 2>/dev/null && break
  sleep 0.2
done
