#!/usr/bin/env bash
# Starts a plug-in class in the host over recorded market data:
#   bash run.sh <DemoIndicator|DemoStrategy> <Namespace.Class> [--symbol CODE] [--cycle tick1] [--data DIR] ...
# Windows need a display: without one the run goes under xvfb-run.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
plugin="$1"; shift
root="${BUILD_ROOT:-$here}"
args=("$root/bin/Host/Host.exe" "$root/bin/$plugin/$plugin.dll" "$@")
case " $* " in *" --data "*) ;; *) args+=(--data "$here/stubs/data") ;; esac
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then
  exec xvfb-run -a mono "${args[@]}"
fi
exec mono "${args[@]}"
