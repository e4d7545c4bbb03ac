#!/usr/bin/env python3
"""Device stand-in for the serial and Bluetooth links (the hardware is not here).

  device.py serial             opens a pseudo-terminal, prints its path, and answers
  device.py bluetooth PORT     listens on 127.0.0.1:PORT and answers
  device.py gps VERSION IMEI OUTPUT [--no-boot]
                               the GPS device for GpsSerialPort, on a pseudo-terminal

Each command ending in "\\r" is answered with the command echoed, then OK: "<command>\\r\\nOK\\r\\n".
The GPS device answers ".tst_device_info" with "tst:fm_device_inf:VERSION,STANDIN" and ".imei"
with IMEI; after ".uart_boot_mode" it receives one file by YModem (CRC-16) and writes it to
OUTPUT. With --no-boot it never enters boot mode.
"""
import os, select, socket, sys, threading, tty

SOH, STX, EOT, ACK, NAK = 1, 2, 4, b"\x06", b"\x15"


def answer(command):
    return command + b"\r\nOK\r\n"


def serve(read, write):
    pending = b""
    while True:
        data = read()
        if not data:
            return
        pending += data
        while b"\r" in pending:
            command, pending = pending.split(b"\r", 1)
            write(answer(command.strip(b"\n")))


def serial():
    master, slave = os.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    try:
        serve(lambda: os.read(master, 4096), lambda data: os.write(master, data))
    except OSError:
        pass


def bluetooth(port):
    server = socket.socket()
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(("127.0.0.1", port))
    server.listen()
    print("listening on 127.0.0.1:%d" % port, flush=True)
    while True:
        connection, _ = server.accept()
        threading.Thread(target=serve, args=(lambda c=connection: c.recv(4096), connection.sendall), daemon=True).start()


def crc16(data):
    crc = 0
    for byte in data:
        crc ^= byte << 8
        for _ in range(8):
            crc = ((crc << 1) ^ 0x1021) if crc & 0x8000 else crc << 1
            crc &= 0xFFFF
    return crc


def take_block(pending):
    """Returns (number, data, rest) for a whole block at the start of pending, or None while incomplete."""
    size = 1024 if pending[0] == STX else 128
    if len(pending) < size + 5:
        return None
    block, rest = pending[:size + 5], pending[size + 5:]
    number, data = block[1], block[3:3 + size]
    valid = block[2] == 255 - number and int.from_bytes(block[-2:], "big") == crc16(data)
    return (number if valid else -1), data, rest


def gps(version, imei, output, boot):
    master, slave = os.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    state, pending, received, size, expected = "text", b"", b"", 0, 1
    while True:
        if not select.select([master], [], [], 0.5)[0]:
            if state == "header":
                os.write(master, b"C")
            continue
        pending += os.read(master, 4096)
        while pending:
            if state == "text":
                if b"\n" not in pending:
                    break
                line, pending = pending.split(b"\n", 1)
                line = line.strip()
                if line == b".tst_device_info":
                    os.write(master, b"tst:fm_device_inf:%s,STANDIN\r\n" % version.encode())
                elif line == b".imei":
                    os.write(master, imei.encode() + b"\r\n")
                elif line == b".uart_boot_mode" and boot:
                    state, received, expected = "header", b"", 1
                    os.write(master, b"C")
                continue
            if pending[0] == EOT and state == "data":
                pending, state = pending[1:], "last"
                os.write(master, ACK + b"C")
                continue
            if pending[0] not in (SOH, STX):
                pending = pending[1:]
                continue
            block = take_block(pending)
            if block is None:
                break
            number, data, pending = block
            if state == "header" and number == 0:
                name, length = data.split(b"\0")[:2]
                size, state = int(length), "data"
                os.write(master, ACK + b"C")
            elif state == "data" and number == expected % 256:
                received += data
                expected += 1
                os.write(master, ACK)
            elif state == "last" and number == 0:
                with open(output, "wb") as f:
                    f.write(received[:size])
                state = "text"
                os.write(master, ACK)
            else:
                os.write(master, NAK)


if __name__ == "__main__":
    if sys.argv[1:2] == ["serial"]:
        serial()
    elif sys.argv[1:2] == ["bluetooth"] and len(sys.argv) > 2:
        bluetooth(int(sys.argv[2]))
    elif sys.argv[1:2] == ["gps"] and len(sys.argv) > 4:
        gps(sys.argv[2], sys.argv[3], sys.argv[4], "--no-boot" not in sys.argv)
    else:
        sys.exit(__doc__)
