#!/bin/sh
# Starts SureFile under Mono as a user starts it on Windows: builds it, gives the Mono registry the
# keys Windows always has, the settings file in its place, a null sound device, and (without DISPLAY) an Xvfb desktop with a tray.
# Arguments go to the program (/L /M /C /O /EN /JP).
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
OUT="$ROOT/src/bin/Debug/net48"
dotnet build "$ROOT/src/SureFile.csproj" -nologo -v q >/dev/null
# CARDSLOT=1: run it under the card reader stand-in (stubs/CardSlot), which reads insert/remove from stdin.
[ -z "$CARDSLOT" ] || dotnet build "$ROOT/stubs/CardSlot/CardSlot.csproj" -nologo -v q >/dev/null
mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
[ -f "$HOME/.asoundrc" ] || echo 'pcm.!default { type null }' > "$HOME/.asoundrc"
export PATH="$ROOT/stubs/bin:$PATH"
if [ -z "$DISPLAY" ]; then
    n=70
    while [ -e "/tmp/.X11-unix/X$n" ] || [ -e "/tmp/.X$n-lock" ]; do n=$((n + 1)); done
    Xvfb ":$n" -screen 0 1280x800x24 >/dev/null 2>&1 &
    export DISPLAY=":$n"
    sleep 1
    trayer --edge bottom --align right --widthtype request --height 24 >/dev/null 2>&1 &
    echo "desktop on DISPLAY=$DISPLAY"
fi
cd "$OUT"
# Under Mono the program-files folder is "", so CurrentConfig.ImportSettingFilePath is the relative
# path GARRELIX\SureFile/defconf.sfst (a backslash is a plain character in a Linux file name).
mkdir -p 'GARRELIX\SureFile'
cp "$ROOT/src/SureFile/defconf.sfst" 'GARRELIX\SureFile/'
[ -z "$CARDSLOT" ] || exec mono CardSlot.exe "$@"
exec mono SureFile.exe "$@"
