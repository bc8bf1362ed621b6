#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): the maker's update server connect.example, over HTTPS.

It serves the files under a folder. CysaZo fetches config/clubabschlag/de/update/version.txt,
three lines key=value: version x.y.z, build number, date dd.mm.yyyy. The file is read at every
request, so it can be changed while the server runs.

usage: updateserver.py [--dir /tmp/cysazo-update] [--host 127.0.0.1] [--port 443]
                       [--cert /tmp/cysazo-update-cert.pem]
                       [--version 1.0.7 --build 107 --date 15.03.2019]
With --version, --build and --date it first writes version.txt under --dir.
Port 443 needs root. Point the program's names at this machine with a line in /etc/hosts:
  127.0.0.1 connect.example solroza.example netcheck.example
The certificate (self-signed for those three names, its key beside it in CERT.key) is made with
openssl when --cert names no file yet. Mono trusts it once it is in its store: cert-sync (root)
with a bundle of the system's certificates and this one (cert-sync keeps only what it gets).
A connection that opens with a TLS handshake is answered over TLS; one sent through a
proxy setting asks with CONNECT and is answered over TLS in the tunnel; a request that names the
whole address is served like one that names the path only. The program's https probe (a POST)
gets 501, and the program stays on https.
"""
import argparse
import functools
import http.server
import os
import socket
import socketserver
import ssl
import subprocess
import urllib.parse

UPDATE_FILE = "config/clubabschlag/de/update/version.txt"


class Handler(http.server.SimpleHTTPRequestHandler):
    def setup(self):
        # a TLS handshake opens with the byte 0x16
        if self.request.recv(1, socket.MSG_PEEK) == b"\x16":
            self.request = self.server.tls.wrap_socket(self.request, server_side=True)
        super().setup()

    def do_CONNECT(self):
        self.send_response(200)
        self.end_headers()
        self.request = self.server.tls.wrap_socket(self.request, server_side=True)
        socketserver.StreamRequestHandler.setup(self)
        self.close_connection = False

    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


def certificate(path):
    if not os.path.exists(path):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                        "-subj", "/CN=connect.example",
                        "-addext", "subjectAltName=DNS:connect.example,DNS:solroza.example,DNS:netcheck.example",
                        "-keyout", path + ".key", "-out", path], check=True, capture_output=True)
    tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    tls.load_cert_chain(path, path + ".key")
    return tls


def main():
    ap = argparse.ArgumentParser(description="update server stand-in")
    ap.add_argument("--dir", default="/tmp/cysazo-update")
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--port", type=int, default=443)
    ap.add_argument("--cert", default="/tmp/cysazo-update-cert.pem")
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
    server.tls = certificate(a.cert)
    print("update server on %s:%d, %s" % (a.host, server.server_port, os.path.join(a.dir, UPDATE_FILE)), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
