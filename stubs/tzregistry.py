#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): the Windows registry entry of the time zone that
MainForm.SetTimeZone reads, HKLM\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Time Zones\\<zone>
with the values Std, Dlt and TZI (44 bytes: Bias, StandardBias, DaylightBias, StandardDate,
DaylightDate), written where Mono's Microsoft.Win32.Registry keeps HKEY_LOCAL_MACHINE on Linux.

TZI is computed from the zone's rule, the POSIX TZ string at the end of its tzdata file (for
Europe/Berlin "CET-1CEST,M3.5.0,M10.5.0/3": bias -60, daylight bias -60, summer time from the last
Sunday of March 02:00, standard time from the last Sunday of October 03:00).

Mono reads HKLM from $MONO_REGISTRY_PATH/LocalMachine (without that variable from
/etc/mono/registry). Its key folders are lower case (Mono lowers every name it opens), while
SetTimeZone looks the zone up in the list of subkey names by its exact Windows spelling: that
name is a link to the lower-case folder, as the Windows registry ignores case.

usage: tzregistry.py REGISTRY_DIR   (then MONO_REGISTRY_PATH=REGISTRY_DIR for CysaZo)
"""
import argparse
import base64
import os
import re
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
KEY = "software/microsoft/windows nt/currentversion/time zones"
ZONE = "W. Europe Standard Time"
STD, DLT = "Mitteleuropäische Zeit", "Mitteleuropäische Sommerzeit"


def posix_rule(tzfile):
    """The POSIX TZ string that ends a TZif file (version 2 and up)."""
    with open(tzfile, "rb") as f:
        data = f.read()
    return data.rstrip(b"\n").rsplit(b"\n", 1)[1].decode("ascii")


def minutes(text):
    sign = -1 if text.startswith("-") else 1
    parts = [int(p) for p in text.lstrip("+-").split(":")] + [0, 0]
    return sign * (parts[0] * 60 + parts[1])


def systemtime(rule):
    """'Mm.w.d[/time]' as the SYSTEMTIME of a yearly rule: month, weekday, week (5 = last), time."""
    m = re.fullmatch(r"M(\d+)\.(\d)\.(\d)(?:/([-+\d:]+))?", rule)
    month, week, weekday = int(m.group(1)), int(m.group(2)), int(m.group(3))
    at = minutes(m.group(4) or "2")
    return struct.pack("<8h", 0, month, weekday, week, at // 60, at % 60, 0, 0)


def tzi(rule):
    name, offset, date = r"(?:[A-Za-z]{3,}|<[^>]+>)", r"([-+]?[\d:]+)", r"(M[\d.]+(?:/[-+\d:]+)?)"
    m = re.fullmatch(name + offset + name + offset + "?," + date + "," + date, rule)
    bias = minutes(m.group(1))
    dst_bias = (minutes(m.group(2)) if m.group(2) else bias - 60) - bias
    return struct.pack("<iii", bias, 0, dst_bias) + systemtime(m.group(4)) + systemtime(m.group(3))


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    ap.add_argument("registry")
    args = ap.parse_args()

    value = tzi(posix_rule(os.path.join(HERE, "zoneinfo", ZONE)))
    zones = os.path.join(args.registry, "LocalMachine", KEY)
    folder = os.path.join(zones, ZONE.lower())
    os.makedirs(folder, exist_ok=True)
    with open(os.path.join(folder, "values.xml"), "w", encoding="utf-8") as f:
        f.write('<values>\n<value name="Std" type="string">%s</value>\n'
                '<value name="Dlt" type="string">%s</value>\n'
                '<value name="TZI" type="bytearray">%s</value>\n</values>\n'
                % (STD, DLT, base64.b64encode(value).decode("ascii")))
    link = os.path.join(zones, ZONE)
    if not os.path.lexists(link):
        os.symlink(ZONE.lower(), link)


if __name__ == "__main__":
    main()
