#!/bin/bash
# Starts the example host against a local PostgreSQL loaded with db/schema.sql and db/sample.sql
# at the first start; later starts keep what the earlier ones saved (see the README to start again from the sample rows).
# Usage: bash scripts/start.sh [document ID | task ID | documents ID,ID,... [ORDER_ID] | tasks ID,ID,... [ORDER_ID] | rule]
# With no arguments it opens the rule form. Runs on $DISPLAY when set, else under Xvfb.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/install.sh" wsc --keep "$root/db/sample.sql"
cd "$root"
dotnet build examples/WorkspaceCustomer.Example/WorkspaceCustomer.Example.csproj -c Release -nologo -v q
exe=examples/WorkspaceCustomer.Example/bin/Release/net48/WorkspaceCustomer.Example.exe
export MONO_IOMAP=all
[ $# -eq 0 ] && set -- rule
if [ -n "$DISPLAY" ]; then mono "$exe" "$@"; else xvfb-run -a mono "$exe" "$@"; fi
