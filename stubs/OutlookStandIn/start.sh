#!/bin/sh
# Starts the stand-in servers and the add-in inside the Outlook stand-in (build first: dotnet build
# Enterprise.sln), with stubs/xdg-open as the browser. A dev build takes its provisioning host and partner
# URI from its settings files, its remote log server from RLS_SERVER, and logs to files when the setting l is 1:
# this writes those four.
# The servers' console goes to $OUT/servers.log; they stop when the Outlook stand-in closes.
cd "$(dirname "$0")/../.."
OUT="${OUT:-/tmp/stand-in-servers}"
mkdir -p "$OUT"
settings="${XDG_CONFIG_HOME:-$HOME/.config}/Nordelor/Conferencing Add-in for Microsoft Outlook/settings"
mkdir -p "$settings"
printf localhost:8443 > "$settings/PROV_AUTODETECT_HOSTNAME"
printf urn:partner:standin > "$settings/PARTNER_URI"
printf 1 > "$settings/l"
printf localhost:8444 > "$settings/RLS_SERVER"
mono stubs/StandInServers/bin/Debug/net48/StandInServers.exe out="$OUT" < /dev/null > "$OUT/servers.log" 2>&1 &
servers=$!
PATH="$PWD/stubs:$PATH" MONO_IOMAP=all mono stubs/OutlookStandIn/bin/Debug/net48/OutlookStandIn.exe "$@"
kill $servers
