#!/usr/bin/env python3
"""STAND-IN (not part of CysaZo): the club adapter with a breeder's clock device
("Bediengeraet", BG) plugged in, on the device end of a serial port pair. It plays the device's
side of the exchanges with CysaZo and computes every byte it sends from its own data (a small
JSON file, see below) and from the time CysaZo sends it. Nothing is a recorded dump.

usage: bediengeraet.py PORT DATA.json [--mode abschlag|altesbg|einsatz] [--key SECONDS|stdin]
                      [--liste TITEL]
PORT is the stand-in's end of a port pair made by
  socat pty,raw,echo=0,link=/dev/ttyUSB30 pty,raw,echo=0,link=/tmp/bg
(CysaZo opens /dev/ttyUSB30). Start the stand-in when the port is open in CysaZo: that is the
moment the device is plugged in. It ends when its exchange is done.

Modes (one function per exchange, listed in EXCHANGES):
  abschlag  new device, Club-Abschlag (exchange A of notes B section 2.1): announce 1B 8D; TFA
            init -> A5; the breeder presses the key (--key: after SECONDS, or on a line on
            stdin) -> 8C answers CysaZo's MsgBox; AR status -> 86; two time frames
            85 SS MI HH DD MO YY 0D CK 84 set the device clock; then the strip: '@' alone,
            body chunks, 0x90 alone; then the read commands F4 F5 FF FA F9 F7 FD F3, each
            answered with <command byte><ASCII payload>04.
  altesbg   old device, Club-Abschlag in module mode -ab (exchange C of notes B section 2.1;
            CysaZo needs its radio clock with valid time): announce 3F 8D; ESA init -> A5;
            AR status -> 94; ESA status; the breeder presses "print" (--key) -> the time
            request, 90 8C 86 padded so that CysaZo has 11 bytes since the init; two time
            frames set the clock (knock-off time); the breeder picks the flight, then the strip:
            '@' with the first lines, body chunks, tail " -" and form feed (20 2D 0C), no 90.
            The old device signs nothing (CysaZo adds the signatures) and has no transponder;
            its "version" is printed beside the serial number (e.g. "TEE401 V2.35k").
  einsatz   the device prints a list in CysaZo's mode Einsatzliste (exchange B of notes B
            section 2.1): announce (new device 1B 8D, old device 8D alone); ESA init -> A5;
            AR status -> 94; ESA status frame; the breeder presses print (--key) -> the list
            titled --liste (default Einsatzliste; e.g. Ankunftsliste for another list) of the
            birds set, computed from the data. New device: '@' with the first lines in one chunk,
            lines CR LF, the rows signed, then 0x90 alone (the list ends 0D 0A 90). Old device
            ("altes_bg": true): '@' followed at once by the date line, the title in line 5, rows
            "001 ...", "gesetzte Tauben: n", ending 20 2D 0C with no 0x90 (CysaZo ends on its
            silence timeout).

Data file (JSON), the device's memory:
  regv, rv, verein, mitglied  breeder number, 3+2+2+3 digits ("007", "05", "01", "234")
  name            breeder name (up to 20 characters)
  seriennummer    serial number, 10 characters
  transponder     8 characters (reported with the version; none on an old device)
  version         firmware, "BRD2.0" is the one CysaZo accepts
  auflassort      release place
  altes_bg        true: an old device (for mode einsatz; mode altesbg always plays one)
  signiert        true: the strip carries signatures (2 letters at the end of the signed lines)
  anschlag        basketing time "HH:MM:SS" on the day before the flight (default 19:00:00)
  tauben          birds: {"ring": "DV-0123-24-567", "chip": 8 characters, "ankunft": "HH:MM:SS"
                  on the flight day or missing for a bird not clocked, "status": "!" valid
                  (default), "V" late, "?" unconfirmed}
All text is printable ASCII. The flight day is the day of the knock-off, or the day before when
a bird arrived later in the day than the knock-off time.
The signatures are computed here (HMAC-SHA256 keyed with serial number and transponder, two
letters A-Z); CysaZo only reads them.

Bytes that make CysaZo act (0x40 '@', 0x8C, 0x90, 0x81, 1B with 8D, 0x04) appear only where the
device means them: payloads are printable ASCII without '@'. One write per message, at least
0.2 s apart. Bytes CysaZo sends that the device does not expect (0x11 after '@', the radio-clock
probe 'o' and CR) are ignored.

How to add an exchange: write a function exchange_x(port, bg, args) that drives the Port (recv
returns the next frame CysaZo sent, send writes one message) from the data of bg (class Geraet:
add what the exchange needs to it and to the data file), register it in EXCHANGES under its mode
name, and add any frame CysaZo sends in it to FRAMES (start byte -> length, name).
"""
import argparse
import datetime
import hashlib
import hmac
import json
import os
import select
import sys
import time
import tty
from zoneinfo import ZoneInfo

