#!/usr/bin/env bash
# STAND-IN setup (not part of CysaZo): starts CysaZo.exe under Mono with what this machine needs
# in place of Windows: the DataReceived launcher (stubs/SerialHost), the serial driver's part
# for pseudo-terminals (libserialpty.so), the Windows zone id (stubs/zoneinfo) and its registry
# entry (stubs/tzregistry.py, run by the build), the programs that show folders, files and
# addresses (stubs/opener, first on PATH) and German culture.
# Arguments go to CysaZo (none: standalone start; six: module start, see README).
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/CysaZo.csproj" -v q -nologo > /dev/null
dotnet build "$root/stubs/SerialHost/SerialHost.csproj" -v q -nologo > /dev/null
export LD_PRELOAD="$root/bin/Debug/net48/libserialpty.so" TZDIR="$root/stubs/zoneinfo"
export LANG=de_DE.UTF-8 MONO_IOMAP=all MONO_REGISTRY_PATH="$root/bin/Debug/net48/registry" \
    PATH="$root/stubs/opener:$PATH"
exec mono "$root/stubs/SerialHost/bin/Debug/net48/SerialHost.exe" "$root/bin/Debug/net48/CysaZo.exe" "$@"
