#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): an SNTP server (RFC 4330) on this machine that answers every
request with this machine's clock (stratum 1, reference "LOCL").

usage: sntp.py [--host 127.0.0.1] [--port 123]
Port 123 needs root. CysaZo asks de.pool.ntp.org, 1.pool.ntp.org and 2.pool.ntp.org: point them
at this machine with a line in /etc/hosts:
  127.0.0.1 de.pool.ntp.org 1.pool.ntp.org 2.pool.ntp.org
"""
import argparse
import socket
import struct
import sys
import time

NTP_DELTA = 2208988800  # seconds from 1900-01-01 to 1970-01-01


def ntp_time(t):
    sec = int(t) + NTP_DELTA
    frac = int((t - int(t)) * (1 << 32))
    return struct.pack("!II", sec, frac)


def answer(request, received):
    version = (request[0] >> 3) & 0x07 or 3
    first = (0 << 6) | (version << 3) | 4  # LI 0, server mode
    head = struct.pack("!BBbb", first, 1, 6, -20)  # stratum 1, poll 2^6, precision ~1 us
    root = struct.pack("!II", 0, 0) + b"LOCL"
    originate = request[40:48]
    now = time.time()
    return head + root + ntp_time(now) + originate + ntp_time(received) + ntp_time(time.time())


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--port", type=int, default=123)
    args = ap.parse_args()
    sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    sock.bind((args.host, args.port))
    print("sntp: bereit auf %s:%d" % (args.host, args.port), flush=True)
    while True:
        data, addr = sock.recvfrom(512)
        received = time.time()
        if len(data) < 48:
            continue
        sock.sendto(answer(data, received), addr)
        print("sntp: Antwort an", addr[0], flush=True)


if __name__ == "__main__":
    try:
        main()
    except KeyboardInterrupt:
        sys.exit(0)
