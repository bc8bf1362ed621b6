using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using PdfSharp.Pdf.IO;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>
    /// Einsatzliste (exchange B, notes B 2.1) from new and old devices, the list PDFs (notes C 1 C)
    /// and the Einsatz overview per club and day (notes D 1 D).
    /// </summary>
    public class EinsatzTests
    {
        /// <summary>
        /// The job: in mode Einsatzliste a new device of club 01 and an old device of club 02,
        /// played by the device stand-in on a port pair, print their lists through the program's
        /// own receive path. Each gives its PDF, and the overview of the day lists both under
        /// their clubs and is saved with the day.
        /// </summary>
        [Fact]
        public void Einsatzliste_NewAndOldDeviceOfTwoClubs_PdfsAndOverviewOfTheDay()
        {
            string app = StartTests.NewAppData();
            using (var paar = new PortPair("einsatz"))
            {
                MainForm mf = Shown(Einsatz(Path.Combine(app, "wineltav"), paar.Program));
                try
                {
                    UiThread.Run(() =>
                    {
                        Assert.True(mf._bDoEinsatzListe);
                        // the user's list timeout (Timeout Einsatzliste) ends the old device's list;
                        // no printouts (Anzahl Ausdrucke 0): the test needs no printer
                        Priv.Set(mf, "iTimerEinsatz", 1000);
                        Priv.Set(mf, "iPrintCopies", 0);
                        mf._bHasComPorts = true;
                        mf.PortOpenCom();
                    });
                    string el = Priv.Get<string>(mf, "_PATH2EL");
                    Geraet(paar, Daten(app, "01", "234", "4711000123", false));
                    Check(UiThread.WaitFor(() => Directory.GetFiles(el, "0070501234_4711000123_*.pdf").Any(), 20000), "PDF neues BG");
                    Geraet(paar, Daten(app, "02", "117", "4711000789", true));
                    Check(UiThread.WaitFor(() => Directory.GetFiles(el, "0070502117_4711000789_*.pdf").Any(), 20000), "PDF altes BG");

                    foreach (string pdf in Directory.GetFiles(el, "*.pdf"))
                    {
                        Assert.Equal(1, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).PageCount);
                    }
                    string[] rows = Eintraege(mf, DateTime.Now).Select(e => string.Join(";", e.Elements().Select(x => x.Value.Trim()))).ToArray();
                    Assert.Equal(new[]
                    {
                        "Max Mustermann;007 05 01 234;4711000123;3;0001 DV-0123-24-567  04A1B2C3;Hannover;MC",
                        "Max Mustermann;007 05 02 117;4711000789;3;001 DV-0123-24-567  04A1B2C3;;BG",
                    }, rows);
                    string info = UiThread.Run(() => Priv.Get<RichTextBox>(mf, "rtfEinsatzInfo").Text);
                    Assert.True(info.IndexOf("Verein 01") < info.IndexOf("01 234") && info.IndexOf("01 234") < info.IndexOf("Verein 02")
                        && info.IndexOf("Verein 02") < info.IndexOf("02 117"), info);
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
        /// The list's title decides: a new device's list with another title than Einsatzliste
        /// is only printed after the question (answered No: nothing), an old device's is refused;
        /// neither gives a PDF or an overview entry.
        /// </summary>
        [Fact]
        public void ListTitle_NotEinsatzliste_AskedOrRefusedWithoutPdf()
        {
            StartTests.NewAppData();
            MainForm mf = Shown(Einsatz(Path.Combine(Path.GetTempPath(), "wineltav")));
            UiThread.Run(() =>
            {
                Priv.Set(mf, "iPrintCopies", 0);
                Dialogs.Answer("Möchten Sie die Ankunftsliste ausdrucken?", DialogResult.No);
                Liste(mf, NeueListe("Ankunftsliste", "01", "234"), false);
                Assert.True(Dialogs.SawText("Möchten Sie die Ankunftsliste ausdrucken?"));
                Liste(mf, AlteListe("Ankunftsliste", "02", "117"), true);
                Assert.True(Dialogs.SawText("Nur die Einsatzliste wird gedruckt und gespeichert!"));

                Assert.Empty(Directory.GetFiles(Priv.Get<string>(mf, "_PATH2EL")));
                Assert.Empty(Directory.GetFiles(Priv.Get<string>(mf, "_PATH2EINUEBER"), "einsatz_*"));
                mf.Dispose();
            });
        }

        /// <summary>
        /// A new device's list (ends 0D 0A 90) and an old device's (ends 20 2D 0C, signed here
        /// at column 79, or right after a longer row; a title line of the bare title is taken): PDF
        /// named after breeder and serial number, and an overview entry with the device type
        /// (MC / BG), the count and the first bird each list gives.
        /// </summary>
        [Fact]
        public void NewAndOldDevice_PdfAndEntryWithTypeCountAndFirstBird()
        {
            StartTests.NewAppData();
            MainForm mf = Shown(Einsatz(Path.Combine(Path.GetTempPath(), "wineltav")));
            UiThread.Run(() =>
            {
                Priv.Set(mf, "iPrintCopies", 0);
                Liste(mf, NeueListe("Einsatzliste", "01", "234"), false);
                string[] alt = Liste(mf, AlteListe("Einsatzliste", "02", "117"), true);
                Assert.Equal(79, alt[10].Length);
                Assert.Matches("^001 DV-0123-24-567   04A1B2C3 +[A-Za-z]{2}$", alt[10]);
                // a title line of just "Einsatzliste", a row wider than the signature column
                string[] alt2 = Liste(mf, AlteListe("Einsatzliste", "03", "118").Select((z, i) => i == 5 ? "  Einsatzliste" : i == 10 ? z.PadRight(80) : z).ToArray(), true);
                Assert.Equal(82, alt2[10].Length);
                Assert.Matches("^001 DV-0123-24-567   04A1B2C3 +[A-Za-z]{2}$", alt2[10]);

                string el = Priv.Get<string>(mf, "_PATH2EL");
                Assert.Single(Directory.GetFiles(el, "0070501234_4711000123_*.pdf"));
                Assert.Single(Directory.GetFiles(el, "0070502117_4711000789_*.pdf"));
                Assert.Single(Directory.GetFiles(el, "0070503118_4711000789_*.pdf"));
                var e = Eintraege(mf, DateTime.Now).ToDictionary(x => (string)x.Element("znr"));
                Assert.Equal(new[] { "MC", "3", "0001 DV-0123-24-567  04A1B2C3", "Hannover" },
                    new[] { "mctyp", "anz", "erste", "ort" }.Select(n => (string)e["007 05 01 234"].Element(n)));
                Assert.Equal(new[] { "BG", "3", "001 DV-0123-24-567   04A1B2C3" },
                    new[] { "mctyp", "anz", "erste" }.Select(n => ((string)e["007 05 02 117"].Element(n)).TrimEnd()));
                mf.Dispose();
            });
        }

        /// <summary>
        /// The CRC-32 that seeds an old device's signatures: the same value whether the bytes come
        /// in one block, in several or from an offset into the buffer.
        /// </summary>
        [Fact]
        public void Crc32_OneBlockSeveralBlocksAndOffset_SameValue()
        {
            var crc = (System.Security.Cryptography.HashAlgorithm)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("CysaZo.ClsChecksum"));
            byte[] b = Encoding.ASCII.GetBytes("xx123456789");
            Assert.Equal("CB-F4-39-26", BitConverter.ToString(crc.ComputeHash(b, 2, 9)));
            crc.TransformBlock(b, 2, 4, null, 0);
            crc.TransformFinalBlock(b, 6, 5);
            Assert.Equal("CB-F4-39-26", BitConverter.ToString(crc.Hash));
            Assert.Equal("cbf43926", (string)crc.GetType().GetMethod("CRC32OfString").Invoke(crc, new object[] { "123456789" }));
        }

        /// <summary>
        /// The overview of the day as an earlier run left it: shown per club (sorted, named from
        /// the clubs list, subtotals) at the start, with each entry's release place kept when it
        /// is saved again; choosing another day shows that day and prints it, and leaves the
        /// first day's file as it was.
        /// </summary>
        [Fact]
        public void Overview_PerClubAndDay_ReleasePlaceKeptAndAnotherDayChosen()
        {
            StartTests.NewAppData();
            MainForm mf = Einsatz(Path.Combine(Path.GetTempPath(), "wineltav"));
            DateTime heute = DateTime.Now, gestern = heute.AddDays(-1);
            string dir = Priv.Get<string>(mf, "_PATH2EINUEBER");
            Tagesdatei(dir, heute, "Erika Musterfrau;007 05 02 117;4711000789;2;BG;", "Max Mustermann;007 05 01 234;4711000123;3;MC;Hannover",
                "Hans Beispiel;007 05 01 301;4711000555;4;MC;Hannover");
            Tagesdatei(dir, gestern, "Otto Normal;007 05 03 555;4711000999;6;MC;Kassel");
            File.WriteAllText(Path.Combine(dir, "einsatztage.xml"), new XElement("Data", new[] { gestern, heute }.Select(
                d => new XElement("EINSATZTAG", new XElement("datum", d.ToString("yyyy-MM-dd"))))).ToString());
            Shown(mf);
            UiThread.Run(() =>
            {
                var tag = Priv.Get<ComboBox>(mf, "cboEinTag");
                var info = Priv.Get<RichTextBox>(mf, "rtfEinsatzInfo");
                Assert.Equal(new[] { heute.ToString("dd.MM.yyyy"), gestern.ToString("dd.MM.yyyy") }, tag.Items.Cast<string>());
                Assert.Equal(heute.ToString("dd.MM.yyyy"), tag.Text);
                string[] zeilen = info.Text.Split('\n').Select(z => z.Trim()).Where(z => z != "" && !z.StartsWith("-") && !z.StartsWith("=")).ToArray();
                Assert.Equal(new[] { "Verein 01", "01 234     Max Mustermann                3", "01 301     Hans Beispiel                 4",
                    "gesamt Verein:                7", "Verein 02", "02 117     Erika Musterfrau              2", "gesamt Verein:                2",
                    "GESAMT:                9" }, zeilen);
                // saved again at the start: the release place is still there
                Assert.Equal(new[] { "Hannover", "Hannover", "" }, Eintraege(mf, heute).Select(e => (string)e.Element("ort")));

                mf.listVerein.Add(new clsVerein { vnr = "03", vname = "RV-Club Musterstadt" });
                tag.SelectedIndex = 1;
                Assert.StartsWith("RV-Club Musterstadt", info.Text);
                Assert.Contains("03 555     Otto Normal", info.Text);
                Assert.DoesNotContain("01 234", info.Text);
                Priv.Call(mf, "SetEinsatzUebersichPrint");
                string druck = Priv.Get<RichTextBox>(mf, "rtfEinsatzInfoPrint").Text;
                Assert.Contains("Einsatztag: " + gestern.ToString("dd.MM.yyyy"), druck);
                Assert.Contains("03 555     4711000999", druck);
                // printed as btnPrintEinsatzInfo does: a page that holds the text takes all of it
                Priv.Set(mf, "stringToPrint", druck);
                Priv.Set(mf, "iPrintPage", 0);
                using (var bild = new System.Drawing.Bitmap(800, 1200))
                using (var g = System.Drawing.Graphics.FromImage(bild))
                {
                    int zeilenDruck = druck.TrimEnd('\n').Split('\n').Length;
                    float hoehe = Priv.Get<RichTextBox>(mf, "rtfEinsatzInfoPrint").Font.GetHeight(g);
                    var rand = new System.Drawing.Rectangle(50, 50, 700, (int)Math.Ceiling(hoehe * zeilenDruck));
                    var seite = new System.Drawing.Printing.PrintPageEventArgs(g, rand, new System.Drawing.Rectangle(0, 0, 800, 1200), new System.Drawing.Printing.PageSettings());
                    Priv.Call(mf, "DocumentToPrint_PrintPageEinsatzInfo", null, seite);
                    Assert.False(seite.HasMorePages);
                }
                Assert.Equal(new[] { "Kassel" }, Eintraege(mf, gestern).Select(e => (string)e.Element("ort")));
                Assert.Equal(3, Eintraege(mf, heute).Count());
                mf.Dispose();
            });
        }

        /// <summary>A module-mode MainForm of club 007 05 started for the Einsatzliste (argument -ein).</summary>
        private static MainForm Einsatz(string dir, string port = "3")
        {
            return UiThread.Run(() =>
            {
                var mf = new MainForm(new[] { "7", "5", port, "-" + dir, "-ein" });
                mf.sClubRegvNr = "007";
                mf.sClubRvNr = "05";
                return mf;
            });
        }

        /// <summary>
        /// The window shown behind the licence check (it loads the overview of the day), then the
        /// arguments taken over by the program's own check, as MainFormShown does.
        /// </summary>
        private static MainForm Shown(MainForm mf)
        {
            AbschlagTests.ShowBehindLicence(mf);
            UiThread.Run(() => Assert.True(mf.PruefeWinEltavArgs(out string[] _)));
            return mf;
        }

        /// <summary>
        /// A list as the serial handler leaves it when it ends (the text after '@' in rtfEinsatz,
        /// its bytes in sBgDaten: a new device's last byte 0x90, an old device's list ended by the
        /// timeout), then DoPrintEinsatz. Returns the list's lines as DoPrintEinsatz left them.
        /// </summary>
        private static string[] Liste(MainForm mf, string[] zeilen, bool alt)
        {
            string text = string.Join("\r\n", zeilen) + "\r\n" + (alt ? " -\f" : "");
            string[] danach = null;
            var rtf = Priv.Get<RichTextBox>(mf, "rtfEinsatz");
            rtf.Text = text;
            Priv.Set(mf, "sBgDaten", new clsHelpers().ByteArrayToHexString(Encoding.ASCII.GetBytes(text)) + (alt ? "" : "90 "));
            Priv.Set(mf, "bReadBgTimeOut", alt);
            rtf.TextChanged += Keep;
            Priv.Call(mf, "DoPrintEinsatz");
            rtf.TextChanged -= Keep;
            return danach;

            void Keep(object s, EventArgs e)
            {
                danach = rtf.Text == "" ? danach : rtf.Lines;
            }
        }

        /// <summary>A new device's list of breeder 007 05 club/member, three birds, rows signed.</summary>
        private static string[] NeueListe(string titel, string verein, string mitglied)
        {
            return new[]
            {
                "", titel, "Datum   : 13.12.26", "Uhrzeit : 11:30:05",
                ("Code-Nr.: 007 05 " + verein + " " + mitglied + "  4711000123/T0004711").PadRight(76) + "QX",
                "Name    : Max Mustermann", "Ser.-Nr.: 4711000123", "Auflassort: Hannover", "Version : BRD2.0", "",
                "Nr.  Ring            Chip",
                "0001 DV-0123-24-567  04A1B2C3".PadRight(76) + "AB",
                "0002 DV-0123-24-1204 04A1B2D7".PadRight(76) + "CD",
                "0003 DV-0456-23-88   04A1C011".PadRight(76) + "EF",
                "", "Anzahl eingesetzter Tauben: 3", "",
            };
        }

        /// <summary>An old device's list: date, serial number and time, name and code number, title in line 5.</summary>
        private static string[] AlteListe(string titel, string verein, string mitglied)
        {
            return new[]
            {
                "  Datum       : 13.12.26", "  Seriennummer: 4711000789  Uhrzeit: 11:30:05",
                "  Name: " + "Max Mustermann".PadRight(40) + "Code-Nummer: 000705" + verein + mitglied,
                "  Auflassort  : Hannover", "", "  " + titel + " vom 13.12.26", "", "  Nr. Ring            Chip",
                "  " + new string('-', 30), "",
                "001 DV-0123-24-567   04A1B2C3", "002 DV-0123-24-1204  04A1B2D7", "003 DV-0456-23-88    04A1C011",
                "", "  gesetzte Tauben: 3", "",
            };
        }

        /// <summary>The entries of the overview file of that day.</summary>
        private static XElement[] Eintraege(MainForm mf, DateTime tag)
        {
            string file = Path.Combine(Priv.Get<string>(mf, "_PATH2EINUEBER"), "einsatz_007_05_" + tag.ToString("yyyy-MM-dd") + ".xml");
            return XDocument.Load(file).Root.Elements("EINSATZ").ToArray();
        }

        /// <summary>An overview file of a day as SaveEinsatzUebersicht writes it; entries "schlag;znr;mc;anz;mctyp;ort".</summary>
        private static void Tagesdatei(string dir, DateTime tag, params string[] eintraege)
        {
            new XDocument(new XElement("Data", eintraege.Select(e => e.Split(';')).Select(f => new XElement("EINSATZ",
                new XElement("schlag", f[0]), new XElement("znr", f[1]), new XElement("mc", f[2]), new XElement("anz", f[3]),
                new XElement("erste", "0001 DV-0123-24-567  04A1B2C3"), new XElement("ort", f[5]), new XElement("mctyp", f[4])))))
                .Save(Path.Combine(dir, "einsatz_007_05_" + tag.ToString("yyyy-MM-dd") + ".xml"));
        }

        /// <summary>Data file of the device stand-in: breeder 007 05 club/member, three birds set.</summary>
        private static string Daten(string dir, string verein, string mitglied, string sn, bool alt)
        {
            string path = Path.Combine(dir, sn + ".json");
            File.WriteAllText(path, "{\"regv\": \"007\", \"rv\": \"05\", \"verein\": \"" + verein + "\", \"mitglied\": \"" + mitglied + "\","
                + " \"name\": \"Max Mustermann\", \"seriennummer\": \"" + sn + "\", \"transponder\": \"T0004711\","
                + " \"auflassort\": \"Hannover\", \"altes_bg\": " + (alt ? "true" : "false") + ", \"tauben\": ["
                + " {\"ring\": \"DV-0123-24-567\", \"chip\": \"04A1B2C3\"}, {\"ring\": \"DV-0123-24-1204\", \"chip\": \"04A1B2D7\"},"
                + " {\"ring\": \"DV-0456-23-88\", \"chip\": \"04A1C011\"}]}");
            return path;
        }

        /// <summary>Plugs a device in: the stand-in plays its list (mode einsatz) and ends.</summary>
        private static void Geraet(PortPair paar, string daten)
        {
            using (var bg = StubProcess.Python("bediengeraet.py", paar.Device, daten, "--mode", "einsatz", "--key", "0.5"))
            {
                Check(bg.WaitForExit(30000) && bg.Output.Contains("bg: fertig"), bg.Output + string.Join("\n", Dialogs.Seen));
            }
        }

        private static void Check(bool ok, string why)
        {
            if (!ok)
            {
                Assert.Fail(why);
            }
        }
    }
}