# Frames CysaZo sends, by first byte: (length, name). Single command bytes have length 1.
# The ESA status frame of exchanges B and C: 94, "1100//   TCA106 V1.0.6  00000106", 84.
FRAMES = {0x8D: (6, "init"), 0x8C: (5, "status"), 0x85: (10, "zeit"), 0x94: (34, "esa-status")}
COMMANDS = (0xF4, 0xF5, 0xFF, 0xFA, 0xF9, 0xF7, 0xFD, 0xF3)
for _c in COMMANDS:
    FRAMES[_c] = (1, "cmd")
FRAME_END = 0x84
BERLIN = ZoneInfo("Europe/Berlin")


def log(*a):
    print("bg:", *a, flush=True)


class Port:
    """The device end of the pair: frames in, one write per message out."""

    def __init__(self, path):
        self.fd = os.open(path, os.O_RDWR | os.O_NOCTTY)
        tty.setraw(self.fd)
        self.buf = b""
        self.last = 0.0

    def send(self, data, what):
        wait = self.last + 0.2 - time.monotonic()
        if wait > 0:
            time.sleep(wait)
        os.write(self.fd, data)
        self.last = time.monotonic()
        log("->", what, data[:24].hex(" ").upper() + (" ..." if len(data) > 24 else ""))

    def recv(self, timeout=None):
        """Next frame as (name, bytes), or None after timeout seconds; stray bytes are skipped."""
        end = None if timeout is None else time.monotonic() + timeout
        while True:
            while self.buf:
                first = self.buf[0]
                if first not in FRAMES:
                    self.buf = self.buf[1:]
                    continue
                length, name = FRAMES[first]
                if len(self.buf) < length:
                    break
                frame, rest = self.buf[:length], self.buf[length:]
                if length > 1 and frame[-1] != FRAME_END:
                    self.buf = self.buf[1:]
                    continue
                self.buf = rest
                return name, frame
            left = None if end is None else max(0.0, end - time.monotonic())
            if not select.select([self.fd], [], [], left)[0]:
                return None
            self.buf += os.read(self.fd, 256)

    def expect(self, name, timeout=None, first=None):
        """Waits for a frame of that name (and first payload byte); other frames are logged."""
        end = None if timeout is None else time.monotonic() + timeout
        while True:
            left = None if end is None else max(0.0, end - time.monotonic())
            got = self.recv(left)
            if got is None:
                return None
            if got[0] == name and (first is None or got[1][1] == first):
                return got[1]
            log("<- nicht erwartet:", got[1].hex(" ").upper())


