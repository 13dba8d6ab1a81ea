#!/usr/bin/env bash
# Stand-in for the shop's web server (own code): runs it in the foreground.
# Usage: start.sh <port> <shop.xml>   (build first: dotnet build stubs/shopweb)
set -euo pipefail
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
exec mono "$here/bin/ShopWebStandIn.exe" "$@"
