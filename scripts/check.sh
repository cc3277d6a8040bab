#!/bin/bash
# Installs what is needed, builds the module and its tests, and runs the tests under Mono and Xvfb
# on a clean database of their own (wsc_test).
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/scripts/install.sh" wsc_test
cd "$root"
dotnet build tests/WorkspaceCustomer.Tests/WorkspaceCustomer.Tests.csproj -c Release -nologo -v q
out=tests/WorkspaceCustomer.Tests/bin/Release/net48
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net452 | head -1)
export MONO_IOMAP=all
set +e
xvfb-run -a mono "$runner/xunit.console.exe" "$out/WorkspaceCustomer.Tests.dll" -noshadow -parallel none -xml /tmp/wsc-tests.xml
rc=$?
set -e
total=$(grep -o 'total="[0-9]*"' /tmp/wsc-tests.xml | head -1 | grep -o '[0-9]*' || echo 0)
failed=$(grep -o 'failed="[0-9]*"' /tmp/wsc-tests.xml | head -1 | grep -o '[0-9]*' || echo 0)
errors=$(grep -o 'errors="[0-9]*"' /tmp/wsc-tests.xml | head -1 | grep -o '[0-9]*' || echo 0)
skipped=$(grep -o 'skipped="[0-9]*"' /tmp/wsc-tests.xml | head -1 | grep -o '[0-9]*' || echo 0)
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $rc
