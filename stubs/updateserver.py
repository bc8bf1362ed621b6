#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): the maker's update server connect.example, over plain HTTP.

It serves the files under a folder. CysaZo fetches config/clubabschlag/de/update/version.txt,
three lines key=value: version x.y.z, build number, date dd.mm.yyyy. The file is read at every
request, so it can be changed while the server runs.

usage: updateserver.py [--dir /tmp/cysazo-update] [--host 127.0.0.1] [--port 80]
                       [--version 1.0.7 --build 107 --date 15.03.2019]
With --version, --build and --date it first writes version.txt under --dir.
Port 80 needs root. Point the program's names at this machine with a line in /etc/hosts:
  127.0.0.1 connect.example solroza.example netcheck.example
There is no HTTPS: the program's https probe fails and it falls back to http://, as it does on
any failure. A request that names the whole address (as one sent through a proxy setting does)
is served like one that names the path only.
"""
import argparse
import functools
import http.server
import os
import urllib.parse

UPDATE_FILE = "config/clubabschlag/de/update/version.txt"


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


def main():
    ap = argparse.ArgumentParser(description="update server stand-in")
    ap.add_argument("--dir", default="/tmp/cysazo-update")
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--port", type=int, default=80)
    ap.add_argument("--version")
    ap.add_argument("--build")
    ap.add_argument("--date")
    a = ap.parse_args()
    if a.version or a.build or a.date:
        path = os.path.join(a.dir, UPDATE_FILE)
        os.makedirs(os.path.dirname(path), exist_ok=True)
        with open(path, "w") as f:
            f.write("version=%s\nbuild=%s\ndate=%s\n" % (a.version or "", a.build or "", a.date or ""))
    handler = functools.partial(Handler, directory=a.dir)
    server = http.server.ThreadingHTTPServer((a.host, a.port), handler)
    print("update server on %s:%d, %s" % (a.host, server.server_port, os.path.join(a.dir, UPDATE_FILE)), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
