#!/usr/bin/env bash
# Starts the program after the build (tests/run.sh, or dotnet build Polaris.sln): a private PostgreSQL
# cluster on 127.0.0.1 with sql/ loaded, the replicator stand-in (bin/RepDaemon.exe) on 127.0.0.1:3000
# pointed at it, the page printer (stubs/cups-pdf.sh: CUPS with its PDF printer as the default), then
# Polaris (bin/Polaris.exe) in a working folder of its own. All stops when Polaris
# closes. The stand-in has no licence, so it refuses Polaris's link: the login window ends on the
# licence box. Run it in a desktop session, or under xvfb-run -a.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
export MONO_IOMAP=all
run=$(mktemp -d /tmp/polaris-run.XXXXXX); chown postgres "$run" 2>/dev/null || true

# PostgreSQL, as tests/run.sh starts it
port=$(python3 -c 'import socket;s=socket.socket();s.bind(("127.0.0.1",0));print(s.getsockname()[1])')
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
bindir=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
as_pg "$bindir/initdb" -D "$run/data" -U postgres -A trust >/dev/null
as_pg "$bindir/pg_ctl" -D "$run/data" -o "-p $port -k $run -h 127.0.0.1" -l "$run/pg.log" -w start >/dev/null
service=
stop() {
  [ -n "$service" ] && kill "$service" 2>/dev/null
  as_pg "$bindir/pg_ctl" -D "$run/data" -m immediate stop >/dev/null
  rm -rf "$run"
}
trap stop EXIT
PGOPTIONS=--client-min-messages=warning sql/create-db.sh polaris -h 127.0.0.1 -p "$port" -U postgres >/dev/null

# The replicator stand-in: its settings point at this database; its licence file does not exist; its zone
# (ZonePath, the photos it serves) is this start's own, zone/ in its working folder
sed "s#<BaseURL>.*</BaseURL>#<BaseURL>postgresql://postgres:@127.0.0.1:$port/polaris</BaseURL>#" stubs/RepDaemon/repdaemon.xml > "$run/repdaemon.xml"
(cd "$run" && exec mono "$root/bin/RepDaemon.exe" "$run/repdaemon.xml" > "$run/repdaemon.log" 2>&1) &
service=$!
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/3000) 2>/dev/null && break; sleep 0.2; done

stubs/cups-pdf.sh || true

# Polaris's working folder. Mono cannot set Windows folder rights, with which the program creates
# its Cache, Local and update-tmp folders: they are made here, as an installer would. Mono has no
# Windows registry: a private one (MONO_REGISTRY_PATH) says that the Visual C++ runtime, which the
# program checks for at start and which it does not use under Mono, is there; it has the 32-bit view
# (Wow6432Node) that the print preparations look in.
mkdir -p "$run/polaris/Cache" "$run/polaris/Local" "$run/polaris/update-tmp"
for arch in x64 x86; do
  key="$run/registry/LocalMachine/software/microsoft/visualstudio/14.0/vc/runtimes/$arch"
  mkdir -p "$key"
  printf '<values>\n<value name="Installed"\ntype="int">1</value>\n</values>\n' > "$key/values.xml"
done
mkdir -p "$run/registry/LocalMachine/software/wow6432node"   # as on every 64-bit Windows
mkdir -p "$HOME/Desktop"   # Mono's file dialogs fall back to it, as on a desktop
# No host/user/pass arguments: the login window opens on the usual service (settings
# ParamsRepLinkHost/ParamsRepLinkPort, localhost:3000 by default).
(cd "$run/polaris" && MONO_REGISTRY_PATH="$run/registry" mono "$root/bin/Polaris.exe" "$@")