class Geraet:
    """The device's memory, from the data file, and what it prints and answers."""

    def __init__(self, data):
        self.regv, self.rv = data["regv"], data["rv"]
        self.verein, self.mitglied = data["verein"], data["mitglied"]
        self.name = data["name"]
        self.sn = data["seriennummer"]
        self.transponder = data.get("transponder", "")
        self.version = data.get("version", "BRD2.0")
        self.ort = data["auflassort"]
        self.signiert = data.get("signiert", False)
        self.altes_bg = data.get("altes_bg", False)
        self.anschlag_zeit = data.get("anschlag", "19:00:00")
        self.tauben = data["tauben"]
        self.key = hashlib.sha256((self.sn + self.transponder).encode()).digest()
        self.uhr_offset = None  # device clock minus this machine's clock, set by the time frame
        self.abschlag = self.gps = None  # knock-off time: device clock, GPS receiver

    def jetzt(self):
        return datetime.datetime.now() + (self.uhr_offset or datetime.timedelta(0))

    def zeit_setzen(self, frame):
        ss, mi, hh, dd, mo, yy = frame[1:7]
        t = datetime.datetime(2000 + yy, mo, dd, hh, mi, ss)
        self.uhr_offset = t - datetime.datetime.now()
        ck = (ss + mi + hh + dd + mo + yy) & 0xFF
        return t, "Pruefsumme ok" if frame[8] == ck else "Pruefsumme %02X erwartet" % ck

    def signatur(self, text):
        d = hmac.new(self.key, text.encode(), hashlib.sha256).digest()
        return chr(65 + d[0] % 26) + chr(65 + d[1] % 26)

    def signiert_zeile(self, text):
        """A signed line ends at column 76 with its two-letter signature."""
        return text.ljust(76) + self.signatur(text) if self.signiert else text

    def znr(self):
        return "%s %s %s %s" % (self.regv, self.rv, self.verein, self.mitglied)

    def flugtag(self):
        spaet = any(t["ankunft"] > self.abschlag.strftime("%H:%M:%S") for t in self.konstatiert())
        return self.abschlag.date() - datetime.timedelta(days=1 if spaet else 0)

    def anschlag(self):
        t = datetime.datetime.strptime(self.anschlag_zeit, "%H:%M:%S").time()
        return datetime.datetime.combine(self.flugtag() - datetime.timedelta(days=1), t)

    def ankunft(self, taube):
        t = datetime.datetime.strptime(taube["ankunft"], "%H:%M:%S").time()
        return datetime.datetime.combine(self.flugtag(), t)

    def konstatiert(self):
        return [t for t in self.tauben if t.get("ankunft")]

    def streifen(self):
        """The printed strip (text after '@'), lines as CysaZo reads them (notes C 2.1)."""
        ab, gps, an = self.abschlag, self.gps, self.anschlag()
        zeilen = [
            "",
            "Uhrenstreifen",
            "Datum   : " + ab.strftime("%d.%m.%y"),
            "Uhrzeit : " + ab.strftime("%H:%M:%S"),
            self.signiert_zeile("Code-Nr.: " + self.znr() + "  " + self.sn + "/" + self.transponder),
            "Name    : " + self.name,
            "Ser.-Nr.: " + self.sn,
            "Auflassort: " + self.ort,
            "Version : " + self.version,
            "Gesetzt : %d Tauben" % len(self.tauben),
            "Konstat.: %d Tauben" % len(self.konstatiert()),
            "",
            "-" * 62,
            "",
            self.signiert_zeile("ANSCHLAGZEIT:  " + an.strftime("%d.%m.%Y %H:%M:%S")),
            self.signiert_zeile("ABSCHLAGZEIT: " + ab.strftime("%d.%m.%Y %H:%M:%S") + " / "
                                + gps.strftime("%d.%m.%Y %H:%M:%S")),
            "",
            "Nr.  Ring            Chip     Ankunft",
        ]
        for nr, t in enumerate(self.konstatiert(), 1):
            zeile = "%04d %-16s%-8s %s" % (nr, t["ring"], t["chip"], self.ankunft(t).strftime("%d %H:%M:%S"))
            zeilen.append(self.signiert_zeile(zeile.ljust(62) + t.get("status", "!")))
        zeilen += ["", "-" * 62, ""]
        return zeilen

    def einsatzliste(self, titel):
        """The printed entry list of the birds set (text after '@'), as CysaZo reads it: new
        device CreateEinsatzPdf (notes C 1 C1), old device CreateAltesBgSignatur and
        CreateEinsatzPdfAltesBg (C2)."""
        jetzt = datetime.datetime.now(BERLIN)
        if self.altes_bg:
            zeilen = [
                "  Datum       : " + jetzt.strftime("%d.%m.%y"),
                "  Seriennummer: " + self.sn.ljust(12) + "Uhrzeit: " + jetzt.strftime("%H:%M:%S"),
                "  Name: " + self.name.ljust(40) + "Code-Nummer: 0" + self.znr().replace(" ", ""),
                "  Auflassort  : " + self.ort,
                "",
                "  " + titel + " vom " + jetzt.strftime("%d.%m.%y"),
                "",
                "  Nr. Ring            Chip",
                "  " + "-" * 30,
                "",
            ]
            zeilen += ["%03d %-16s%-8s" % (nr, t["ring"], t["chip"]) for nr, t in enumerate(self.tauben, 1)]
            return zeilen + ["", "  gesetzte Tauben: %d" % len(self.tauben), ""]
        signiert = lambda text: text.ljust(76) + self.signatur(text)
        zeilen = [
            "",
            titel,
            "Datum   : " + jetzt.strftime("%d.%m.%y"),
            "Uhrzeit : " + jetzt.strftime("%H:%M:%S"),
            signiert("Code-Nr.: " + self.znr() + "  " + self.sn + "/" + self.transponder),
            "Name    : " + self.name,
            "Ser.-Nr.: " + self.sn,
            "Auflassort: " + self.ort,
            "Version : " + self.version,
            "",
            "Nr.  Ring            Chip",
        ]
        zeilen += [signiert("%04d %-16s%-8s" % (nr, t["ring"], t["chip"])) for nr, t in enumerate(self.tauben, 1)]
        return zeilen + ["", "Anzahl eingesetzter Tauben: %d" % len(self.tauben), ""]

    def antwort(self, cmd):
        """ASCII payload of the answer to a read command (notes C 2.1, read phase)."""
        ab, an = self.abschlag, self.anschlag()
        if cmd == 0xF4:  # clock record: count, Anschlag hhmmss ddmm, Abschlag hhmmss, GPS, date
            return ("0001" + "0000" + an.strftime("%H%M%S") + an.strftime("%d%m") + "0000"
                    + ab.strftime("%H%M%S") + self.gps.strftime("%H%M%S") + "00"
                    + ab.strftime("%d%m%y"))
        if cmd == 0xF5:
            return self.version.ljust(14) + self.transponder
        if cmd == 0xFF:
            return self.sn
        if cmd == 0xFA:
            return self.name.ljust(20)[:20]
        if cmd == 0xF9:
            return "0" + self.regv + self.rv + self.verein + self.mitglied
        if cmd == 0xF7:
            return self.jetzt().strftime("%d.%m.%y  %H:%M:%S")
        if cmd == 0xFD:  # flight data: chip, arrival hhmmss, day, 3 blocks, flags (V = late)
            return "\t".join(t["chip"] + self.ankunft(t).strftime("%H%M%S%d") + "0" * 42 + "000"
                             + ("1" if t.get("status") == "V" else "0") + "000000" + "0"
                             for t in self.konstatiert())
        if cmd == 0xF3:  # assignment: chip + ring as country letter, club, year, number
            return "\t".join(t["chip"] + ring_code(t["ring"]) for t in self.tauben)
        return ""


