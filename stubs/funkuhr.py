#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): the club adapter's DCF77 radio clock ("Funkuhr") on a serial
port, answering from this machine's clock in German time (Europe/Berlin).

It plays the clock's side of clsFunkuhr's exchange: a query letter is echoed, and after the CR
that follows, the reply comes, ended by CR:
  o  15 characters: hhmmss, weekday (1 = Monday), DDMMYY, DCF byte, status byte
  f  4 characters: hhmm of the last setting by the time signal (the last full hour)
  g  2 characters: the status byte in hex
Status byte: 0x01 and 0x02 set = time valid, 0x08 = battery low; sent as a digit-range
character (0x30 added) unless --bare sends the bits alone (0x0B: valid, battery low).

usage: funkuhr.py PORT [--invalid] [--battery-low] [--bare]
PORT is the stand-in's end of a port pair, e.g. made by
  socat pty,raw,echo=0,link=/dev/ttyUSB7 pty,raw,echo=0,link=/tmp/funkuhr
(CysaZo then finds the radio clock on /dev/ttyUSB7).
"""
import argparse
import datetime
import os
import sys
import termios
import tty
from zoneinfo import ZoneInfo

BERLIN = ZoneInfo("Europe/Berlin")


def now():
    return datetime.datetime.now(datetime.timezone.utc).astimezone(BERLIN)


def status_byte(args):
    s = 0x00 if args.bare else 0x30
    if not args.invalid:
        s |= 0x03
    if args.battery_low:
        s |= 0x08
    return s


def reply(letter, args):
    t = now()
    if letter == "o":
        dcf = "0"
        return t.strftime("%H%M%S") + str(t.isoweekday()) + t.strftime("%d%m%y") + dcf + chr(status_byte(args))
    if letter == "f":
        return t.strftime("%H") + "00"
    if letter == "g":
        return "%02X" % status_byte(args)
    return None


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    ap.add_argument("port")
    ap.add_argument("--invalid", action="store_true", help="report the time as not valid")
    ap.add_argument("--battery-low", action="store_true", help="report a low battery")
    ap.add_argument("--bare", action="store_true", help="status bits without the 0x30 offset")
    args = ap.parse_args()

    fd = os.open(args.port, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    termios.tcflush(fd, termios.TCIFLUSH)
    pending = None
    print("funkuhr: bereit auf", args.port, flush=True)
    while True:
        data = os.read(fd, 64)
        if not data:
            continue
        for b in data.decode("latin-1"):
            if b in "ofg":
                os.write(fd, b.encode())
                pending = b
            elif b == "\r" and pending:
                text = reply(pending, args)
                os.write(fd, (text + "\r").encode("latin-1"))
                print("funkuhr:", pending, "->", text, flush=True)
                pending = None


if __name__ == "__main__":
    try:
        main()
    except KeyboardInterrupt:
        sys.exit(0)
