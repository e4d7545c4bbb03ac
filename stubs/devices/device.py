#!/usr/bin/env python3
"""Device stand-in for the serial and Bluetooth links (the hardware is not here).

  device.py serial             opens a pseudo-terminal, prints its path, and answers
  device.py bluetooth PORT     listens on 127.0.0.1:PORT and answers

Each command ending in "\\r" is answered with the command echoed, then OK: "<command>\\r\\nOK\\r\\n".
"""
import os, socket, sys, threading, tty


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


if __name__ == "__main__":
    if sys.argv[1:2] == ["serial"]:
        serial()
    elif sys.argv[1:2] == ["bluetooth"] and len(sys.argv) > 2:
        bluetooth(int(sys.argv[2]))
    else:
        sys.exit(__doc__)
