#!/bin/bash
# Builds and runs every test: the LD_PRELOAD library that lets Mono open the stand-in's
# pseudo-terminal, then the xunit tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")/.."
mkdir -p stubs/obj
gcc -shared -fPIC -o stubs/obj/ptyioctl.so stubs/ptyioctl.c -ldl
LD_PRELOAD=$PWD/stubs/obj/ptyioctl.so MONO_IOMAP=all xvfb-run -a dotnet test tests "$@"