def ring_code(ring):
    """"DV-0123-24-567" -> "D012324567"."""
    land, verband, jahr, nummer = ring.split("-")
    return land[0] + verband + jahr + nummer


def taste(args):
    """The breeder presses the key on the device."""
    if args.key == "stdin":
        log("Taste: Enter druecken, wenn CysaZo nach dem Club-Abschlag fragt")
        sys.stdin.readline()
    else:
        time.sleep(float(args.key))


def zeit_empfangen(port, bg):
    """The two time frames that set the device clock (the second within 5 s of the first);
    returns how many came."""
    for n in (1, 2):
        frame = port.expect("zeit", timeout=None if n == 1 else 5)
        if frame is None:
            return n - 1
        t, ck = bg.zeit_setzen(frame)
        empfangen = datetime.datetime.now(BERLIN).strftime("%H:%M:%S.%f")[:-3]
        log("<- Zeit %d: %s (%s), empfangen %s" % (n, t.strftime("%d.%m.%y %H:%M:%S"), ck, empfangen))
    return 2


def exchange_abschlag(port, bg, args):
    port.send(b"\x1b\x8d", "Anmeldung (neues BG)")
    if port.expect("init", first=0x41) is None:
        return False
    log("<- TFA-Init")
    time.sleep(0.1)
    port.send(b"\xa5", "Init ok")
    taste(args)
    port.send(b"\x8c", "Club-Abschlag am Geraet gestartet")
    port.expect("status")
    log("<- AR-Status")
    time.sleep(0.1)
    port.send(b"\x86", "bereit fuer die Zeit")
    zeit_empfangen(port, bg)
    bg.abschlag = bg.jetzt().replace(microsecond=0)
    bg.gps = datetime.datetime.now(BERLIN).replace(microsecond=0, tzinfo=None)  # GPS receiver
    time.sleep(1)
    port.send(b"@", "Uhrenstreifen Anfang")
    zeilen = bg.streifen()
    for i in range(0, len(zeilen), 3):
        port.send("".join(z + "\r\n" for z in zeilen[i:i + 3]).encode("ascii"), "Uhrenstreifen")
    port.send(b"\x0c", "Seitenende")
    port.send(b"\x90", "Uhrenstreifen Ende")
    while True:
        got = port.expect("cmd")
        cmd = got[0]
        time.sleep(0.05)
        port.send(bytes([cmd]) + bg.antwort(cmd).encode("ascii") + b"\x04", "Antwort %02X" % cmd)
        if cmd == 0xF3:
            return True


