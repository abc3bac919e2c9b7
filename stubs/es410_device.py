#!/usr/bin/env python3
"""Stand-in for the ES-410 GPS master clock on a serial line (the device itself is not rebuilt).

Makes a pseudo-terminal in raw mode, links it at the path given (default /dev/ttyUSB0),
sends its clock once a second as 'MM-DD-YY  DDD:HH:MM:SS' CR LF, starting from this machine's
UTC time, and prints one line for each command the ES-410 Control Panel sends it. After a
set-time command (Gb) its clock runs on from the date and time that was sent.

    python3 stubs/es410_device.py [link-path]
"""
import datetime, os, pty, select, signal, sys, time, tty

# Data bytes of each command, as the panel's SendSettings sends them.
DATA_LENGTHS = {b"Ci": 1, b"Cg": 1, b"Aw": 1, b"Ax": 2, b"Ay": 4, b"Az": 2, b"Gb": 10, b"Ha": 1, b"Gc": 1}


def describe(code, d):
    if code == b"Aw":
        return "time mode %d" % d[0]
    if code == b"Ay":
        return "offset %d ns" % int.from_bytes(d, "big")
    if code == b"Az":
        return "cable delay %d ns" % int.from_bytes(d, "big")
    if code == b"Gb":
        return "date %02d-%02d-%04d time %02d:%02d:%02d zone sign %d hours %d minutes %d" % (
            d[0], d[1], d[2] * 256 + d[3], d[4], d[5], d[6], d[7], d[8], d[9])
    return "data " + " ".join(str(b) for b in d)


def main():
    link = sys.argv[1] if len(sys.argv) > 1 else "/dev/ttyUSB0"
    master, slave = pty.openpty()
    tty.setraw(slave)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    clock = datetime.datetime.utcnow().replace(microsecond=0)
    started = time.monotonic()
    sent = 0
    received = b""
    print("ES-410 stand-in on %s" % link, flush=True)
    try:
        while True:
            elapsed = int(time.monotonic() - started)
            if elapsed >= sent:
                now = clock + datetime.timedelta(seconds=elapsed)
                os.write(master, now.strftime("%m-%d-%y  %j:%H:%M:%S\r\n").encode("ascii"))
                sent = elapsed + 1
            if select.select([master], [], [], 0.1)[0]:
                received += os.read(master, 256)
            while True:
                start = received.find(b"@@")
                if start < 0 or len(received) < start + 4:
                    break
                received = received[start:]
                code = received[2:4]
                if code not in DATA_LENGTHS:
                    print("%s unknown command" % code.decode("ascii", "replace"), flush=True)
                    received = received[2:]
                    continue
                end = 4 + DATA_LENGTHS[code]
                if len(received) < end + 3:
                    break
                frame, received = received[:end + 3], received[end + 3:]
                check = 0
                for b in frame[:end]:
                    check ^= b
                name = code.decode("ascii")
                if check != frame[end]:
                    print("%s bad checksum" % name, flush=True)
                    continue
                data = frame[4:end]
                print("%s ok: %s" % (name, describe(code, data)), flush=True)
                if code == b"Gb":
                    clock = datetime.datetime(data[2] * 256 + data[3], data[0], data[1], data[4], data[5], data[6])
                    started = time.monotonic()
                    sent = 0
    finally:
        os.remove(link)


if __name__ == "__main__":
    main()
