#!/bin/bash
# Builds and runs every test: the LD_PRELOAD library that lets Mono open the stand-in's
# pseudo-terminal, then the xunit tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")/.."
mkdir -p stubs/obj
# Mono's file dialog falls back to ~/Desktop once its last folder (a removed test folder) is gone,
# and refuses a typed path while ~/Desktop is missing.
mkdir -p ~/Desktop
gcc -shared -fPIC -o stubs/obj/ptyioctl.so stubs/ptyioctl.c -ldl
LD_PRELOAD=$PWD/stubs/obj/ptyioctl.so MONO_IOMAP=all xvfb-run -a dotnet test tests "$@"
