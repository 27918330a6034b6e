#!/usr/bin/env bash
# Starts a pseudo-terminal pair (socat) with the unit stand-in on its far end, and prints the PC
# side's port name. Given a command, runs it with XO_COM_PORTS set to that port, then stops both.
# Usage: stubs/unit.sh [command ...]   (build first: dotnet build stubs/UnitStandIn)
here=$(cd "$(dirname "$0")" && pwd)
state=$(mktemp -d)
socat pty,raw,echo=0,link="$state/pc" pty,raw,echo=0,link="$state/unit" &
socat_pid=$!
while [ ! -e "$state/unit" ]; do sleep 0.1; done
mono "$here/UnitStandIn/bin/Debug/net48/UnitStandIn.exe" "$state/unit" "$here/unit-data" "$state" &
unit_pid=$!
echo "$state/pc"
[ $# -gt 0 ] || exit 0
XO_COM_PORTS="$state/pc" "$@"
status=$?
kill $unit_pid $socat_pid
exit $status
