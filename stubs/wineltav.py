#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): the club program WinEltav, as far as it drives CysaZo as a
module. It makes the exchange folder, starts CysaZo (through stubs/start.sh) with the module
arguments, drops the signal files close.port and open.port on request and shows what CysaZo
leaves in the folder (W-file copies, uhrenstreifen/, org/, altes.bg).

usage: wineltav.py [--regv 7] [--rv 5] [--com /dev/ttyUSB0] [--dir /tmp/wineltav]
                   [--mode ab|ein] [--fu 1]
Then type at the prompt:
  close   drop close.port (CysaZo closes the port and minimises)
  open    drop open.port  (CysaZo reopens the port)
  ls      list the exchange folder; org files are shown with their lines
  quit    end CysaZo and this program
New files in the folder are reported as they appear.
"""
import argparse
import os
import subprocess
import sys
import threading
import time

HERE = os.path.dirname(os.path.abspath(__file__))


def listing(folder):
    found = {}
    for root, _dirs, files in os.walk(folder):
        for name in files:
            path = os.path.join(root, name)
            try:
                found[os.path.relpath(path, folder)] = os.path.getmtime(path)
            except OSError:
                pass
    return found


def show(folder):
    for rel in sorted(listing(folder)):
        path = os.path.join(folder, rel)
        print("  %-50s %8d Bytes" % (rel, os.path.getsize(path)))
        if rel.startswith("org" + os.sep):
            with open(path, encoding="utf-8", errors="replace") as f:
                for line in f:
                    print("      " + line.rstrip("\r\n"))


def watch(folder, stop):
    seen = listing(folder)
    while not stop.is_set():
        time.sleep(1)
        now = listing(folder)
        for rel, mtime in sorted(now.items()):
            if rel not in seen:
                print("\nneu: " + rel, flush=True)
            elif mtime != seen[rel]:
                print("\ngeändert: " + rel, flush=True)
        for rel in sorted(set(seen) - set(now)):
            print("\nentfernt: " + rel, flush=True)
        seen = now


def drop(folder, name):
    with open(os.path.join(folder, name), "w"):
        pass
    print(name + " abgelegt", flush=True)


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    ap.add_argument("--regv", default="7")
    ap.add_argument("--rv", default="5")
    ap.add_argument("--com", default="/dev/ttyUSB0")
    ap.add_argument("--dir", default="/tmp/wineltav")
    ap.add_argument("--mode", default="ab", choices=["ab", "ein"])
    ap.add_argument("--fu", default="1", help="0: adapter without radio clock")
    args = ap.parse_args()

    folder = os.path.abspath(args.dir)
    os.makedirs(folder, exist_ok=True)
    for name in ("close.port", "open.port"):  # left from an earlier run, they would act at once
        if os.path.exists(os.path.join(folder, name)):
            os.remove(os.path.join(folder, name))
    # WinEltav's form of the arguments: each with a leading '-', spaces in the folder as '*'
    cmd = [os.path.join(HERE, "start.sh"), "-" + args.regv, "-" + args.rv, "-" + args.com,
           "-" + folder.replace(" ", "*"), "-" + args.mode, "-" + args.fu]
    print("starte: " + " ".join(cmd), flush=True)
    proc = subprocess.Popen(cmd)
    stop = threading.Event()
    threading.Thread(target=watch, args=(folder, stop), daemon=True).start()
    try:
        while proc.poll() is None:
            try:
                line = input("wineltav> ").strip()
            except EOFError:
                proc.wait()
                break
            if line == "close":
                drop(folder, "close.port")
            elif line == "open":
                drop(folder, "open.port")
            elif line == "ls":
                show(folder)
            elif line == "quit":
                proc.terminate()
                break
            elif line:
                print("close | open | ls | quit")
    finally:
        stop.set()
    print("CysaZo beendet (%s)" % proc.wait(), flush=True)


if __name__ == "__main__":
    main()