def esa_anmeldung(port, anmeldung, text):
    """Announce, then the ESA init and status exchange of exchanges B and C; returns CysaZo's ESA
    status frame, or None when no init came."""
    port.send(anmeldung, text)
    if port.expect("init", first=0x31) is None:
        return None
    log("<- ESA-Init")
    time.sleep(0.1)
    port.send(b"\xa5", "Init ok")
    port.expect("status")
    log("<- AR-Status")
    time.sleep(0.1)
    port.send(b"\x94", "Status")
    return port.expect("esa-status")


def exchange_einsatz(port, bg, args):
    anmeldung = b"\x8d" if bg.altes_bg else b"\x1b\x8d"
    if esa_anmeldung(port, anmeldung, "Anmeldung (%s BG)" % ("altes" if bg.altes_bg else "neues")) is None:
        return False
    log("<- ESA-Status")
    log("Taste: Liste drucken")
    taste(args)
    zeilen = [z + "\r\n" for z in bg.einsatzliste(args.liste)]
    # the start: '@' and the date line (old device), '@', CR LF and the title (new device)
    n = 1 if bg.altes_bg else 2
    stuecke = ["@" + "".join(zeilen[:n])] + ["".join(zeilen[i:i + 3]) for i in range(n, len(zeilen), 3)]
    if bg.altes_bg:
        stuecke[-1] += " -\x0c"  # ends 20 2D 0C, no 0x90: CysaZo ends on its silence timeout
    for stueck in stuecke:
        port.send(stueck.encode("ascii"), args.liste)
    if not bg.altes_bg:
        port.send(b"\x90", args.liste + " Ende")
    return True


WOCHENTAG = ("Mo", "Di", "Mi", "Do", "Fr", "Sa", "So")


