using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>
    /// The update server (stubs/updateserver.py) on a free port of this machine, its certificate
    /// added to Mono's store (cert-sync, as root); the program's https requests for connect.example
    /// reach it through the proxy setting. The cases write the
    /// served version.txt and share the server, as one program run asks one server again and
    /// again.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        public readonly string File;
        private static readonly string Cert = Path.Combine(Path.GetTempPath(), "cysazo-update-cert.pem");
        private readonly Process server;

        public UpdateServer()
        {
            string dir = StartTests.NewDir();
            File = Path.Combine(dir, "config", "clubabschlag", "de", "update", "version.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            server = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(StubProcess.Root, "stubs", "updateserver.py") + "\" --port 0 --dir \"" + dir + "\" --cert " + Cert)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // "update server on 127.0.0.1:PORT, ..."
            string line = server.StandardOutput.ReadLine();
            int port = int.Parse(line.Split(':', ',')[1]);
            // cert-sync makes the store hold exactly the bundle it gets: the system's, and this one
            string bundle = Path.Combine(dir, "bundle.pem");
            System.IO.File.WriteAllText(bundle, System.IO.File.ReadAllText("/etc/ssl/certs/ca-certificates.crt") + System.IO.File.ReadAllText(Cert));
            Process.Start(new ProcessStartInfo("cert-sync", "--quiet " + bundle) { UseShellExecute = false }).WaitForExit();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        public void Serve(string text)
        {
            System.IO.File.WriteAllText(File, text);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = null;
            server.Kill();
        }
    }

    public class UpdateTests : IClassFixture<UpdateServer>
    {
        private readonly UpdateServer server;

        public UpdateTests(UpdateServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Hilfe > Nach Updates suchen: frmUpdate pings solroza.example (the /etc/hosts line that
        /// .ci/run adds), asks the server and shows the newer release; the menu shows
        /// "UPDATE VORHANDEN".
        /// </summary>
        [Fact]
        public void FrmUpdate_NewerRelease_IsShownAndMenuOffersIt()
        {
            server.Serve("version=1.0.7\nbuild=107\ndate=15.03.2019\n");
            StartTests.NewAppData();
            MainForm mf = StartTests.NewModule();
            frmUpdate f = UiThread.Run(() =>
            {
                var u = new frmUpdate(mf);
                u.Show();
                return u;
            });
            // The check runs in Shown; its last text ends with "!".
            Assert.True(UiThread.WaitFor(() => Priv.Get<Label>(f, "lblInfo").Text.EndsWith("!"), 20000));
            UiThread.Run(() =>
            {
                Assert.Equal("Es ist eine neue Version vorhanden!", Priv.Get<Label>(f, "lblInfo").Text);
                Assert.True(Priv.Get<Panel>(f, "pnlNeu").Visible);
                Assert.Equal("1.0.7", Priv.Get<Label>(f, "lblNeuVer").Text);
                Assert.Equal("107", Priv.Get<Label>(f, "lblNeuBuild").Text);
                Assert.Equal("15.03.2019", Priv.Get<Label>(f, "lblNeuVerDatum").Text);
                Assert.True(Priv.Get<ToolStripMenuItem>(mf, "mnuUpdateInfo").Available);
                f.Close();
                mf.Dispose();
            });
        }

        /// <summary>
        /// The program is 1.0.6, build 106 of 30.01.2019. The same version with another build is
        /// an update only when its date is later.
        /// </summary>
        [Fact]
        public void CheckForUpdate_SameVersionOtherBuild_IsUpdateOnlyWhenLater()
        {
            StartTests.NewAppData();
            MainForm mf = StartTests.NewModule();
            UiThread.Run(() =>
            {
                server.Serve("version=1.0.6\nbuild=107\ndate=01.02.2019\n");
                Assert.Equal(new[] { "JA", "1.0.6", "107", "01.02.2019" }, mf.CheckForUpdate());
                Assert.True(mf._bHasUpdates);
                // the server refused the https probe (501): the program asked over https all the same
                Assert.Equal("https://", mf._cNet._sHttp);

                server.Serve("version=1.0.6\nbuild=107\ndate=30.01.2019\n");
                Assert.Equal("NEIN", mf.CheckForUpdate()[0]);
                Assert.False(mf._bHasUpdates);
                mf.Dispose();
            });
        }

        [Fact]
        public void CheckForUpdate_SameOrOlderRelease_IsNoUpdate()
        {
            StartTests.NewAppData();
            MainForm mf = StartTests.NewModule();
            UiThread.Run(() =>
            {
                server.Serve("version=1.0.6\nbuild=106\ndate=30.01.2019\n");
                Assert.Equal(new[] { "NEIN", "1.0.6", "106", "30.01.2019" }, mf.CheckForUpdate());

                mf._bHasUpdates = true;
                server.Serve("version=1.0.5\nbuild=105\ndate=01.12.2018\n");
                Assert.Equal("NEIN", mf.CheckForUpdate()[0]);
                Assert.False(mf._bHasUpdates);
                mf.Dispose();
            });
        }

        /// <summary>
        /// A file that lacks a line or holds no version is an error, not an update; each answer is
        /// closed after reading, so later checks still get a connection to the server.
        /// </summary>
        [Fact]
        public void CheckForUpdate_MalformedFile_IsError()
        {
            StartTests.NewAppData();
            MainForm mf = StartTests.NewModule();
            UiThread.Run(() =>
            {
                foreach (string text in new[] { "version=1.0.7\nbuild=107\n", "version=neu\nbuild=107\ndate=15.03.2019\n", "version=1.0.7\nbuild=107\ndate=15.3.19x\n" })
                {
                    server.Serve(text);
                    Assert.Equal("ERR", mf.CheckForUpdate()[0]);
                    Assert.False(mf._bHasUpdates);
                }
                server.Serve("version=1.0.7\nbuild=107\ndate=15.03.2019\n");
                Assert.Equal("JA", mf.CheckForUpdate()[0]);
                mf.Dispose();
            });
        }
    }
}
