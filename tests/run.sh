#!/usr/bin/env bash
# Builds the solution and runs every test assembly under Mono with xunit's console runner.
# Starts a private PostgreSQL cluster on 127.0.0.1 for the database tests unless PGTEST_URL is given,
# and the page printer (stubs/cups-pdf.sh: CUPS with its PDF printer as the default).
# Last line: "N passed, N failed". With arguments (e.g. tests/run.sh Ventes.Tests), only those test assemblies run.
set -uo pipefail
cd "$(dirname "$0")/.."
root=$(pwd)
export MONO_IOMAP=all DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1
dotnet build Polaris.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }

if [ -z "${PGTEST_URL:-}" ]; then
  pgdir=$(mktemp -d /tmp/polaris-pg.XXXXXX); chown postgres "$pgdir" 2>/dev/null
  port=$(python3 -c 'import socket;s=socket.socket();s.bind(("127.0.0.1",0));print(s.getsockname()[1])')
  as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
  bindir=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
  as_pg "$bindir/initdb" -D "$pgdir/data" -U postgres -A trust >/dev/null
  as_pg "$bindir/pg_ctl" -D "$pgdir/data" -o "-p $port -k $pgdir -h 127.0.0.1" -l "$pgdir/log" -w start >/dev/null
  trap 'as_pg "$bindir/pg_ctl" -D "$pgdir/data" -m immediate stop >/dev/null; rm -rf "$pgdir"' EXIT
  export PGTEST_URL="postgresql://postgres:@127.0.0.1:$port/polaris_test"
  psql -h 127.0.0.1 -p "$port" -U postgres -q -c "CREATE DATABASE polaris_test" postgres
  [ -d sql ] && for f in sql/schema.sql $(ls sql/*.sql | grep -v "^sql/schema.sql$"); do psql -h 127.0.0.1 -p "$port" -U postgres -q -v ON_ERROR_STOP=1 -f "$f" polaris_test >/dev/null || exit 1; done
fi

stubs/cups-pdf.sh
# Mono's file dialogs fall back to the desktop folder, which a server has not: made as on a desktop.
mkdir -p "$HOME/Desktop"
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
dlls=$(dotnet sln Polaris.sln list | sed -n 's#^tests/[^/]*/\(.*\)\.csproj$#tests/bin/\1.dll#p')
[ $# -gt 0 ] && dlls=$(for a in "$@"; do echo "tests/bin/$a.dll"; done)
# One process per test assembly: the program's statics (SGBDM, ULog, ...) are not shared between assemblies.
rm -f tests/bin/results-*.xml
# Each database has its own temporary folder (TMPDIR), which holds the service stand-in's zone (ZonePath's default):
# a photo that the service has taken out of one assembly's database is not served to another's.
tmp=/tmp/polaristests$$; rm -rf "$tmp"; mkdir "$tmp"
n=0 dead=
for dll in $dlls; do
  # With the private cluster, each assembly gets its own copy of the loaded database: no test sees another's rows.
  if [ -n "${port:-}" ]; then
    n=$((n+1)); psql -h 127.0.0.1 -p "$port" -U postgres -q -c "CREATE DATABASE polaris_test_$n TEMPLATE polaris_test" postgres
    export PGTEST_URL="postgresql://postgres:@127.0.0.1:$port/polaris_test_$n"
  fi
  b=$(basename "$dll" .dll)
  mkdir -p "$tmp/$n"
  TMPDIR="$tmp/$n" xvfb-run -a -s "-screen 0 1280x1024x24" timeout -k 30 900 mono "$runner" "$dll" -noappdomain -noshadow -xml "tests/bin/results-$b.xml" 2>&1 | tee "tests/bin/output-$b.txt"
  # A runner that left no results: its exit status and last lines are shown again beside the count.
  rc=${PIPESTATUS[0]}; [ -f "tests/bin/results-$b.xml" ] || dead="$dead
--- $dll: runner exit status $rc, last lines:
$(tail -n 25 "tests/bin/output-$b.txt")"
done
rm -rf "$tmp"
[ -n "${dead:-}" ] && echo "$dead"
DLLS="$dlls" python3 - <<'PY'
import os, xml.etree.ElementTree as ET
p = f = 0
for d in os.environ["DLLS"].split():
    x = "tests/bin/results-" + os.path.basename(d)[:-4] + ".xml"
    # An assembly whose runner died (native abort, timeout) left no results: it counts as one failure.
    if not os.path.exists(x): print("no results:", d); f += 1; continue
    for a in ET.parse(x).getroot().iter("assembly"):
        p += int(a.get("passed", 0)); f += int(a.get("failed", 0)) + int(a.get("errors", 0))
        # Each failed test is named again beside the count, with the first line of its message.
        for t in a.iter("test"):
            if t.get("result") == "Fail": print("FAILED:", t.get("name"), "-", (t.findtext("failure/message") or "").strip().split("\n")[0][:300])
print(f"{p} passed, {f} failed")
raise SystemExit(1 if f or not p else 0)
PY