def streifen_alt(bg):
    """The old device's strip (text after '@'), lines as DoPrintBg and CreatePdfFileAltesBG read
    them: Datum/Uhrzeit in lines 0/1, serial number (12 columns), code number with a leading 0,
    the title in line 5, the times from line 14 on, the bird rows unindented with the day at
    column 25 (all rows under 79 characters: CysaZo appends a signature up to column 79)."""
    ab, an, druck = bg.abschlag, bg.anschlag(), bg.jetzt()
    zeit = lambda t: t.strftime("%d.%m.%y %H:%M:%S ") + WOCHENTAG[t.weekday()]
    zeilen = [
        "  Datum       : " + druck.strftime("%d.%m.%y"),
        "  Uhrzeit     : " + druck.strftime("%H:%M:%S"),
        "  Seriennummer: " + bg.sn.ljust(12) + bg.version,
        "  Code-Nummer : 0" + bg.regv + bg.rv + bg.verein + bg.mitglied,
        "  Name        : " + bg.name,
        "  Uhrenstreifen",
        "  " + "-" * 44,
        "  Auflassort  : " + bg.ort,
        "  gesetzte Tauben    : %3d" % len(bg.tauben),
        "  konstatierte Tauben: %3d" % len(bg.konstatiert()),
        "  " + "-" * 44,
    ]
    zeilen += [""] * (14 - len(zeilen))
    zeilen += [
        "  Anschlagzeit: " + zeit(an),
        "  Abschlagzeit: " + zeit(ab),
        "",
        "Nr. Ring                 Ankunft",
    ]
    for nr, t in enumerate(bg.konstatiert(), 1):
        zeilen.append("%03d %-20s %s %s" % (nr, t["ring"], bg.ankunft(t).strftime("%d.%m. %H:%M:%S"), t.get("status", "!")))
    return zeilen + ["", "  " + " -" * 22]


def exchange_altes_bg(port, bg, args):
    status = esa_anmeldung(port, b"\x3f\x8d", "Anmeldung (altes BG)")
    if status is None:
        return False
    log("<- ESA-Status", status[1:-1].decode("ascii"))
    taste(args)
    # CysaZo asks for the time once it has 11 bytes since its init (A5, 94 sent) holding 90 8C 86
    # from the fifth byte on
    vorher = 2
    frei = max(0, 4 - vorher)
    port.send(bytes(frei) + b"\x90\x8c\x86" + bytes(11 - vorher - frei - 3), "Zeitanforderung")
    if zeit_empfangen(port, bg) < 2:
        return False
    bg.abschlag = bg.jetzt().replace(microsecond=0)
    time.sleep(1)  # the breeder picks the flight
    zeilen = streifen_alt(bg)
    port.send(("@" + "".join(z + "\r\n" for z in zeilen[:3])).encode("ascii"), "Uhrenstreifen Anfang")
    for i in range(3, len(zeilen) - 1, 3):
        port.send("".join(z + "\r\n" for z in zeilen[i:min(i + 3, len(zeilen) - 1)]).encode("ascii"), "Uhrenstreifen")
    port.send((zeilen[-1] + "\f").encode("ascii"), "Uhrenstreifen Ende")
    return True


EXCHANGES = {"abschlag": exchange_abschlag, "altesbg": exchange_altes_bg, "einsatz": exchange_einsatz}


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    ap.add_argument("port")
    ap.add_argument("data")
    ap.add_argument("--mode", choices=sorted(EXCHANGES), default="abschlag")
    ap.add_argument("--key", default="3", help="seconds until the breeder presses the key, or stdin")
    ap.add_argument("--liste", default="Einsatzliste", help="title of the list the device prints (mode einsatz)")
    args = ap.parse_args()
    with open(args.data, encoding="utf-8") as f:
        bg = Geraet(json.load(f))
    port = Port(args.port)
    log("angeschlossen an", args.port, "- Modus", args.mode, "- SN", bg.sn)
    ok = EXCHANGES[args.mode](port, bg, args)
    time.sleep(0.5)
    log("fertig" if ok else "abgebrochen")
    return 0 if ok else 1


if __name__ == "__main__":
    try:
        sys.exit(main())
    except KeyboardInterrupt:
        sys.exit(1)
