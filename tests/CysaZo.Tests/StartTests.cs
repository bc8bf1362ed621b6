/*
 * Builds fresh temp folders and module-started windows for the other test classes. It also checks
 * that settings saved to config.ini return at the next start, that clicking an overview column
 * sorts it both ways, and that a licence key not made for the club is refused. NewAppData points
 * XDG_CONFIG_HOME at a new folder, under which the program keeps CysaZoDE/config.ini. Every window
 * built after that call shares the folder until NewAppData is called again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CysaZo.Tests
{
    public class StartTests
    {
        internal static string NewDir()
        {
            // A GUID in the name keeps repeated or parallel runs from sharing a folder.
            string dir = Path.Combine(Path.GetTempPath(), "cysazo-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static string NewAppData()
        {
            string dir = NewDir();
            // Process-wide, so it holds for each window built afterwards until the next call.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            return dir;
        }

        /// <summary>A module start (5 arguments) builds the window without the start screen.</summary>
        internal static MainForm NewModule()
        {
            // Built inside UiThread.Run so the form is created on the thread that later handles
            // its calls.
            return UiThread.Run(() => new MainForm(new[] { "7", "5", "3", "-" + Path.GetTempPath(), "-ab" }));
        }

        [Fact]
        public void ConfigIni_WrittenAndReadBackAtNextStart()
        {
            string appData = NewAppData();
            MainForm first = NewModule();
            UiThread.Run(() =>
            {
                first.sClubRegvNr = "007";
                first.sClubRvNr = "05";
                first.sClubRvName = "RV Musterstadt";
                first.sLizenzCode = "00112233445566778899AABB";
                first.bAdapterMitFunkuhr = true;
                Priv.Set(first, "iPrintCopies", 3);
                Priv.Set(first, "ComPortMC", "/dev/ttyUSB0");
                // Written explicitly, because this window is disposed without running the closing
                // handler.
                first.IniDataWrite();
                first.Dispose();
            });
            Assert.True(File.Exists(Path.Combine(appData, "CysaZoDE", "config.ini")));

            // Same settings folder, so the constructor reads the file just written.
            MainForm second = NewModule();
            UiThread.Run(() =>
            {
                Assert.Equal("007", second.sClubRegvNr);
                Assert.Equal("05", second.sClubRvNr);
                Assert.Equal("RV Musterstadt", second.sClubRvName);
                Assert.Equal("00112233445566778899AABB", second.sLizenzCode);
                Assert.True(second.bAdapterMitFunkuhr);
                Assert.Equal(3, Priv.Get<int>(second, "iPrintCopies"));
                Assert.Equal("/dev/ttyUSB0", Priv.Get<string>(second, "ComPortMC"));
                second.Dispose();
            });
        }

        [Fact]
        public void OverviewList_ColumnClickSortsAscendingThenDescending()
        {
            NewAppData();
            MainForm mf = NewModule();
            UiThread.Run(() =>
            {
                ListView lv = Priv.Get<ListView>(mf, "lvInfo");
                // Mono sorts only a list whose window exists, as it does in the shown program.
                Assert.NotEqual(IntPtr.Zero, lv.Handle);
                // Mixed case: a100 must come first ascending, so the sort ignores case.
                foreach (string sn in new[] { "B200", "a100", "C300" })
                {
                    var item = new ListViewItem("13.12.26 10:00:00");
                    item.SubItems.AddRange(new[] { "50", "Ort", sn, "Name", "00705001", "u.pdf", "/tmp" });
                    lv.Items.Add(item);
                }
                Priv.Call(mf, "LvInfoColumnClick", lv, new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "a100", "B200", "C300" }, Column(lv, 3));
                // A second click on the same column reverses the order.
                Priv.Call(mf, "LvInfoColumnClick", lv, new ColumnClickEventArgs(3));
                Assert.Equal(new[] { "C300", "B200", "a100" }, Column(lv, 3));
                mf.Dispose();
            });
        }

        /// <summary>
        /// Reads one column's text from every row, in display order.
        /// </summary>
        private static string[] Column(ListView lv, int col)
        {
            var r = new string[lv.Items.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = lv.Items[i].SubItems[col].Text;
            }
            return r;
        }

        [Fact]
        public void Licence_CodeNotOfThisClub_IsRefused()
        {
            NewAppData();
            MainForm mf = NewModule();
            UiThread.Run(() =>
            {
                mf.sClubRegvNr = "007";
                mf.sClubRvNr = "05";
                // A key not made for club 007/05, so PruefeLizenz returns false, clears
                // _bLizenzVorhanden and marks the title.
                mf.sLizenzCode = "0123456789ABCDEF01234567";
                Assert.False(mf.PruefeLizenz(mf.sLizenzCode));
                Assert.False(Priv.Get<bool>(mf, "_bLizenzVorhanden"));
                Assert.Contains("NICHT LIZENSIERT", mf.Text);
                mf.Dispose();
            });
        }
    }
}
