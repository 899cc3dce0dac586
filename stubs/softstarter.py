#!/usr/bin/env python3
"""Stand-in for the soft starter on its Modbus RTU line; the device itself is not rebuilt.

Usage: python3 stubs/softstarter.py LINK HISTORY_FILE [ADDRESS]

Opens a pseudo-terminal in raw mode, links its slave path at LINK and answers as a Modbus RTU
slave at ADDRESS (default 1). HISTORY_FILE is the device's memory: 32 history records of
32 bytes. A read input registers request (function 04) for register C0nn gets the 2 * count
bytes from byte nn * 128 of the memory. Any other frame gets no answer, as on a real bus.
Mono needs stubs/ptyserial.c preloaded to open LINK as a serial port.
"""
import os
import signal
import sys
import tty


def crc16(frame):
    """Modbus RTU CRC-16: starts at 0xFFFF, reflected polynomial 0xA001."""
    crc = 0xFFFF
    for value in frame:
        crc ^= value
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


def answer(request, address, memory):
    """The reply to an 8-byte request, or None when the device stays silent."""
    if request[0] != address or request[1] != 0x04 or request[2] != 0xC0:
        return None
    if crc16(request[:6]) != request[6] | request[7] << 8:
        return None
    start = request[3] * 128
    length = 2 * (request[4] << 8 | request[5])
    if start + length > len(memory) or length > 250:
        return None
    reply = bytes([address, 0x04, length]) + memory[start:start + length]
    crc = crc16(reply)
    return reply + bytes([crc & 0xFF, crc >> 8])


def main():
    link, history_file = sys.argv[1], sys.argv[2]
    address = int(sys.argv[3]) if len(sys.argv) > 3 else 1
    with open(history_file, "rb") as f:
        memory = f.read()
    master, slave = os.openpty()
    tty.setraw(master)
    tty.setraw(slave)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    received = b""
    try:
        while True:
            received += os.read(master, 256)
            # Slides over the bytes until an 8-byte window is a request for this device.
            while len(received) >= 8:
                reply = answer(received[:8], address, memory)
                if reply is None:
                    received = received[1:]
                else:
                    os.write(master, reply)
                    received = received[8:]
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
