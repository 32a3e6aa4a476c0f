#!/usr/bin/env bash
# Builds every project of the solution (Priveren.Web.Client into web/bin).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build PriverenWebClient.sln -nologo -v quiet "$@"
