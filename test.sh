#!/bin/sh
# Builds everything and runs the tests under Mono with a virtual display.
set -e
cd "$(dirname "$0")"
dotnet build ColorMessageTools.slnx -nologo -v q
export MONO_IOMAP=all
xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/ColorMessageTools.Tests/bin/Debug/net48/ColorMessageTools.Tests.dll -parallel none "$@"
