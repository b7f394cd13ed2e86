#!/usr/bin/env bash
# Builds everything and runs all tests under Mono (windows need a display: use xvfb-run).
set -euo pipefail
cd "$(dirname "$0")"
bash build.sh
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$runner" "${BUILD_ROOT:-$PWD}/bin/Tests/Tests.dll" -parallel none -noshadow "$@"
