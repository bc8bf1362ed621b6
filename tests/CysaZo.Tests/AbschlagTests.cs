using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PdfSharp.Pdf.IO;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>Club-Abschlag of new clock devices (exchange A), notes B 2.1 and C 1-2.</summary>
    public class AbschlagTests
    {
        /// <summary>
        /// The job: a signed and then an unsigned device of one breeder, played by the device
        /// stand-in on a port pair, are read in turn through the program's own receive path; the
        /// time comes from the radio clock stand-in. Each gives its strip PDF, a line in bg.log and
        /// an overview row; the W-file of the week holds both clocks (merged) and the signed
        /// device's birds.
        /// </summary>
        [Fact]
        public void ClubAbschlag_SignedThenUnsignedDevice_PdfsMergedWFileLogAndOverview()
        {
            WithModule((mf, mc, app, dir) =>
            {
                string stubLog = Path.Combine(app, "stubs.log");
                Environment.SetEnvironmentVariable("CYSAZO_STUB_LOG", stubLog);
                string signed = ReadDevice(mf, mc, WriteDevice(app, "4711000123", true));
                string unsigned = ReadDevice(mf, mc, WriteDevice(app, "4711000456", false));

                // the device got two time frames each from the radio clock's time
                foreach (string output in new[] { signed, unsigned })
                {
                    Assert.Contains("<- Zeit 2:", output);
                    Assert.DoesNotContain("erwartet)", output);
                }
                Assert.Contains("kernel32 SetLocalTime", File.ReadAllText(stubLog));

                string wd = Priv.Get<string>(mf, "_PATH2WD");
                string sn = Priv.Get<string>(mf, "_PATH2WDSN");
                string us = Priv.Get<string>(mf, "_PATH2WDUS");
                string wFile = Directory.GetFiles(wd, "w00705*_01234.d00").Single();
                string kw = Path.GetFileName(wFile).Substring(6, 2);
                Assert.True(File.Exists(Path.Combine(us, "u00705" + kw + "_01234_4711000123.pdf")));
                // an unsigned strip gives no week: its PDF is named before the week is asked
                Assert.True(File.Exists(Path.Combine(us, "u00705XX_01234_4711000456.pdf")));
                foreach (string pdf in Directory.GetFiles(us, "u00705*.pdf"))
                {
                    Assert.Equal(1, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).PageCount);
                }

                string[] signedLines = File.ReadAllLines(Path.Combine(sn, Path.GetFileNameWithoutExtension(wFile) + "_4711000123.d00"));
                string[] unsignedLines = File.ReadAllLines(Path.Combine(sn, Path.GetFileNameWithoutExtension(wFile) + "_4711000456.d00"));
                Assert.Equal(2, signedLines.Count(l => l.StartsWith("3")));
                Assert.DoesNotContain(unsignedLines.Skip(1), l => l.StartsWith("3") || l.StartsWith("**"));

                string[] merged = File.ReadAllLines(wFile);
                Assert.StartsWith("** Erstellt mit SOLROZA-Clubabschlag", merged[0]);
                Assert.Equal("101234002" + "Max Mustermann".PadRight(20) + new string('0', 16), merged[1]);
                Assert.Equal(new[] { "2012341", "2012342" }, merged.Where(l => l.StartsWith("2")).Select(l => l.Substring(0, 7)));
                Assert.Contains(merged, l => l.StartsWith("301234D 2401230567") && l.Contains("04A1B2C3FF*0001;DV-0123-24-567;"));
                Assert.Contains(merged, l => l.StartsWith("301234D 2401231204") && l.EndsWith(";V"));
                Assert.Equal(3, merged.Skip(1).Count(l => l.StartsWith("**")));

                string bgLog = File.ReadAllText(Path.Combine(Priv.Get<string>(mf, "_LOGPATH"), "bg.log"));
                Assert.StartsWith("bg.log: Erstellt am", bgLog);
                Assert.Contains("4711000123;", bgLog);
                Assert.Contains("4711000456;", bgLog);

                UiThread.Run(() =>
                {
                    var rows = Priv.Get<ListView>(mf, "lvInfo").Items.Cast<ListViewItem>().ToList();
                    Assert.Equal(new[] { "4711000123", "4711000456" }, rows.Select(r => r.SubItems[3].Text).OrderBy(s => s));
                    Assert.All(rows, r => Assert.Equal(new[] { "Hannover", "Max Mustermann", "007 05 01 234" },
                        new[] { r.SubItems[2].Text, r.SubItems[4].Text, r.SubItems[5].Text }));
                });
            });
        }

        /// <summary>
        /// The strip as DoPrint reads it: knock-in and knock-off times with their signatures, the
        /// bird rows (rows longer than 75 characters with a running number; the signature only on
        /// a row of exactly 78), the flight month from the first bird's day, and the breeder,
        /// serial number and release place that name the PDF; time lines with blanks around them
        /// read alike.
        /// </summary>
        [Fact]
        public void Strip_TimesSignaturesBirdRowsAndPdfName()
        {
            StartTests.NewAppData();
            MainForm mf = Module(Path.Combine(Path.GetTempPath(), "wineltav"));
            UiThread.Run(() =>
            {
                string pdf = ReadStrip(mf, SignedStrip("007"));
                Assert.Equal("13.06.2026 19:00:00", Priv.Get<string>(mf, "sPrintAnschlag"));
                Assert.Equal("KL", Priv.Get<string>(mf, "sPrintAnschlagSign"));
                Assert.Equal("14.06.2026 18:30:05 / 14.06.2026 18:30:06", Priv.Get<string>(mf, "sPrintAbschlag"));
                Assert.Equal("MN", Priv.Get<string>(mf, "sPrintAbschlagSign"));
                Assert.Equal("18:30:05", Priv.Get<string>(mf, "sAbschlagZeit"));

                var birds = Priv.Get<List<clsTauben>>(mf, "taube");
                Assert.Equal(new[] { "0001|DV-0123-24-567|04A1B2C3|!|AB", "0002|DV-0123-24-1204|04A1B2D7|V|CD", "0003|DV-0456-23-88|04A1C011|!|" },
                    birds.Select(t => string.Join("|", t.rfg, t.ring, t.el, t.status, t.signatur)));
                Assert.Equal(3, Priv.Get<int>(mf, "iEinTauben"));
                Assert.Equal("06", Priv.Get<string>(mf, "sFlugTagMon"));
                Assert.Equal("14.06." + DateTime.Now.Year, Priv.Get<string>(mf, "sFlugDatum"));

                Assert.Equal("007 05 01 234", Priv.Get<string>(mf, "sPrintZnr"));
                Assert.Equal("QX", Priv.Get<string>(mf, "sPrintZnrSign"));
                Assert.Equal("Hannover", Priv.Get<string>(mf, "sPrintAufOrt"));
                string kw = mf._cHelp.FlugKW("14.06." + DateTime.Now.Year);
                Assert.Equal(Path.Combine(Priv.Get<string>(mf, "_PATH2WDUS"), "u00705" + kw + "_01234_4711000123.pdf"), pdf);
                Assert.True(File.Exists(pdf));

                // time lines with blanks around them give the same times and signatures
                Priv.Call(mf, "ClearVars");
                Priv.Get<RichTextBox>(mf, "rtfPrint").Text = string.Join("\r\n", SignedStrip("007").Select((l, i) => i == 14 || i == 15 ? "  " + l + " " : l));
                Assert.True((bool)Priv.Call(mf, "HoleAbschlagZeit"));
                Assert.Equal(new[] { "13.06.2026 19:00:00", "KL", "14.06.2026 18:30:05 / 14.06.2026 18:30:06", "MN" },
                    new[] { "sPrintAnschlag", "sPrintAnschlagSign", "sPrintAbschlag", "sPrintAbschlagSign" }.Select(n => Priv.Get<string>(mf, n)));
                mf.Dispose();
            });
        }

        /// <summary>
        /// W-file records of a signed device (breeder, clock, one record per bird the device
        /// clocked and the strip signed, ring and chip placed, a late bird dated release + 9 days,
        /// the signature lines), then of an unsigned device read next on the same window: breeder
        /// and clock only.
        /// </summary>
        [Fact]
        public void WFile_SignedDeviceGivesBirdRecords_UnsignedDeviceReadNextGivesNone()
        {
            StartTests.NewAppData();
            MainForm mf = Module(Path.Combine(Path.GetTempPath(), "wineltav"));
            UiThread.Run(() =>
            {
                string[] signed = WFile(mf, SignedStrip("007"));
                Assert.Equal("101234003" + "Max Mustermann".PadRight(20) + new string('0', 16), signed[1]);
                Assert.Equal("2012341" + Uhrensatz + "1", signed[2]);
                Assert.Equal("301234D 2401230567 11406110213        " + new string('0', 44) + "04A1B2C3FF*0001;DV-0123-24-567;AB;!", signed[3]);
                Assert.Equal("301234D 2401231204 12306110440V       " + new string('0', 44) + "04A1B2D7FF*0002;DV-0123-24-1204;CD;V", signed[4]);
                Assert.Equal(new[] { "**114.06.26;18:30:05;QX;4711000123 - T0004711", "**113.06.2026 19:00:00;KL", "**114.06.2026 18:30:05 / 14.06.2026 18:30:06;MN" },
                    signed.Skip(5).Where(l => l != ""));

                // the next device: TfaInit clears the state of the last one
                Priv.Call(mf, "ClearVars");
                string[] unsigned = WFile(mf, UnsignedStrip("007"));
                Assert.Equal(new[] { "101234000" + "Max Mustermann".PadRight(20) + new string('0', 16), "2012341" + Uhrensatz + "1", "" }, unsigned.Skip(1));

                // a breeder number too short for the records: false, so the caller shows its error
                Priv.Set(mf, "sBgZuechterNr", "0007");
                Assert.False((bool)Priv.Call(mf, "ErstelleSatzart"));
                mf.Dispose();
            });
        }

        /// <summary>
        /// Two devices of one breeder and week: their per-device W-files (unsigned ones end in an
        /// empty line) merge into the week's file with the bird counts added and the clocks
        /// numbered in turn.
        /// </summary>
        [Fact]
        public void Merge_TwoUnsignedDevicesOfOneBreeder_OneFileWithBothClocks()
        {
            StartTests.NewAppData();
            MainForm mf = Module(Path.Combine(Path.GetTempPath(), "wineltav"));
            UiThread.Run(() =>
            {
                string sn = Priv.Get<string>(mf, "_PATH2WDSN");
                string head = "** Erstellt mit SOLROZA-Clubabschlag - Version: 1.0.6.106 **";
                File.WriteAllLines(Path.Combine(sn, "w0070524_01234_4711000123.d00"), new[] { head, "101234002Max Mustermann      0000000000000000", "2012341" + Uhrensatz + "1", "" });
                File.WriteAllLines(Path.Combine(sn, "w0070524_01234_4711000456.d00"), new[] { head, "101234001Max Mustermann      0000000000000000", "2012341" + Uhrensatz + "1", "" });
                string target = Path.Combine(Priv.Get<string>(mf, "_PATH2WD"), "w0070524_01234.d00");

                Assert.True((bool)Priv.Call(mf, "PruefeObZuechterMehrereBgs", "w0070524_01234_4711000456.d00", null));
                var files = Directory.GetFiles(sn).OrderBy(f => f).ToList();
                Assert.True((bool)Priv.Call(mf, "ErstelleNeueWdatei", files, target));

                string[] merged = File.ReadAllLines(target);
                Assert.Equal(head.Replace("1.0.6.106", Priv.Get<clsGetAssemblyInfo>(mf, "_cGAI")._asVersion + "." + Priv.Get<clsGetAssemblyInfo>(mf, "_cGAI")._asBuildNr), merged[0]);
                Assert.Equal(new[] { "101234003Max Mustermann      0000000000000000", "2012341" + Uhrensatz + "1", "2012342" + Uhrensatz + "1" },
                    merged.Skip(1).Where(l => l != ""));
                mf.Dispose();
            });
        }

        /// <summary>
        /// The records of two clocks of one breeder, as the job (clsSolroza) and the merge
        /// (clsWDatei) collect them: a serial number is taken once; a bird clocked by both keeps
        /// the earlier arrival, also from day 22 on and across a month's end; a late bird that the
        /// second clock reports, new or already late, and then as valid or unconfirmed, keeps the
        /// late date (release 14.06. + 9 days).
        /// </summary>
        [Fact]
        public void Records_TwoClocks_SerialOnceEarlierArrivalLateDate()
        {
            var wd = new clsWDatei();
            Assert.True(wd.AddSerno("4711000123") && wd.AddSerno("4711000456"));
            Assert.False(wd.AddSerno("4711000456"));

            string abschlag = "14.06.2026 18:30:05 / 14.06.2026 18:30:06";
            Func<string, string, string, string> bird = (chip, zeit, status) =>
                "301234D 2401230567 1" + zeit + new string(' ', 8) + new string('0', 44) + chip + "FF*0001;DV-0123-24-567;AB;" + status;
            void TwoClocks(Func<string, bool> uhr, Func<string, bool> taube, List<string> satz3)
            {
                uhr("2012341" + Uhrensatz + "1");
                taube(bird("04A1B2C3", "2306110000", "!"));
                taube(bird("04A1C011", "3006180000", "!"));
                uhr("2012341" + Uhrensatz + "1");
                taube(bird("04A1B2C3", "2206110000", "!"));
                taube(bird("04A1C011", "0107090000", "!"));
                Assert.Equal(new[] { "2206110000", "3006180000" }, satz3.Select(l => l.Substring(20, 10)));
            }
            var sol = new clsSolroza();
            TwoClocks(sol.AddUhrenSatz, b => sol.AddTaubenSatz(b, abschlag), sol.Satz3);
            TwoClocks(wd.AddUhrenSatz, b => wd.AddTaubenSatz(b, abschlag), wd.Satz3);

            sol = new clsSolroza();
            sol.AddUhrenSatz("2012341" + Uhrensatz + "1");
            sol.AddUhrenSatz("2012341" + Uhrensatz + "1");
            foreach (string status in new[] { "V", "V", "!", "'" })
            {
                Assert.True(sol.AddTauben(bird("04A1B2D7", "1406110440", status), abschlag, status));
                Assert.Equal("2306110440", sol.Satz3VTaube.Single().Substring(20, 10));
            }
        }

        /// <summary>
        /// In module mode a strip of a breeder of another club (RegV 008, the caller is 007 05) is
        /// refused: a warning, no PDF, no W-file, and the window waits for the next device.
        /// </summary>
        [Fact]
        public void ForeignBreeder_ModuleMode_RefusedWithoutFiles()
        {
            StartTests.NewAppData();
            MainForm mf = Module(Path.Combine(Path.GetTempPath(), "wineltav"));
            UiThread.Run(() =>
            {
                string text = string.Join("\r\n", SignedStrip("008"));
                Priv.Set(mf, "bIsTfa", true);
                Priv.Set(mf, "sBgDaten", "40 " + Hex(text) + "90 ");
                Priv.Set(mf, "sRecvPrintHex", Hex(text));
                Priv.Get<RichTextBox>(mf, "rtfPrint").Text = text;
                Priv.Call(mf, "DoPrint");

                Assert.True(Dialogs.SawText("CLUB-Abschlag bei Fremdzüchtern nicht möglich!"));
                Assert.Empty(Directory.GetFiles(Priv.Get<string>(mf, "_PATH2WD"), "*.*", SearchOption.AllDirectories));
                Assert.Equal("", Priv.Get<RichTextBox>(mf, "rtfPrint").Text);
                Assert.True(Priv.Get<bool>(mf, "bWaitForBg"));
                mf.Dispose();
            });
        }

        private const string Uhrensatz = "00011900001306140626183005";

        private static string[] SignedStrip(string regv)
        {
            return new[]
            {
                "", "Uhrenstreifen", "Datum   : 14.06.26", "Uhrzeit : 18:30:05",
                ("Code-Nr.: " + regv + " 05 01 234  4711000123/T0004711").PadRight(76) + "QX",
                "Name    : Max Mustermann", "Ser.-Nr.: 4711000123", "Auflassort: Hannover", "", "", "", "", "", "",
                "ANSCHLAGZEIT:  13.06.2026 19:00:00".PadRight(76) + "KL",
                "ABSCHLAGZEIT: 14.06.2026 18:30:05 / 14.06.2026 18:30:06".PadRight(76) + "MN",
                "Nr.  Ring            Chip     Ankunft",
                "0001 DV-0123-24-567  04A1B2C3 14 11:02:13".PadRight(62) + "!".PadRight(14) + "AB",
                "0002 DV-0123-24-1204 04A1B2D7 14 11:04:40".PadRight(62) + "V".PadRight(14) + "CD",
                "0003 DV-0456-23-88   04A1C011 14 11:30:00".PadRight(62) + "!".PadRight(15),
                "",
            };
        }

        private static string[] UnsignedStrip(string regv)
        {
            return SignedStrip(regv).Select(l => l.Length > 75 ? l.Substring(0, 63).TrimEnd() : l).ToArray();
        }

        private static string Hex(string text)
        {
            return new clsHelpers().ByteArrayToHexString(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>DoPrint's steps on a received strip up to the PDF; returns the PDF's path.</summary>
        private static string ReadStrip(MainForm mf, string[] strip)
        {
            string text = string.Join("\r\n", strip);
            Priv.Get<RichTextBox>(mf, "rtfPrint").Text = text;
            Priv.Set(mf, "sRecvPrintHex", Hex(text));
            Priv.Set(mf, "iPrintCopies", 0);
            if (strip[4].Length > 75)
            {
                Priv.Set(mf, "bWithSignatur", true);
            }
            Assert.True((bool)Priv.Call(mf, "HoleAbschlagZeit"));
            if (Priv.Get<bool>(mf, "bWithSignatur"))
            {
                Assert.True((bool)Priv.Call(mf, "HoleSignaturDaten"));
                Priv.Set(mf, "sFlugTagMon", typeof(MainForm).GetMethod("GetFlugMonat", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(mf, null));
            }
            return (string)Priv.Call(mf, "CreatePdfFile");
        }

        /// <summary>
        /// A device's W-file: the strip read as DoPrint does, the device memory as LeseBgDaten
        /// leaves it (clock record, flight data of three clocked birds, assignments of four),
        /// then SolrozaAuslesen's HoleVbRinge and ErstelleSatzart and the file.
        /// </summary>
        private static string[] WFile(MainForm mf, string[] strip)
        {
            ReadStrip(mf, strip);
            Priv.Set(mf, "sBgZuechterNr", "00070501234");
            Priv.Set(mf, "sBgZuechter", "Max Mustermann");
            Priv.Set(mf, "sBgSn", "4711000123");
            Priv.Set(mf, "sBgTransponder", "T0004711");
            Priv.Set(mf, "sBgUhrensatz", Uhrensatz);
            Priv.Set(mf, "sEinTauben", Priv.Get<int>(mf, "iEinTauben").ToString());
            var fd = Priv.Get<List<string>>(mf, "lstFlugDaten");
            fd.Add("04A1B2C3" + "11021314" + new string('0', 45) + "0000000" + "0");
            fd.Add("04A1B2D7" + "11044014" + new string('0', 45) + "1000000" + "0");
            fd.Add("04A1C099" + "11500014" + new string('0', 45) + "0000000" + "0");
            Priv.Get<List<string>>(mf, "lstZuordnung").AddRange(new[] { "04A1B2C3D012324567", "04A1B2D7D0123241204", "04A1C011D04562388", "04A1C099D04562399" });
            Assert.True((bool)Priv.Call(mf, "HoleVbRinge"));
            Assert.True((bool)Priv.Call(mf, "ErstelleSatzart"));
            string file = Path.Combine(Priv.Get<string>(mf, "_PATH2WD"), "w.d00");
            Assert.True(mf.solroza.CreateWDatei(file, "1.0.6", "** Kopf **"));
            mf.solroza = new clsSolroza();
            return File.ReadAllLines(file);
        }

        /// <summary>
        /// A module-mode MainForm of club 007 05 (arguments RegV 7, RV 5, the port, the exchange
        /// folder, -ab), the arguments taken over by the program's own check.
        /// </summary>
        internal static MainForm Module(string dir, string port = "3")
        {
            return UiThread.Run(() =>
            {
                var mf = new MainForm(new[] { "7", "5", port, "-" + dir, "-ab" });
                mf.sClubRegvNr = "007";
                mf.sClubRvNr = "05";
                Assert.True(mf.PruefeWinEltavArgs(out string[] _));
                return mf;
            });
        }

        /// <summary>
        /// The window shown without its start checks (MainFormShown: licence, ports, time
        /// server): the test begins behind the licence check. Shown, it is one of the open forms
        /// whose ports SerialHost's pump serves.
        /// </summary>
        internal static void ShowBehindLicence(MainForm mf)
        {
            SerialPump.Start();
            UiThread.Run(() =>
            {
                typeof(Form).GetEvent("Shown").RemoveEventHandler(mf, Delegate.CreateDelegate(typeof(EventHandler), mf, "MainFormShown"));
                mf.Show();
            });
        }

        /// <summary>The module window of club 007 05 shown behind the licence check, with ports.</summary>
        internal static MainForm ModuleBehindLicence(string port, string dir)
        {
            MainForm mf = Module(dir, port);
            ShowBehindLicence(mf);
            UiThread.Run(() => mf._bHasComPorts = true);
            return mf;
        }

        /// <summary>
        /// A module window of club 007 05 shown behind the licence check, its radio clock (the
        /// stand-in) found by the program's search and its device port opened by PortOpenCom, as
        /// the port dialog frmModSelCom does; the job gets the window, the device's port pair,
        /// a fresh settings folder and the caller's exchange folder.
        /// </summary>
        internal static void WithModule(Action<MainForm, PortPair, string, string> job)
        {
            string app = StartTests.NewAppData();
            string dir = Path.Combine(app, "wineltav");
            using (var fu = new PortPair("funkuhr"))
            using (var mc = new PortPair("adapter"))
            using (StubProcess.Python("funkuhr.py", fu.Device))
            {
                MainForm mf = AbschlagTests.ModuleBehindLicence(mc.Program, dir);
                try
                {
                    UiThread.Run(() =>
                    {
                        // no printout: the tests need no printer (README "Printing" for tries)
                        Priv.Set(mf, "iPrintCopies", 0);
                        mf._cCom._aAvailablePorts = new[] { fu.Program };
                        Priv.Call(mf, "SucheFunkuhr", false);
                        Assert.True(mf._cUhr.fuGueltig);
                        mf.PortOpenCom();
                    });
                    job(mf, mc, app, dir);
                }
                finally
                {
                    UiThread.Run(() =>
                    {
                        mf.PortOpenCom();
                        mf.Dispose();
                    });
                }
            }
        }

        /// <summary>
        /// Plugs a device in (starts the stand-in), answers the time-zone dialog and the flight
        /// week question as a user would, presses the device's key when the program asks to start
        /// the Club-Abschlag on it, and waits until the program has written the device's data.
        /// Returns what the stand-in reported.
        /// </summary>
        internal static string ReadDevice(MainForm mf, PortPair mc, string data)
        {
            string sn = Path.GetFileNameWithoutExtension(data);
            string org = Path.Combine(mf.aWinEltavArgs[3], "org");
            Dialogs.OnForm = f =>
            {
                if (f is frmZeitZone || f is frmFlugKw)
                {
                    f.Close();
                    return true;
                }
                return false;
            };
            using (var bg = StubProcess.Python("bediengeraet.py", mc.Device, data, "--key", "stdin"))
            {
                Func<string> why = () => bg.Output + string.Join("\n", Dialogs.Seen);
                Check(UiThread.WaitFor(() => Application.OpenForms.OfType<MsgBox>().Any(), 20000), why);
                bg.PressKey();
                Check(bg.WaitForExit(60000), why);
                Check(UiThread.WaitFor(() => Directory.Exists(org) && Directory.GetFiles(org).Any(
                    f => File.ReadAllText(f).StartsWith("0" + sn)), 20000), why);
                return bg.Output;
            }
        }

        private static void Check(bool ok, Func<string> why)
        {
            if (!ok)
            {
                Assert.Fail(why());
            }
        }

        /// <summary>Data file of a device of breeder 007 05 01 234 with three birds, two clocked.</summary>
        internal static string WriteDevice(string dir, string sn, bool signed)
        {
            string path = Path.Combine(dir, sn + ".json");
            File.WriteAllText(path, "{\"regv\": \"007\", \"rv\": \"05\", \"verein\": \"01\", \"mitglied\": \"234\","
                + " \"name\": \"Max Mustermann\", \"seriennummer\": \"" + sn + "\", \"transponder\": \"T0004711\","
                + " \"auflassort\": \"Hannover\", \"signiert\": " + (signed ? "true" : "false") + ", \"tauben\": ["
                + " {\"ring\": \"DV-0123-24-567\", \"chip\": \"04A1B2C3\", \"ankunft\": \"11:02:13\"},"
                + " {\"ring\": \"DV-0123-24-1204\", \"chip\": \"04A1B2D7\", \"ankunft\": \"11:04:40\", \"status\": \"V\"},"
                + " {\"ring\": \"DV-0456-23-88\", \"chip\": \"04A1C011\"}]}");
            return path;
        }
    }

    /// <summary>
    /// A serial port pair (socat): the program opens Program, a stand-in Device. The names hold
    /// no '-' (the module arguments drop it).
    /// </summary>
    public sealed class PortPair : IDisposable
    {
        public readonly string Program;
        public readonly string Device;
        private readonly Process socat;

        public PortPair(string name)
        {
            Program = Path.Combine(Path.GetTempPath(), "cysazo" + name + Guid.NewGuid().ToString("N"));
            Device = Program + "stub";
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Program + " pty,raw,echo=0,link=" + Device) { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(Program) && File.Exists(Device)); i++)
            {
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            if (!socat.HasExited)
            {
                socat.Kill();
            }
            socat.Dispose();
        }
    }

    /// <summary>A stand-in of stubs/ run with python3; its output is kept for failure messages.</summary>
    public sealed class StubProcess : IDisposable
    {
        private readonly Process p;
        private readonly StringBuilder output = new StringBuilder();

        private StubProcess(string script, string[] args)
        {
            var psi = new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", script) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            p = new Process { StartInfo = psi };
            p.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            p.ErrorDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
        }

        public static StubProcess Python(string script, params string[] args)
        {
            return new StubProcess(script, args);
        }

        /// <summary>The repository root (the folder holding CysaZo.csproj).</summary>
        public static string Root
        {
            get
            {
                string d = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(d, "CysaZo.csproj")))
                {
                    d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
                }
                return d;
            }
        }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        public void PressKey()
        {
            p.StandardInput.WriteLine();
            p.StandardInput.Flush();
        }

        public bool WaitForExit(int ms)
        {
            return p.WaitForExit(ms);
        }

        public void Dispose()
        {
            if (!p.HasExited)
            {
                p.Kill();
            }
            p.WaitForExit(2000);
            p.Dispose();
        }
    }
}
