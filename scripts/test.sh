#!/usr/bin/env bash
# Installs what is missing (Debian), builds everything and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
need=""
for p in mono-complete mono-fastcgi-server4 nginx xvfb; do dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
dotnet build Syvonix.sln -nologo -v q
export MONO_IOMAP=all
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
results=$(mktemp /tmp/xunit.XXXXXX.xml)
status=0
xvfb-run -a mono "$pkgs/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Tests.dll -noshadow -xml "$results" "$@" || status=$?
python3 - "$results" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print('%s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', 0))))
PY
exit $status
