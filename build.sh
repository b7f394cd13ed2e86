#!/usr/bin/env bash
# Builds the solution (Debug, into bin/<Project>/) and the native PlusLib stand-in next to the
# assemblies that import it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DemoPlugins.slnx -nologo -v q -clp:ErrorsOnly
root="${BUILD_ROOT:-$PWD}"
for d in "$root/bin/DemoStrategy" "$root/bin/Host" "$root/bin/Tests"; do
  gcc -shared -fPIC -O2 -o "$d/libPlusLib.so" stubs/PlusLib/PlusLib.c
done
