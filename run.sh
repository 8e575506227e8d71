#!/usr/bin/env bash
# Builds ServiceManager and starts it under Mono (./run.sh), or runs its tests (./run.sh test),
# with the stand-ins of stubs/WinService in place: InstallUtil.exe beside Mono's mscorlib, where
# the tool looks for it, and cmd.exe first on PATH.
set -e
cd "$(dirname "$0")"
dotnet build ServiceManager.slnx -nologo -v q
bin=$PWD/src/bin/Debug/net48
mkdir -p "$bin/winservice"
install "$bin/WinService.exe" "$bin/winservice/cmd.exe"
install "$bin/WinService.exe" "$(dirname "$(dirname "$(readlink -f "$(command -v mono)")")")/lib/mono/4.5/InstallUtil.exe"
export PATH="$bin/winservice:$PATH"
if [ "$1" = test ]; then
    WINSERVICE_STATE=$(mktemp) xvfb-run -a dotnet test ServiceManager.slnx --no-build
else
    mono "$bin/ServiceManager.exe"
fi
