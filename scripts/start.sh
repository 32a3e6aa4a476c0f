#!/usr/bin/env bash
# Builds, starts the hosts and the web server (scripts/hosts.sh), then prints the address to open.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/build.sh
bash scripts/hosts.sh start
echo "Open http://127.0.0.1:8080/Login.aspx (users in scripts/users.txt; stop with: bash scripts/hosts.sh stop)"
