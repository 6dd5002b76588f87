#!/bin/bash
# A plain stand-in for the vibration device, not the real device. It makes a virtual serial port
# with socat (a pty; its end for the game is linked as vibration_port in the run folder), prints
# each byte that the game sends ("9": the device vibrates), and runs until it is stopped.
# Usage: device.sh [run folder]    (default: the current folder)
# Mono's SerialPort opens the pty only with libptymodem.so preloaded (see ptymodem.c).
export LC_ALL=C
port="${1:-.}/vibration_port"
rm -f "$port"

coproc DEVICE { exec socat -d -d -u pty,raw,echo=0,link="$port" STDOUT; }
trap 'kill "$DEVICE_PID" 2>/dev/null; rm -f "$port"' EXIT
trap 'exit 0' INT TERM

while [ ! -e "$port" ]; do
    kill -0 "$DEVICE_PID" 2>/dev/null || exit 1
    sleep 0.1
done
echo "vibration device: ready on $port"

while IFS= read -r -d '' -n 1 byte <&"${DEVICE[0]}"; do
    if [ "$byte" = 9 ]; then
        echo 'vibration device: received "9": vibrates'
    else
        printf 'vibration device: received byte 0x%02x\n' "'$byte"
    fi
done
