using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace CysaZo
{
    /// <summary>
    /// SNTP client (RFC 4330) over UDP port 123. Connect asks the server once and, when told to,
    /// sets the local clock by the measured offset through SetLocalTime, as clsFunkuhr does.
    /// </summary>
    public class clsSNTPClient
    {
        private const int NtpPort = 123;
        private const int PacketLength = 48;
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        [DllImport("kernel32.dll")]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        private readonly string host;

        /// <summary>Stratum of the server's last answer (0 before any answer).</summary>
        public int Stratum;
        /// <summary>Server's transmit time of the last answer (UTC).</summary>
        public DateTime TransmitTimestamp;
        /// <summary>Local clock offset to the server, in milliseconds.</summary>
        public double LocalClockOffset;
        /// <summary>Round-trip delay of the last exchange, in milliseconds.</summary>
        public double RoundTripDelay;

        public clsSNTPClient(string host)
        {
            this.host = host;
        }

        /// <summary>
        /// Throws when the host can't be resolved, no answer comes within timeoutMs or the answer
        /// is not a valid server reply.
        /// </summary>
        public void Connect(int timeoutMs, bool updateSystemTime)
        {
            byte[] request = new byte[PacketLength];
            // LI 0, version 3, mode 3 (client)
            request[0] = 0x1B;

            byte[] reply;
            DateTime t1, t4;
            using (var udp = new UdpClient())
            {
                udp.Client.ReceiveTimeout = timeoutMs;
                udp.Client.SendTimeout = timeoutMs;
                udp.Connect(host, NtpPort);
                t1 = DateTime.UtcNow;
                WriteTimestamp(request, 40, t1);
                udp.Send(request, request.Length);
                IPEndPoint remote = null;
                reply = udp.Receive(ref remote);
                t4 = DateTime.UtcNow;
            }

            if (reply.Length < PacketLength)
            {
                throw new InvalidOperationException("SNTP: Antwort zu kurz (" + reply.Length + " Bytes)");
            }
            int mode = reply[0] & 0x07;
            Stratum = reply[1];
            if (mode != 4 || Stratum == 0)
            {
                throw new InvalidOperationException("SNTP: ungültige Antwort (Modus " + mode + ", Stratum " + Stratum + ")");
            }

            DateTime t2 = ReadTimestamp(reply, 32);
            DateTime t3 = ReadTimestamp(reply, 40);
            TransmitTimestamp = t3;
            LocalClockOffset = ((t2 - t1).TotalMilliseconds + (t3 - t4).TotalMilliseconds) / 2.0;
            RoundTripDelay = (t4 - t1).TotalMilliseconds - (t3 - t2).TotalMilliseconds;

            if (updateSystemTime)
            {
                SetTime();
            }
        }

        private void SetTime()
        {
            DateTime dtm = DateTime.Now.AddMilliseconds(LocalClockOffset);
            SYSTEMTIME st = new SYSTEMTIME
            {
                year = (short)dtm.Year,
                month = (short)dtm.Month,
                dayOfWeek = (short)dtm.DayOfWeek,
                day = (short)dtm.Day,
                hour = (short)dtm.Hour,
                minute = (short)dtm.Minute,
                second = (short)dtm.Second,
                milliseconds = (short)dtm.Millisecond
            };
            SetLocalTime(ref st);
        }

        /// <summary>
        /// 64-bit NTP time stamp: seconds since 1900 (big endian) and the binary fraction.
        /// </summary>
        public static DateTime ReadTimestamp(byte[] data, int offset)
        {
            ulong seconds = ((ulong)data[offset] << 24) | ((ulong)data[offset + 1] << 16) | ((ulong)data[offset + 2] << 8) | data[offset + 3];
            ulong fraction = ((ulong)data[offset + 4] << 24) | ((ulong)data[offset + 5] << 16) | ((ulong)data[offset + 6] << 8) | data[offset + 7];
            double ms = seconds * 1000.0 + fraction * 1000.0 / 0x100000000L;
            return NtpEpoch.AddMilliseconds(ms);
        }

        private static void WriteTimestamp(byte[] data, int offset, DateTime utc)
        {
            double ms = (utc - NtpEpoch).TotalMilliseconds;
            ulong seconds = (ulong)(ms / 1000);
            ulong fraction = (ulong)((ms % 1000) * 0x100000000L / 1000);
            for (int i = 3; i >= 0; i--)
            {
                data[offset + i] = (byte)(seconds & 0xFF);
                seconds >>= 8;
                data[offset + 4 + i] = (byte)(fraction & 0xFF);
                fraction >>= 8;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Server: " + host);
            sb.AppendLine("Stratum: " + Stratum);
            sb.AppendLine("Serverzeit (UTC): " + TransmitTimestamp.ToString("dd.MM.yyyy HH:mm:ss.fff"));
            sb.AppendLine("Abweichung: " + LocalClockOffset.ToString("0") + " ms");
            sb.Append("Laufzeit: " + RoundTripDelay.ToString("0") + " ms");
            return sb.ToString();
        }
    }
}
