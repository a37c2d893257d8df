#!/usr/bin/env bash
# Stand-in for RDS Tester's serial device. It builds the ioctl library (ptyioctl.c), lays the
# serial line, a socat pty pair with the program's end at /tmp/ttyRDS and the module's end at
# /tmp/ttyRDS-module, and with the library preloaded runs
#   stubs/rds.sh test   the tests;
#   stubs/rds.sh        RDS Tester through the launcher (Launcher.cs), with the RF module
#                       stand-in (RfModule.cs) on this terminal: a line typed here is
#                       received over the air; Ctrl-C ends it all.
set -eu
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o /tmp/rds-ptyioctl.so stubs/ptyioctl.c -ldl
rm -f /tmp/ttyRDS /tmp/ttyRDS-module
socat pty,raw,echo=0,link=/tmp/ttyRDS pty,raw,echo=0,link=/tmp/ttyRDS-module &
pids=$!
trap 'kill $pids 2>/dev/null' EXIT
while [ ! -e /tmp/ttyRDS ] || [ ! -e /tmp/ttyRDS-module ]; do kill -0 $pids; sleep 0.1; done

if [ "${1:-}" = test ]; then
	LD_PRELOAD=/tmp/rds-ptyioctl.so dotnet test tests/RdsProject.Tests
	exit
fi

dotnet build src/RdsProject
bin=src/RdsProject/bin/Debug/net48
mcs -r:System.Windows.Forms.dll -out:$bin/Launcher.exe stubs/Launcher.cs
mcs -r:$bin/RdsProject.exe -out:$bin/RfModule.exe stubs/RfModule.cs
LD_PRELOAD=/tmp/rds-ptyioctl.so mono $bin/Launcher.exe $bin/RdsProject.exe &
pids="$pids $!"
echo "RDS Tester: type /tmp/ttyRDS into COM Port and press 連接"
mono $bin/RfModule.exe /tmp/ttyRDS-module
