/*
 * Checks how the start checks get the time: SNTP against the pool names and against a server run
 * by the test, the time-zone dialog, and the radio clock search and read over a pseudo-terminal
 * pair. Native calls go to libraries that write each call as one line to the file named by
 * CYSAZO_STUB_LOG. NewStubLog points them at a fresh file before each window, and LocalTimesSet
 * reads back the times handed to SetLocalTime. Near compares times within a tolerance, since the
 * real clock moves while a test runs.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CysaZo.Tests
{
    /// <summary>
    /// The time sources of the start checks: SNTP (needs the SNTP stand-in on 127.0.0.1:123 and
    /// the pool names in /etc/hosts, as .ci/run sets up), the radio clock (stubs/funkuhr.py on a
    /// socat pty pair) and the time zone (registry entry of stubs/tzregistry.py). What the program
    /// asks of the clock and zone is read from the kernel32/advapi32 stand-ins' log.
    /// </summary>
    public class TimeTests
    {
        /// <summary>Points the native stand-ins at a fresh log file.</summary>
        private static string NewStubLog()
        {
            // A GUID keeps each test's log separate.
            string log = Path.Combine(Path.GetTempPath(), "cysazo-stubs-" + Guid.NewGuid().ToString("N") + ".log");
            Environment.SetEnvironmentVariable("CYSAZO_STUB_LOG", log);
            return log;
        }

        private static string[] Log(string log)
        {
            // An absent log means no call was logged, so it reads as no lines.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        /// <summary>The times the program gave SetLocalTime, as the kernel32 stand-in logged them.</summary>
        private static DateTime[] LocalTimesSet(string log)
        {
            // Substring(22) skips the 22-character prefix "kernel32 SetLocalTime "; the rest is
            // parsed day first under the invariant culture.
            return Log(log).Where(l => l.StartsWith("kernel32 SetLocalTime "))
                .Select(l => DateTime.ParseExact(l.Substring(22), "dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture))
                .ToArray();
        }

        private static void Near(DateTime expected, DateTime actual, double seconds = 5)
        {
            // Default tolerance 5 s; the message shows both times to the second.
            Assert.True(Math.Abs((actual - expected).TotalSeconds) < seconds, "expected about " + expected.ToString("HH:mm:ss") + ", got " + actual.ToString("HH:mm:ss"));
        }

        [Fact]
        public void StartCheck_TimeServer_AnswersThroughThePoolNames_AndTheClockIsSet()
        {
            StartTests.NewAppData();
            string log = NewStubLog();
            MainForm mf = StartTests.NewModule();
            UiThread.Run(() =>
            {
                Assert.True((bool)Priv.Call(mf, "CheckZeitServer"));
                // Index 0: the first name of the server list answered.
                Assert.Equal(0, mf._iUsedTimeServer);
                mf.Dispose();
            });
            DateTime[] set = LocalTimesSet(log);
            // Exactly one clock set for one successful query.
            Assert.Single(set);
            Near(DateTime.Now, set[0]);
        }

        /// <summary>
        /// An SNTP server on 127.0.0.2:123 whose clock runs 90 s ahead, then one that answers with
        /// stratum 0 (kiss-o'-death), which must count as no answer.
        /// </summary>
        [Fact]
        public void SntpAnswer_ServerOffsetMovesTheClock_StratumZeroIsNoAnswer()
        {
            StartTests.NewAppData();
            string log = NewStubLog();
            // Read by the server thread on each request, so changing it later changes the next
            // reply.
            int stratum = 2;
            using (var server = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 123)))
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            IPEndPoint from = null;
                            byte[] req = server.Receive(ref from);
                            // 48 bytes is the size of an SNTP packet.
                            byte[] reply = new byte[48];
                            // Version 3 in bits 3–5 and mode 4 (server) in bits 0–2: (3 << 3) | 4
                            // = 28.
                            reply[0] = (3 << 3) | 4;
                            reply[1] = (byte)stratum;
                            // Echoes the client's transmit time (bytes 40–47) as the originate
                            // time (bytes 24–31) so the client can match the reply to its request.
                            Array.Copy(req, 40, reply, 24, 8);
                            // Receive and transmit times both 90 s ahead, so the client computes
                            // an offset of about +90 s.
                            NtpTime(reply, 32, DateTime.UtcNow.AddSeconds(90));
                            NtpTime(reply, 40, DateTime.UtcNow.AddSeconds(90));
                            server.Send(reply, reply.Length, from);
                        }
                    }
                    catch (Exception)
                    {
                        // closed at the end of the test
                    }
                }) { IsBackground = true };
                thread.Start();

                MainForm mf = StartTests.NewModule();
                UiThread.Run(() =>
                {
                    mf.ntpSvrStd = new[] { "127.0.0.2" };
                    Assert.True((bool)Priv.Call(mf, "CheckZeitServer"));
                });
                DateTime[] set = LocalTimesSet(log);
                Assert.Single(set);
                Near(DateTime.Now.AddSeconds(90), set[0]);

                stratum = 0;
                UiThread.Run(() =>
                {
                    // Same server now answers with stratum 0, and CheckZeitServer returns false.
                    Assert.False((bool)Priv.Call(mf, "CheckZeitServer"));
                    mf.Dispose();
                });
                // Still one set time: the stratum-0 reply left the clock untouched.
                Assert.Single(LocalTimesSet(log));
                Assert.True(Dialogs.SawText("Verbindung zum Zeitserver konnte nicht hergestellt werden!"));
            }
        }

        /// <summary>
        /// Writes an NTP timestamp big-endian: whole seconds since 1900 in the high 32 bits, the
        /// fraction scaled to 2^32 in the low 32; 500 ms past a second gives 500 × 0x100000000 /
        /// 1000 = 0x80000000.
        /// </summary>
        private static void NtpTime(byte[] b, int offset, DateTime utc)
        {
            double ms = (utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            ulong value = ((ulong)(ms / 1000) << 32) | (ulong)((ms % 1000) * 0x100000000L / 1000);
            // Lowest byte goes last, so the highest byte lands at offset.
            for (int i = 7; i >= 0; i--)
            {
                b[offset + i] = (byte)value;
                value >>= 8;
            }
        }

        [Fact]
        public void WrongZone_DialogSetsWesternEuropeanZone_UnknownZoneIsReported()
        {
            StartTests.NewAppData();
            string log = NewStubLog();
            MainForm mf = StartTests.NewModule();
            UiThread.Run(() =>
            {
                // Mono never names the local zone "(UTC+01:00) ... Berlin": the check fails here.
                Assert.False(mf.CheckTimeZone());
                // Set so the dialog's success can be seen clearing it.
                mf._bTimeZoneError = true;
                using (var f = new frmZeitZone(mf))
                {
                    f.Show();
                    Priv.Get<Button>(f, "btnSetzen").PerformClick();
                }
                Assert.False(mf._bTimeZoneError);
            });
            Assert.True(Dialogs.SawText("Die Zeitzone wurde eingestellt."));
            string[] lines = Log(log);
            // Exactly one zone write is expected from the first dialog.
            string set = lines.Single(l => l.Contains("TimeZoneInformation"));
            // the registry's TZI of "W. Europe Standard Time": CET, summer time from the last
            // Sunday of March 02:00 to the last Sunday of October 03:00
            Assert.Contains("Bias=-60 Std=\"Mitteleuropäische Zeit\" Dlt=\"Mitteleuropäische Sommerzeit\" StdBias=0 DltBias=-60 StdDate=M10.5.0/03:00 DltDate=M3.5.0/02:00", set);
            int at = Array.IndexOf(lines, set);
            // The privilege is enabled (attribute 2) on the call just before the write and
            // disabled (attribute 0) as the last logged call.
            Assert.Contains("AdjustTokenPrivileges attributes 2", lines[at - 1]);
            Assert.Contains("AdjustTokenPrivileges attributes 0", lines.Last());

            UiThread.Run(() =>
            {
                mf._bTimeZoneError = true;
                // A zone id the system does not know, so the dialog reports failure and the flag
                // stays set.
                mf.sTimeZoneId = "Mars Standard Time";
                using (var f = new frmZeitZone(mf))
                {
                    f.Show();
                    Priv.Get<Button>(f, "btnSetzen").PerformClick();
                }
                Assert.True(mf._bTimeZoneError);
                mf.Dispose();
            });
            Assert.True(Dialogs.SawText("Die Zeitzone konnte nicht eingestellt werden."));
            // Still one zone write: the unknown zone wrote nothing.
            Assert.Single(Log(log), l => l.Contains("TimeZoneInformation"));
        }

        [Fact]
        public void RadioClock_ValidTime_IsFound_SetsTheClock_AndThePanelSaysSo()
        {
            StartTests.NewAppData();
            string log = NewStubLog();
            using (var silent = new PortPair("still"))
            using (var pair = new PortPair("funkuhr"))
            using (var fu = StubProcess.Python("funkuhr.py", pair.Device))
            {
                Assert.True(UiThread.WaitFor(() => fu.Output.Contains("bereit"), 5000));
                MainForm mf = StartTests.NewModule();
                UiThread.Run(() =>
                {
                    // the search asks every port in turn; the first one stays silent
                    mf._cCom._aAvailablePorts = new[] { silent.Program, pair.Program };
                    // without a time server the start takes the time from a valid radio clock
                    mf._bSntpError = true;
                    // Searches the ports in _aAvailablePorts and keeps the first that answers as
                    // comPortFunkuhr.
                    Priv.Call(mf, "SucheFunkuhr", false);
                    Assert.True(mf._bHasFunkuhr);
                    Assert.Equal(pair.Program, mf._cUhr.comPortFunkuhr);
                    Assert.True(mf._cUhr.fuGueltig);
                    Priv.Call(mf, "pbFunkuhrInfo_MouseHover", null, EventArgs.Empty);
                    Assert.Equal("GÜLTIG", Priv.Get<Label>(mf, "lblFuZeitStatus").Text);
                    Assert.Equal("AUSREICHEND", Priv.Get<Label>(mf, "lblFuBatterie").Text);
                });
                // The expected reading is current UTC converted into the western European zone.
                DateTime german = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "W. Europe Standard Time");
                // fuZeit holds hour, minute, second, day, month and two-digit year with no
                // separators.
                Near(german, DateTime.ParseExact(mf._cUhr.fuZeit, "HHmmssddMMyy", CultureInfo.InvariantCulture));
                DateTime[] set = LocalTimesSet(log);
                Assert.NotEmpty(set);
                // Every clock set, not just the first, must be near that time.
                Assert.All(set, t => Near(german, t));
                UiThread.Run(() => mf.Dispose());
            }
        }

        /// <summary>
        /// Invalid time with low battery, then valid time with low battery sent as the bare status
        /// byte 0x0B (a whitespace value that the reply's end must not lose).
        /// </summary>
        [Theory]
        [InlineData("--invalid", "UNGÜLTIG")]
        [InlineData("--bare", "GÜLTIG")]
        public void RadioClock_StatusBits_TimeStatusAndLowBattery(string option, string status)
        {
            StartTests.NewAppData();
            string log = NewStubLog();
            using (var pair = new PortPair("funkuhr"))
            using (var fu = StubProcess.Python("funkuhr.py", pair.Device, option, "--battery-low"))
            {
                Assert.True(UiThread.WaitFor(() => fu.Output.Contains("bereit"), 5000));
                MainForm mf = StartTests.NewModule();
                UiThread.Run(() =>
                {
                    mf._cCom._aAvailablePorts = new[] { pair.Program };
                    mf._bSntpError = true;
                    Priv.Call(mf, "SucheFunkuhr", false);
                    Assert.True(mf._bHasFunkuhr);
                    Assert.Equal(status == "GÜLTIG", mf._cUhr.fuGueltig);
                    if (status == "UNGÜLTIG")
                        Assert.Equal("", mf._cUhr.fuZeit);
                    Priv.Call(mf, "pbFunkuhrInfo_MouseHover", null, EventArgs.Empty);
                    Assert.Equal(status, Priv.Get<Label>(mf, "lblFuZeitStatus").Text);
                    Assert.Equal("ZU NIEDRIG", Priv.Get<Label>(mf, "lblFuBatterie").Text);
                    mf.Dispose();
                });
                if (status == "UNGÜLTIG")
                    Assert.Empty(LocalTimesSet(log));
            }
        }

        /// <summary>
        /// No reply: false and the clock untouched. A reply read under a month-first culture: the
        /// clock is set to the radio clock's day and month, not to them swapped.
        /// </summary>
        [Fact]
        public void CheckSystemZeit_NoReplyIsFalse_ReplyIsReadDayFirstInAnyCulture()
        {
            StartTests.NewAppData();
            string log = NewStubLog();
            using (var pair = new PortPair("still"))
            {
                MainForm mf = StartTests.NewModule();
                UiThread.Run(() =>
                {
                    mf._bHasFunkuhr = true;
                    mf._cUhr.comPortFunkuhr = pair.Program;
                    // A silent port gives no reply, so false and no clock set.
                    Assert.False(mf.CheckSystemZeit(true));
                    mf.Dispose();
                });
                Assert.Empty(LocalTimesSet(log));
            }
            using (var pair = new PortPair("funkuhr"))
            using (var fu = StubProcess.Python("funkuhr.py", pair.Device))
            {
                Assert.True(UiThread.WaitFor(() => fu.Output.Contains("bereit"), 5000));
                MainForm mf = StartTests.NewModule();
                UiThread.Run(() =>
                {
                    CultureInfo culture = CultureInfo.CurrentCulture;
                    // en-US parses dates month first, so a day-first reply read with it would land
                    // months off on most dates, which the check below would catch.
                    CultureInfo.CurrentCulture = new CultureInfo("en-US");
                    try
                    {
                        mf._bHasFunkuhr = true;
                        mf._cUhr.comPortFunkuhr = pair.Program;
                        Assert.True(mf.CheckSystemZeit(true));
                    }
                    finally
                    {
                        // Restored in the finally block so the culture does not leak into other
                        // tests on this thread.
                        CultureInfo.CurrentCulture = culture;
                        mf.Dispose();
                    }
                });
                DateTime german = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "W. Europe Standard Time");
                DateTime[] set = LocalTimesSet(log);
                Assert.NotEmpty(set);
                Assert.All(set, t => Near(german, t));
            }
        }
    }
}
