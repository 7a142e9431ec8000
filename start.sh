#!/bin/sh
# Starts the abe-sim stand-in in the background, then the kitchen (the example host), which reads typed commands.
cd "$(dirname "$0")"
dotnet build stubs/AbeSim/AbeSim.csproj -v q -nologo >/dev/null && dotnet build example/Example.csproj -v q -nologo >/dev/null || exit 1
dotnet stubs/AbeSim/bin/Debug/net10.0/AbeSim.dll > abesim.log 2>&1 &
SIM=$!
trap 'kill $SIM 2>/dev/null' EXIT INT TERM
sleep 1
dotnet example/bin/Debug/net10.0/Example.dll
