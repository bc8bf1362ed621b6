using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>Module mode: the caller's arguments, its signal files and the files left for it.</summary>
    public class ModuleTests
    {
        private static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cysazo-mod-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static MainForm NewModule(params string[] args)
        {
            StartTests.NewAppData();
            return UiThread.Run(() => new MainForm(args));
        }

        [Fact]
        public void Arguments_NormalisedAndCheckedAgainstTheClub()
        {
            string parent = NewDir();
            MainForm mf = NewModule("-7", "-5", "-3", "-" + parent + "/Win*Eltav", "-AB", "-0");
            UiThread.Run(() =>
            {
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
                    Assert.True(Priv.Get<bool>(other, "_bDoEinsatzListe"));
                    other.Dispose();
                });
            }
            Assert.True(Dialogs.SawText("BEI REGV ODER RV PRÜFUNG"));
        }

        [Fact]
        public void SignalFiles_ClosePortClosesAndOpenPortReopens()
        {
            string dir = NewDir();
            using (var pair = new PtyPair("/dev/ttyUSB50"))
            {
                MainForm mf = NewModule("-7", "-5", "-/dev/ttyUSB50", "-" + dir, "-ab", "-1");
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

                File.WriteAllText(Path.Combine(dir, "close.port"), "");
                Assert.True(UiThread.WaitFor(() => !sp.IsOpen && !File.Exists(Path.Combine(dir, "close.port")), 6000));
                Assert.Equal(FormWindowState.Minimized, UiThread.Run(() => mf.WindowState));

                File.WriteAllText(Path.Combine(dir, "open.port"), "");
                Assert.True(UiThread.WaitFor(() => sp.IsOpen && !File.Exists(Path.Combine(dir, "open.port")), 6000));
                UiThread.Run(() =>
                {
                    Assert.Equal(FormWindowState.Normal, mf.WindowState);
                    Assert.Equal("/dev/ttyUSB50", sp.PortName);
                    mf.ComPortClose(sp);
                    mf.Dispose();
                });
            }
        }

        [Fact]
        public void OrgFile_HoldsTheDeviceDataForTheCaller()
        {
            string dir = NewDir();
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
                Priv.Call(mf, "OrgDatenAufbereiten", "w0070549_01012.d00");
                mf.Dispose();
            });
            string[] lines = File.ReadAllLines(Path.Combine(dir, "org", "w0070549_01012_org.txt"));
            Assert.Equal(new[] { "0" + "1234567890" + "0705012345" + "ABCD1234",
                "110070501MUSTER", "2F4UHR", "3FD1\tFD2", "4ZO1\tZO2", "5TCA_READY" }, lines);
        }
    }

    /// <summary>A serial port pair made by socat: the program opens Link, the test the other end.</summary>
    internal sealed class PtyPair : IDisposable
    {
        public readonly string Link;
        public readonly string Peer;
        private readonly Process socat;

        public PtyPair(string link)
        {
            Link = link;
            Peer = Path.Combine(Path.GetTempPath(), "peer-" + Path.GetFileName(link));
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " pty,raw,echo=0,link=" + Peer)
            { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(link) && File.Exists(Peer)); i++)
            {
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            if (!socat.HasExited)
            {
                socat.Kill();
            }
            socat.WaitForExit();
        }
    }
}
