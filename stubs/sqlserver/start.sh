#!/usr/bin/env bash
# SQL Server stand-in for this project (own code, not SQL Server): runs it in the foreground.
# Usage: start.sh <port> <database-file> [<schema.sql> ...]   (build first: dotnet build stubs/sqlserver)
set -euo pipefail
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
exec mono "$here/bin/SqlServerStandIn.exe" "$@"
