using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>Module mode: the caller's arguments, its signal files and the files left for it.</summary>
    public class ModuleTests
    {
        /// <summary>
        /// Each module form gets a fresh app data folder first and is built on the UI thread, where
        /// every later call on it also runs.
        /// </summary>
        private static MainForm NewModule(params string[] args)
        {
            StartTests.NewAppData();
            return UiThread.Run(() => new MainForm(args));
        }

        [Fact]
        public void Arguments_NormalisedAndCheckedAgainstTheClub()
        {
            string parent = StartTests.NewDir();
            // This is the input for the normalisation checked below: dashes are stripped, "3"
            // becomes "COM3", the '*' in "Win*Eltav" becomes a space and that folder is created,
            // "AB" becomes "ab", and "0" leaves bAdapterMitFunkuhr false.
            MainForm mf = NewModule("-7", "-5", "-3", "-" + parent + "/Win*Eltav", "-AB", "-0");
            UiThread.Run(() =>
            {
                // These must be set before the check, which matches the arguments "7" and "5"
                // against "007" and "05".
                mf.sClubRegvNr = "007";
                mf.sClubRvNr = "05";
                Assert.True(mf.PruefeWinEltavArgs(out string[] status));
                Assert.Equal(new[] { "7", "5", "COM3", parent + "/Win Eltav", "ab", "0" }, Priv.Get<string[]>(mf, "aWinEltavArgs"));
                Assert.Equal("COM3", Priv.Get<string>(mf, "ComPortMC"));
                Assert.False(mf.bAdapterMitFunkuhr);
                Assert.False(Priv.Get<bool>(mf, "_bDoEinsatzListe"));
                Assert.True(Directory.Exists(parent + "/Win Eltav"));
                mf.Dispose();
            });

            // Each case holds the club RegV, the club RV and the expected status[0] and status[1].
            // A wrong RegV gives "REGV" and "", a wrong RV gives "" and "RV", and both wrong gives
            // "REGVRV" and "RV".
            foreach (var c in new[] { new[] { "008", "05", "REGV", "" }, new[] { "007", "06", "", "RV" }, new[] { "008", "06", "REGVRV", "RV" } })
            {
                MainForm other = NewModule("-7", "-5", "-3", "-" + parent, "-ein");
                UiThread.Run(() =>
                {
                    other.sClubRegvNr = c[0];
                    other.sClubRvNr = c[1];
                    Assert.False(other.PruefeWinEltavArgs(out string[] status));
                    Assert.Equal(c[2], status[0]);
                    Assert.Equal(c[3], status[1]);
                    // The "-ein" argument still switches on the Einsatzliste mode even when the
                    // club check fails.
                    Assert.True(Priv.Get<bool>(other, "_bDoEinsatzListe"));
                    other.Dispose();
                });
            }
            // The failed checks also raise a dialog with this text, which Dialogs records.
            Assert.True(Dialogs.SawText("BEI REGV ODER RV PRÜFUNG"));
        }

        [Fact]
        public void SignalFiles_ClosePortClosesAndOpenPortReopens()
        {
            string dir = StartTests.NewDir();
            using (var pair = new PortPair("adapter"))
            {
                // The port argument is the program side of the real port pair, so PortOpenCom
                // opens a port that exists.
                MainForm mf = NewModule("-7", "-5", "-" + pair.Program, "-" + dir, "-ab", "-1");
                SerialPort sp = null;
                UiThread.Run(() =>
                {
                    mf.sClubRegvNr = "007";
                    mf.sClubRvNr = "05";
                    Assert.True(mf.PruefeWinEltavArgs(out _));
                    Priv.Set(mf, "_bHasComPorts", true);
                    // What the port dialog frmModSelCom does behind the licence check
                    mf.PortOpenCom();
                    sp = Priv.Get<SerialPort>(mf, "_spMC");
                    Assert.True(sp.IsOpen);
                });

                // A close.port file in the caller's folder is the signal: within six seconds the
                // program closes the port, deletes the file and minimises its window.
                File.WriteAllText(Path.Combine(dir, "close.port"), "");
                Assert.True(UiThread.WaitFor(() => !sp.IsOpen && !File.Exists(Path.Combine(dir, "close.port")), 6000));
                Assert.Equal(FormWindowState.Minimized, UiThread.Run(() => mf.WindowState));

                // The open.port file reverses this on the same SerialPort object with the same
                // port name, and the window is restored to Normal.
                File.WriteAllText(Path.Combine(dir, "open.port"), "");
                Assert.True(UiThread.WaitFor(() => sp.IsOpen && !File.Exists(Path.Combine(dir, "open.port")), 6000));
                UiThread.Run(() =>
                {
                    Assert.Equal(FormWindowState.Normal, mf.WindowState);
                    Assert.Equal(pair.Program, sp.PortName);
                    mf.ComPortClose(sp);
                    mf.Dispose();
                });
            }
        }

        [Fact]
        public void OrgFile_HoldsTheDeviceDataForTheCaller()
        {
            string dir = StartTests.NewDir();
            MainForm mf = NewModule("-7", "-5", "-3", "-" + dir, "-ab");
            UiThread.Run(() =>
            {
                mf.sClubRegvNr = "007";
                mf.sClubRvNr = "05";
                Assert.True(mf.PruefeWinEltavArgs(out _));
                Priv.Set(mf, "sBgSn", "1234567890");
                Priv.Set(mf, "sBgZuechterNr", "00705012345");
                Priv.Set(mf, "sBgTransponder", "ABCD1234");
                var org = Priv.Get<System.Collections.Generic.List<string>>(mf, "LstOrgBgDaten");
                org.Clear();
                org.AddRange(new[] { "F4UHR", "\u00FDFD1\tFD2\u0004", "\u00F3ZO1\tZO2\u0004", "10070501MUSTER" });
                // The W-file name picks the org file: "w0070549_01012.d00" becomes
                // org/w0070549_01012_org.txt in the caller's folder.
                Priv.Call(mf, "OrgDatenAufbereiten", "w0070549_01012.d00");
                mf.Dispose();
            });
            string[] lines = File.ReadAllLines(Path.Combine(dir, "org", "w0070549_01012_org.txt"));
            Assert.Equal(new[] { "0" + "1234567890" + "0705012345" + "ABCD1234",
                "110070501MUSTER", "2F4UHR", "3FD1\tFD2", "4ZO1\tZO2", "5TCA_READY" }, lines);
        }

        /// <summary>
        /// The module job for a new device: the device stand-in on a port pair is read through the
        /// program's own receive path (port opened behind the licence check as the port dialog
        /// does, the time from the radio clock stand-in); the caller finds the W-file and the strip
        /// PDF copied into its folder and the device's raw data in org/, ended by 5TCA_READY.
        /// </summary>
        [Fact]
        public void NewDevice_WFileStripPdfAndOrgFileForTheCaller()
        {
            // WithModule supplies the form, the port pair of the device, the app folder and the
            // caller's folder.
            AbschlagTests.WithModule((mf, mc, app, dir) =>
            {
                AbschlagTests.ReadDevice(mf, mc, AbschlagTests.WriteDevice(app, "4711000123", true));

                string wFile = Directory.GetFiles(Priv.Get<string>(mf, "_PATH2WD"), "w00705*_01234.d00").Single();
                // The caller's copy must be byte for byte the same as the program's own W-file.
                Assert.Equal(File.ReadAllBytes(wFile), File.ReadAllBytes(Path.Combine(dir, Path.GetFileName(wFile))));
                string pdf = Directory.GetFiles(Priv.Get<string>(mf, "_PATH2WDUS"), "u00705*_01234_4711000123.pdf").Single();
                Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(dir, "uhrenstreifen", Path.GetFileName(pdf))));

                string[] org = File.ReadAllLines(Path.Combine(dir, "org", Path.GetFileNameWithoutExtension(wFile) + "_org.txt"));
                Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, org.Select(l => l.Substring(0, 1)));
                Assert.Equal("0" + "4711000123" + "0070501234" + "T0004711", org[0]);
                // Each bird is its chip followed by "D" and the ring's digits without dashes, so
                // DV-0123-24-567 gives D012324567. Birds are separated by tabs.
                Assert.Equal("4" + "04A1B2C3D012324567\t04A1B2D7D0123241204\t04A1C011D04562388", org[4]);
                Assert.Equal("5TCA_READY", org[5]);
                // Only an old device leaves the altes.bg marker.
                Assert.False(File.Exists(Path.Combine(dir, "altes.bg")));
            });
        }

        /// <summary>
        /// The old-device Abschlag (exchange C) played by the device stand-in on a port pair
        /// through the program's own receive path, the time from the radio clock stand-in: the
        /// strip gets its signatures, becomes a PDF (also in the caller's uhrenstreifen folder) and
        /// the marker file altes.bg tells the caller an old device was read.
        /// </summary>
        [Fact]
        public void OldDevice_SignedStripPdfAndMarkerFileForTheCaller()
        {
            AbschlagTests.WithModule((mf, mc, app, dir) =>
            {
                string data = Path.Combine(app, "alt.json");
                // The third bird has no arrival time, and the second carries status "V".
                File.WriteAllText(data, "{\"regv\": \"007\", \"rv\": \"05\", \"verein\": \"01\", \"mitglied\": \"234\","
                    + " \"name\": \"Max Mustermann\", \"seriennummer\": \"49009999\", \"version\": \"TEE401 V2.35k\","
                    + " \"auflassort\": \"Hannover\", \"tauben\": [{\"ring\": \"DV-0123-24-567\", \"ankunft\": \"11:02:13\"},"
                    + " {\"ring\": \"DV-0123-24-1204\", \"ankunft\": \"11:04:40\", \"status\": \"V\"}, {\"ring\": \"DV-0456-23-88\"}]}");
                using (var bg = StubProcess.Python("bediengeraet.py", mc.Device, data, "--mode", "altesbg", "--key", "0.5"))
                {
                    Assert.True(bg.WaitForExit(60000), bg.Output);
                    // The marker file is the sign that the program has finished reading the old
                    // device.
                    Assert.True(UiThread.WaitFor(() => File.Exists(Path.Combine(dir, "altes.bg")), 20000), bg.Output + string.Join("\n", Dialogs.Seen));
                    Assert.Contains("<- Zeit 2:", bg.Output);
                    Assert.DoesNotContain("erwartet)", bg.Output);
                }

                string pdf = Directory.GetFiles(Priv.Get<string>(mf, "_PATH2WDUS"), "u00705*_01234_49009999.pdf").Single();
                Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(dir, "uhrenstreifen", Path.GetFileName(pdf))));
                // Characters 6 and 7 of the PDF name are the flight week that FlugKW derives from
                // the flight date.
                Assert.Equal(mf._cHelp.FlugKW(Priv.Get<string>(mf, "sFlugDatum")), Path.GetFileName(pdf).Substring(6, 2));

                // the PDF holds the strip with the signatures the program computes over the
                // strip's date and time: date, times and bird rows signed up to column 79
                string[] text = PdfText(pdf);
                Assert.Contains(text, l => l.Contains("Uhrenstreifen - CLUB-Abschlag v"));
                string datumZeile = text.Single(l => l.Contains("Datum"));
                string uhrZeile = text.Single(l => l.Contains("Uhrzeit"));
                string datum = datumZeile.Substring(datumZeile.IndexOf(':') + 1).Trim().Substring(0, 8);
                string uhr = uhrZeile.Substring(uhrZeile.IndexOf(':') + 1).Trim().Substring(0, 8);
                // The seed is the CRC-32 of the strip's date and time strings. Each signed line
                // ends with GetSignatur of that seed over the line's content.
                object cs = Activator.CreateInstance(typeof(MainForm).Assembly.GetType("CysaZo.ClsChecksum"), true);
                object seed = Priv.Call(cs, "CRC32OfString", datum + uhr);
                Assert.EndsWith(" " + (string)Priv.Call(cs, "GetSignatur", seed, datum), datumZeile);
                string row = text.Single(l => l.StartsWith("001 "));
                Assert.Matches("^001 DV-0123-24-567 +[0-9]{2}\\.[0-9]{2}\\. 11:02:13 ! +[A-Za-z]{2}$", row);
                // A bird row's signed content is the row without its last two characters (the
                // signature), with all whitespace removed.
                Assert.EndsWith((string)Priv.Call(cs, "GetSignatur", seed, Regex.Replace(row.Substring(0, row.Length - 2), "\\s+", "")), row);
                Assert.Contains(text, l => l.Contains("Abschlagzeit") && Regex.IsMatch(l, " [A-Za-z]{2}$"));
            });
        }

        /// <summary>
        /// When the radio clock's port is the only one, neither the main window's port list nor
        /// the port dialog's has a port to offer or open.
        /// </summary>
        [Fact]
        public void PortLists_OnlyTheRadioClocksPort_NothingToOpen()
        {
            MainForm mf = NewModule("-7", "-5", "-3", "-" + StartTests.NewDir(), "-ab");
            UiThread.Run(() =>
            {
                mf._bHasComPorts = true;
                mf._cCom.__bHasComPorts = true;
                mf._cUhr.comPortFunkuhr = "/dev/ttyUSB7";
                // The radio clock takes the only port there is, so the main window's port list has
                // nothing to open.
                mf._cCom._lComPorts = new List<string> { "/dev/ttyUSB7" };
                Priv.Call(mf, "SetComport");
                Assert.False(Priv.Get<Button>(mf, "btnOpenPort").Enabled);

                // The list is set again before the dialog, so the dialog starts from the same
                // single port.
                mf._cCom._lComPorts = new List<string> { "/dev/ttyUSB7" };
                using (var f = new frmModSelCom(mf))
                {
                    f.Show();
                    Assert.Empty(Priv.Get<ComboBox>(f, "cmbComPort").Items);
                    Assert.False(Priv.Get<Button>(f, "btnOpenPort").Enabled);
                }
                mf.Dispose();
            });
        }

        /// <summary>The caller ends the connection: the reader of its replies ends too.</summary>
        [Fact]
        public void HostConnection_ClosedByTheCaller_ReaderEnds()
        {
            // The listener stands in for the caller on loopback port 12345, where StartTcpClient
            // connects in this test.
            var caller = new TcpListener(IPAddress.Loopback, 12345);
            caller.Start();
            try
            {
                MainForm mf = NewModule("-7", "-5", "-3", "-" + StartTests.NewDir(), "-ab");
                Assert.True(UiThread.Run(() => (bool)Priv.Call(mf, "StartTcpClient")));
                // The caller accepts and closes at once, and the reply reader must then stop
                // within five seconds.
                caller.AcceptTcpClient().Close();
                var reader = Priv.Get<BackgroundWorker>(mf, "bw_TcpClient");
                Assert.True(UiThread.WaitFor(() => !reader.IsBusy, 5000));
                UiThread.Run(() => mf.Dispose());
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion fails.
                caller.Stop();
            }
        }

        /// <summary>The PDF's text lines as laid out on the page (pdftotext, poppler-utils).</summary>
        private static string[] PdfText(string pdf)
        {
            // "-layout" keeps the page's columns, so each signature stays at the end of its line,
            // and "-" sends the text to standard output.
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            // All output is read before WaitForExit, so a full pipe cannot block the child
            // process.
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // TrimEnd drops trailing spaces and the '\r' of each line.
            return text.Split('\n').Select(l => l.TrimEnd()).ToArray();
        }
    }
}
