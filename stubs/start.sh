#!/usr/bin/env bash
# Start command: builds QuameRex and runs it under Mono on the stand-ins in stubs/ (see README.md).
# Its working folder (QUAMEREX_HOME, default ~/.quamerex) holds the ISG's config.ini and the
# Windows stand-in's state.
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

export PATH="$repo/stubs/bin:$PATH" BROWSER="$repo/stubs/bin/browser"
cd "$work"
exec mono "$repo/src/bin/Debug/net48/QuameRex.exe"
