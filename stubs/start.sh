#!/usr/bin/env bash
# Start command: builds QuameRex and runs it under Mono on the stand-ins in stubs/ (see README.md).
# Its working folder (QUAMEREX_HOME, default ~/.quamerex) holds the ISG's config.ini, the Windows
# stand-in's state and the valvira server stand-in's log. VALVIRA_USERS sets the server's users
# ("<id>=<type> ...", default one power user).
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$repo/QuameRex.sln" --nologo -v q >&2

work=${QUAMEREX_HOME:-$HOME/.quamerex}
config="$work/Evsaria/Valvira Storage Gateway/config.ini"
mkdir -p "$(dirname "$config")"
[ -f "$config" ] || cp "$repo/stubs/config.ini" "$config"

export WINDOWS_STUB_DIR=${WINDOWS_STUB_DIR:-$work/windows}
service="$WINDOWS_STUB_DIR/services/ValviraStorageGatewayService"
if [ ! -d "$service" ]; then
    mkdir -p "$service"
    echo Stopped > "$service/status"
    echo Manual > "$service/start-mode"
fi

> "$work/server.log"
mono "$repo/stubs/ValviraServer/bin/Debug/net48/ValviraServer.exe" 0 ${VALVIRA_USERS:-power-user=power} \
    > >(tee "$work/server.log") &
server=$!
trap 'kill $server' EXIT
url=
while [ -z "$url" ]; do
    sleep 0.2
    url=$(sed -n 's/^Listening on //p' "$work/server.log")
done
sed -i "s|^valvira-url *=.*|valvira-url = $url|" "$config"

export PATH="$repo/stubs/bin:$PATH" BROWSER="$repo/stubs/bin/browser"
cd "$work"
mono "$repo/src/bin/Debug/net48/QuameRex.exe"
