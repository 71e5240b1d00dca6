#!/usr/bin/env bash
# Installs what is missing (Mono, Xvfb), builds DrataRo.sln and runs the tests under Mono.
# Prints "N passed, N failed" last and exits non-zero on any failure.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth >/dev/null
fi

dotnet build DrataRo.sln -c Release -nologo -v q

out="tests/DrataRo.Tests/bin/Release"
# The runner is copied beside the tests and runs them in its own AppDomain (-noappdomain), so the
# program's config file (AppSettings) is the runner copy's own.
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* "$out/"
result="$out/TestResults.xml"
rm -f "$result"
set +e
(cd "$out" && MONO_IOMAP=all xvfb-run -a mono xunit.console.exe DrataRo.Tests.dll -noshadow -noappdomain -parallel none -xml TestResults.xml)
code=$?
set -e
if [ ! -f "$result" ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
passed=$(grep -o 'passed="[0-9]*"' "$result" | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' "$result" | head -1 | grep -o '[0-9]*')
echo "$passed passed, $failed failed"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
