/*
 * Drives the main window through its private handlers to check what survives a close and a new
 * start: club data, adapter choice, timeout, the data folder with or without year folders, the
 * club list, and the programs launched from menus. Each test points the settings folder at a fresh
 * temp folder with StartTests.NewAppData. It builds windows on the UI thread through NewWindow or
 * StartTests.NewModule. Dialogs are answered through Dialogs.OnForm or Dialogs.Answer, set up
 * before the call that opens them. Dialogs.OnForm is shared by all tests, so each hook is cleared
 * in a finally block, and bgs.xml and vereine.xml beside the executable are removed around the
 * tests that use them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>
    /// The main window's settings, the data folder, the club list and the menus that hand folders,
    /// files and addresses to other programs.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Folder of the assembly that holds MainForm; the tests put bgs.xml, vereine.xml and the
        /// support program here, beside the program itself.
        /// </summary>
        private static readonly string ExeDir = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
        /// <summary>
        /// Four-digit current year, the name the expected year-folder paths below are built with.
        /// </summary>
        private static readonly string Year = DateTime.Now.ToString("yyyy");

        /// <summary>
        /// The standalone window without the start screen, whose checks (network, time, radio
        /// clock) are no part of these jobs: built as StartTests builds it, then loaded as the
        /// standalone window.
        /// </summary>
        private static MainForm NewWindow()
        {
            return UiThread.Run(() =>
            {
                MainForm mf = StartTests.NewModule();
                // Cleared before MainFormLoad runs, so the load takes its standalone branch rather
                // than the module one the constructor set up.
                mf._bStartAsModul = false;
                Priv.Call(mf, "MainFormLoad", mf, EventArgs.Empty);
                return mf;
            });
        }

        /// <summary>Datei > Beenden, answered Yes: what the window saves when it closes.</summary>
        private static void Close(MainForm mf)
        {
            // Registered before the handler runs, because the confirmation box opens inside it on
            // the UI thread and must find its answer already waiting.
            Dialogs.Answer("wirklich beenden", DialogResult.Yes);
            UiThread.Run(() =>
            {
                Priv.Call(mf, "MainFormFormClosing", mf, new FormClosingEventArgs(CloseReason.UserClosing, false));
                // The closing handler is invoked directly rather than through Close, so the form
                // is disposed here once it has saved.
                mf.Dispose();
            });
        }

        /// <summary>
        /// Creates the folder if needed, writes the text and returns the full path, which tests
        /// reuse to build the paths they expect.
        /// </summary>
        private static string Write(string dir, string name, string text)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), text);
            return Path.Combine(dir, name);
        }

        /// <summary>Answers the folder dialog with the folder and the subfolder question.</summary>
        private static void ChooseDataFolder(MainForm mf, string folder, bool yearFolders)
        {
            // The folder dialog and the year-folder question both open modally inside
            // PbSetPfadUsClick, so their answers must be hooked in before the click; returning
            // false leaves any other form unanswered by this hook.
            Dialogs.OnForm = f =>
            {
                if (f is frmMsgCreateDir)
                {
                    // Yes puts the data below the chosen folder in year folders, No puts
                    // everything straight into it, as the data-folder test checks.
                    f.DialogResult = yearFolders ? DialogResult.Yes : DialogResult.No;
                    return true;
                }
                Button ok = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                // The folder dialog is told apart by its title and an OK button; its SelectedPath
                // was set beforehand, so OK accepts exactly that folder.
                if (f.Text == "Browse For Folder" && ok != null)
                {
                    ok.PerformClick();
                    return true;
                }
                return false;
            };
            try
            {
                UiThread.Run(() =>
                {
                    // Set before the click handler opens the dialog, so the dialog starts on, and
                    // returns, the wanted folder.
                    Priv.Get<FolderBrowserDialog>(mf, "fbDlg").SelectedPath = folder;
                    Priv.Call(mf, "PbSetPfadUsClick", null, EventArgs.Empty);
                });
            }
            finally
            {
                // Cleared even when the call throws, so the hook cannot answer a dialog in a later
                // test.
                Dialogs.OnForm = null;
            }
        }

        /// <summary>
        /// File.Delete does nothing for a missing file, so this runs both before a test and in its
        /// cleanup.
        /// </summary>
        private static void RemoveOverviewFiles()
        {
            File.Delete(Path.Combine(ExeDir, "bgs.xml"));
            File.Delete(Path.Combine(ExeDir, "vereine.xml"));
        }

        [Fact]
        public void Settings_ChangedInTheWindow_AreThereAfterClosingAndStartingAgain()
        {
            string appData = StartTests.NewAppData();
            string data = StartTests.NewDir();
            // a strip of the overview where the first start keeps it, in the application folder
            string usDir = Path.Combine(appData, "CysaZoDE", "wdatei", Year);
            Write(usDir, "u0070550_1501234_A1B2C3.pdf", "%PDF strip");
            // One overview row whose path column names the strip in the application folder; once
            // the data folder changes, the row must follow the copied strip.
            Write(ExeDir, "bgs.xml", "<Data><BG><zeit>13.12.26 10:00:00</zeit><kw>50</kw><ort>Musterort</ort>" +
                "<mc>A1B2C3</mc><schlag>Huber Franz</schlag><nr>0070512</nr><us>u0070550_1501234_A1B2C3.pdf</us>" +
                "<pfad>" + usDir + "</pfad></BG></Data>");
            try
            {
                MainForm first = NewWindow();
                // frmClub and frmDirektAdapter open modally from the two menu handlers below; the
                // hook fills each one and presses its OK from inside.
                Dialogs.OnForm = f =>
                {
                    if (f is frmClub)
                    {
                        // Region 7 and club 5 go in bare and the key in lower case; the second
                        // window expects 007, 05 and the key in upper case.
                        Priv.Get<TextBox>(f, "txtRegV").Text = "7";
                        Priv.Get<TextBox>(f, "txtRv").Text = "5";
                        Priv.Get<TextBox>(f, "txtRvName").Text = "RV Musterstadt";
                        Priv.Get<TextBox>(f, "txtEinsatzstelle").Text = "Vereinsheim Nord";
                        Priv.Get<TextBox>(f, "txtLizenz").Text = "0123456789abcdef01234567";
                        Priv.Call(f, "btnOk_Click", null, EventArgs.Empty);
                        return true;
                    }
                    if (f is frmDirektAdapter)
                    {
                        // Picks rbMitFU, which the second window must show checked again and
                        // report as bAdapterMitFunkuhr.
                        Priv.Get<RadioButton>(f, "rbMitFU").Checked = true;
                        Priv.Call(f, "btnOk_Click", null, EventArgs.Empty);
                        return true;
                    }
                    return false;
                };
                UiThread.Run(() =>
                {
                    Priv.Call(first, "MnuClubClick", null, EventArgs.Empty);
                    Priv.Call(first, "MnuDirektAdapterClick", null, EventArgs.Empty);
                    // A timeout of 9 in the field comes back as iTimerEinsatz 9000, so the program
                    // stores it multiplied by 1000.
                    Priv.Get<NumericUpDown>(first, "numEinTimeOut").Value = 9;
                });
                Dialogs.OnForm = null;
                // no licence key for this club: refused, the port stays closed
                Assert.Contains("NICHT LIZENSIERT", UiThread.Run(() => first.Text));
                Assert.False(UiThread.Run(() => Priv.Get<Button>(first, "btnOpenPort").Enabled));
                // Chosen with year folders, so the strip is copied to data/<year>/uhrenstreifen
                // and the overview row is repointed there.
                ChooseDataFolder(first, data, true);
                Close(first);

                // No new NewAppData call, so this window reads the settings folder the first
                // window saved into on closing.
                MainForm second = NewWindow();
                UiThread.Run(() =>
                {
                    // Traced from the inputs: 7 padded to 007, 5 to 05, and the lower-case key
                    // upper-cased.
                    Assert.Equal(new[] { "007", "05", "RV Musterstadt", "Vereinsheim Nord", "0123456789ABCDEF01234567" },
                        new[] { second.sClubRegvNr, second.sClubRvNr, second.sClubRvName, second.sClubEinsatzstelle, second.sLizenzCode });
                    Assert.True(second.bAdapterMitFunkuhr);
                    Assert.True(Priv.Get<RadioButton>(second, "rbMitFU").Checked);
                    Assert.Equal(9000, second.iTimerEinsatz);
                    Assert.Equal(9, Priv.Get<NumericUpDown>(second, "numEinTimeOut").Value);
                    // The text box keeps the folder as chosen; only the strip path below adds the
                    // year and uhrenstreifen.
                    Assert.Equal(data, Priv.Get<TextBox>(second, "txtPfadUs").Text);
                    string newUs = Path.Combine(data, Year, "uhrenstreifen");
                    Assert.Equal(newUs, second._PATH2WDUS);
                    // the overview row points at the strip copied into the new folder
                    ListView lv = Priv.Get<ListView>(second, "lvInfo");
                    // Column 7 of the single overview row holds the folder of the row's strip
                    // file.
                    Assert.Equal(newUs, Assert.Single(lv.Items.Cast<ListViewItem>()).SubItems[7].Text);
                    Assert.True(File.Exists(Path.Combine(newUs, "u0070550_1501234_A1B2C3.pdf")));
                    second.Dispose();
                });
            }
            finally
            {
                Dialogs.OnForm = null;
                // The overview file sits beside the executable, outside the fresh settings folder,
                // so it must be removed by hand.
                RemoveOverviewFiles();
            }
        }

        [Fact]
        public void DataFolder_WithYearFolders_OrAllInTheFolder_AlsoAfterARestart()
        {
            // Only the fresh settings folder is needed; the paths under test come from the two
            // chosen folders.
            StartTests.NewAppData();
            string flat = StartTests.NewDir();
            string years = StartTests.NewDir();
            MainForm mf = StartTests.NewModule();
            UiThread.Run(() =>
            {
                // With _bCreateSubDirs on, CreateSelectedDirs points the three paths at wdatei,
                // einsatzlisten and uhrenstreifen under <folder>/<year> and creates them.
                Priv.Set(mf, "_bCreateSubDirs", true);
                Priv.Call(mf, "CreateSelectedDirs", years);
                string y = Path.Combine(years, Year);
                Assert.Equal(Path.Combine(y, "wdatei"), mf._PATH2WD);
                Assert.Equal(Path.Combine(y, "einsatzlisten"), mf._PATH2EL);
                Assert.Equal(Path.Combine(y, "uhrenstreifen"), mf._PATH2WDUS);
                Assert.True(Directory.Exists(mf._PATH2WD) && Directory.Exists(mf._PATH2EL) && Directory.Exists(mf._PATH2WDUS));

                // With it off, all three paths are the chosen folder itself.
                Priv.Set(mf, "_bCreateSubDirs", false);
                Priv.Call(mf, "CreateSelectedDirs", flat);
                Assert.Equal(new[] { flat, flat, flat }, new[] { mf._PATH2WD, mf._PATH2EL, mf._PATH2WDUS });
                // Saved so the next module start reads the flat folder choice from config.ini.
                mf.IniDataWrite();
                mf.Dispose();
            });

            // the next start: the Einsatz overview lies in the chosen folder, not beside the
            // working directory
            MainForm next = StartTests.NewModule();
            UiThread.Run(() =>
            {
                Assert.Equal(flat, next._PATH2WDUS);
                Assert.Equal(Path.Combine(flat, "einsatz"), next._PATH2EINUEBER);
                Assert.True(Directory.Exists(next._PATH2EINUEBER));
                // Year folders switched on and saved without choosing a folder again: the third
                // start must put the year between the folder and each subfolder.
                Priv.Set(next, "_bCreateSubDirs", true);
                next.IniDataWrite();
                next.Dispose();
            });
            MainForm third = StartTests.NewModule();
            UiThread.Run(() =>
            {
                Assert.Equal(Path.Combine(flat, Year, "uhrenstreifen"), third._PATH2WDUS);
                Assert.Equal(Path.Combine(flat, Year, "einsatz"), third._PATH2EINUEBER);
                third.Dispose();
            });
        }

        [Fact]
        public void DataFolder_Chosen_CopiesTheData_AndTheFolderInUseIsNotCopiedOntoItself()
        {
            // The first start keeps its data in CysaZoDE under the settings folder, one year
            // folder per kind.
            string appData = Path.Combine(StartTests.NewAppData(), "CysaZoDE");
            string first = StartTests.NewDir();
            string second = StartTests.NewDir();
            // One strip and one W-file in the strip folder and one list in the list folder, each
            // holding text that is checked after copying.
            Write(Path.Combine(appData, "wdatei", Year), "u1.pdf", "strip");
            Write(Path.Combine(appData, "wdatei", Year), "w1.d00", "wfile");
            Write(Path.Combine(appData, "einsatzlisten", Year), "e1.pdf", "list");
            MainForm mf = NewWindow();

            // from the application folder, without year folders: strips, W-files and lists
            // side by side in the chosen folder
            ChooseDataFolder(mf, first, false);
            // The three names, sorted, flattened out of two year folders into one.
            Assert.Equal(new[] { "e1.pdf", "u1.pdf", "w1.d00" },
                Directory.GetFiles(first).Select(Path.GetFileName).OrderBy(n => n).ToArray());

            // from one chosen folder to another: the whole tree but log, backup and config.ini
            Write(Path.Combine(first, "einsatz"), "einsatztage.xml", "<EINSATZTAGE/>");
            // log, backup and config.ini are created only so the assertions below can show the
            // copy leaves them out.
            Write(Path.Combine(first, "log"), "err.log", "log");
            Write(Path.Combine(first, "backup"), "old.pdf", "old");
            Write(first, "config.ini", "[COM]");
            ChooseDataFolder(mf, second, false);
            Assert.Equal("strip", File.ReadAllText(Path.Combine(second, "u1.pdf")));
            Assert.Equal("<EINSATZTAGE/>", File.ReadAllText(Path.Combine(second, "einsatz", "einsatztage.xml")));
            Assert.False(Directory.Exists(Path.Combine(second, "log")));
            Assert.False(Directory.Exists(Path.Combine(second, "backup")));
            Assert.False(File.Exists(Path.Combine(second, "config.ini")));

            // the folder in use chosen again: nothing is copied (a copy onto itself empties the
            // files and throws)
            ChooseDataFolder(mf, second, false);
            // Unchanged contents show no copy of the folder onto itself took place.
            Assert.Equal("strip", File.ReadAllText(Path.Combine(second, "u1.pdf")));
            Assert.Equal("wfile", File.ReadAllText(Path.Combine(second, "w1.d00")));
            UiThread.Run(() => mf.Dispose());
        }

        [Fact]
        public void ClubList_AddDeleteAndAddAgain_IsSavedAndLoadedAtTheNextStart()
        {
            StartTests.NewAppData();
            // Leftover overview and club list files would be loaded by the new window and change
            // the list, so they go first.
            RemoveOverviewFiles();
            // Answered in advance for the delete confirmation that tsmLoeschen_Click raises.
            Dialogs.Answer("Wirklich löschen?", DialogResult.Yes);
            MainForm mf = NewWindow();
            // busy keeps the hook from taking over a second frmVereine.
            bool busy = false;
            Dialogs.OnForm = f =>
            {
                if (!(f is frmVereine) || busy)
                {
                    return false;
                }
                busy = true;
                // Fills number and name and presses the dialog's add button, which checks the
                // number against the list.
                Action<string, string> add = (nr, name) =>
                {
                    Priv.Get<TextBox>(f, "txtVNr").Text = nr;
                    Priv.Get<TextBox>(f, "txtVName").Text = name;
                    Priv.Call(f, "btnAddVerein_Click", null, EventArgs.Empty);
                };
                // run from the dialog's own loop, where its message boxes get their answers
                f.BeginInvoke(new Action(() =>
                {
                    // 7 is stored as 07, so adding 07 next collides with Zugvogel West and is
                    // refused with the message asserted below.
                    add("12", "Brieftaubenverein Nord");
                    add("7", "Zugvogel West");
                    add("07", "Heimatliebe");
                    // the list is sorted by number: 07 is the first row
                    Priv.Set(f, "iLvVereineSelIdx", 0);
                    // Row 0 is 07 Zugvogel West, so deleting it frees number 07, and the next add
                    // of 7 takes it for Heimatliebe Sued.
                    Priv.Call(f, "tsmLoeschen_Click", null, EventArgs.Empty);
                    add("7", "Heimatliebe Sued");
                    Priv.Call(f, "btnClose_Click", null, EventArgs.Empty);
                }));
                return true;
            };
            try
            {
                UiThread.Run(() => Priv.Call(mf, "mnuVereine_Click", null, EventArgs.Empty));
            }
            finally
            {
                Dialogs.OnForm = null;
            }
            // Message seen once, for the refused third add.
            Assert.True(Dialogs.SawText("Die Vereinsnummer ist bereits vorhanden!"));
            UiThread.Run(() => mf.Dispose());

            MainForm next = NewWindow();
            try
            {
                UiThread.Run(() =>
                {
                    // A fresh window reads the saved list back: the refused Heimatliebe and the
                    // deleted Zugvogel West are both gone.
                    Assert.Equal(new[] { "07 Heimatliebe Sued", "12 Brieftaubenverein Nord" },
                        next.listVerein.Select(v => v.vnr + " " + v.vname).ToArray());
                    next.Dispose();
                });
            }
            finally
            {
                RemoveOverviewFiles();
            }
        }

        [Fact]
        public void Menus_HandFoldersFilesAndAddressesToTheirPrograms()
        {
            string root = StubProcess.Root;
            string log = Path.Combine(StartTests.NewDir(), "stubs.log");
            // Stub programs named like the launched ones write one line per call into this file.
            Environment.SetEnvironmentVariable("CYSAZO_STUB_LOG", log);
            string path = Environment.GetEnvironmentVariable("PATH");
            // The opener stub folder comes first on PATH, so it is found before any real opener;
            // ':' is the Unix separator.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "opener") + ":" + path);
            // the build puts the support program beside CysaZo.exe; the test host runs a shadow
            // copy of CysaZo.exe
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TeamViewerQS.exe"), Path.Combine(ExeDir, "TeamViewerQS.exe"), true);
            StartTests.NewAppData();
            MainForm mf = StartTests.NewModule();
            try
            {
                // Its full path is what the viewer line must name.
                string strip = Write(mf._PATH2WDUS, "u0070550_1501234_A1B2C3.pdf", "%PDF strip");
                UiThread.Run(() =>
                {
                    ListView lv = Priv.Get<ListView>(mf, "lvInfo");
                    // Column 6 holds the strip's file name and column 7 its folder; TsmShowUsClick
                    // opens the selected row's file from these.
                    lv.Items.Add(new ListViewItem(new[] { "13.12.26 10:00:00", "50", "Ort", "A1B2C3", "Huber", "0070512",
                        Path.GetFileName(strip), mf._PATH2WDUS }));
                    Priv.Set(mf, "iLvInfoSelIdx", 0);
                    Priv.Call(mf, "TsmShowUsClick", null, EventArgs.Empty);
                    Priv.Call(mf, "MnuShowUsClick", null, EventArgs.Empty);
                    Priv.Call(mf, "MnuEinsatzlistenClick", null, EventArgs.Empty);
                    Priv.Call(mf, "MnuShowWDClick", null, EventArgs.Empty);
                    // F1 opens the help address.
                    Priv.Call(mf, "MainFormKeyUp", mf, new KeyEventArgs(Keys.F1));
                    mf.OpenSupport();
                });
                string[] expected =
                {
                    "xdg-open " + strip,
                    "explorer.exe " + mf._PATH2WDUS,
                    "explorer.exe " + mf._PATH2EL,
                    "explorer.exe " + mf._PATH2WD,
                    "xdg-open " + mf.sHelpUrl,
                    "TeamViewerQS.exe ",
                };
                // Launches run as separate processes, so wait up to 50 × 100 ms = 5 s for as many
                // log lines as expected.
                for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllLines(log).Length >= expected.Length); i++)
                {
                    Thread.Sleep(100);
                }
                // Both sides are sorted because the processes may write in any order.
                Assert.Equal(expected.OrderBy(s => s), File.ReadAllLines(log).OrderBy(s => s));
            }
            finally
            {
                // Restored so later tests launch through the normal PATH.
                Environment.SetEnvironmentVariable("PATH", path);
                UiThread.Run(() => mf.Dispose());
            }
        }
    }
}
