#!/bin/bash
# Starts the loader against the target-unit stand-in (stubs/target_unit.py) on /dev/ttyS90.
#   ./start.sh [/DE] [/NOEN]      the program's options are handed on
#   UNIT="--mode 1" ./start.sh    options of the stand-in (python3 stubs/target_unit.py --help)
# Needs a display (DISPLAY) and root, for the link /dev/ttyS90. The stand-in ends with the program.
set -e
cd "$(dirname "$0")"
[ stubs/obj/ptyioctl.so -nt stubs/ptyioctl.c ] || { mkdir -p stubs/obj && gcc -shared -fPIC -o stubs/obj/ptyioctl.so stubs/ptyioctl.c -ldl; }
dotnet build src -nologo -v q
python3 stubs/target_unit.py /dev/ttyS90 $UNIT &
trap "kill $!" EXIT
sleep 1
LD_PRELOAD=$PWD/stubs/obj/ptyioctl.so MONO_IOMAP=all mono src/bin/Debug/net48/GX6100_Program_Loader.exe "$@"
