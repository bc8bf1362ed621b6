/*
 * Talks to a time device over a serial port at 300 baud, 7 data bits, odd parity and two stop
 * bits. Each query sends one letter, waits for its echo, sends a carriage return and collects the
 * reply line until a timer raises a timeout flag. SucheFunkuhr finds the answering port and stores
 * it in comPortFunkuhr, which GetFunkuhrZeit and HoleStatus later open. A successful 'o' query
 * fills the public fu* fields and can set the local system clock. Every wait polls the port while
 * pumping the Windows Forms message queue, and all queries share sReadLine and the timeout flag,
 * so only one may run at a time.
 */
using System;
using System.IO.Ports;
using System.Timers;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;

namespace CysaZo
{
    public class  clsFunkuhr
    {
        #region PRIVATE properities   
        private enum DataMode { Text, Hex }

        /// <summary>
        /// Created anew by every StartTimer; its Elapsed handler sets bReadTimeOut.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Cleared by StartTimer, set by OnTimeEvent on a timer thread and polled by every wait
        /// loop.
        /// </summary>
        private bool bReadTimeOut = false;
        #endregion
        #region PUBLIC properities

        /// <summary>
        /// Sequential layout matching the Win32 SYSTEMTIME: eight 16-bit fields in this order,
        /// which SetLocalTime reads by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public short year;
            public short month;
            public short dayOfWeek;
            public short day;
            public short hour;
            public short minute;
            public short second;
            public short milliseconds;
        }

        /// <summary>
        /// Windows sets the local time from the struct; the call needs the right to change the
        /// system time and returns false without it.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        /// <summary>
        /// Set by SucheFunkuhr to whether a port answered; left unchanged when coms is null.
        /// </summary>
        public bool hasFunkuhr = false;

        /// <summary>
        /// Twelve characters that SetTime reads as hhmmssDDMMYY; replaced only by a valid 'o'
        /// reading.
        /// </summary>
        public string fuZeit = string.Empty;
        /// <summary>
        /// True only when status bits 6 and 7 are both 1 and the following 'f' reply has its first
        /// two characters between 00 and 23.
        /// </summary>
        public bool fuGueltig = false;
        /// <summary>
        /// Eight-character bit strings of the reply's last two bytes, most significant bit first.
        /// </summary>
        public string fuDcfBits = string.Empty;
        public string fuStatusBits = string.Empty;
        public string fuWochentag = "";
        /// <summary>
        /// Set to "ZU NIEDRIG" or "AUSREICHEND" from status index 4, or to "NICHT ERKANNT" when a
        /// NUL shows up in the 'o' echo.
        /// </summary>
        public string fuBatterie = string.Empty;

        #endregion

        /// <summary>
        /// One SerialPort instance serves every port; ComPortOpen closes it and changes PortName
        /// before each open.
        /// </summary>
        private SerialPort _sp = new SerialPort();
        /// <summary>
        /// Set by SucheFunkuhr to the port that answered; GetFunkuhrZeit and HoleStatus open this
        /// name.
        /// </summary>
        public string comPortFunkuhr = "";

        /// <summary>
        /// Kept as text and parsed into the Parity and StopBits enums in ComPortOpen; a name that
        /// is not an enum member throws there, and the open then fails.
        /// </summary>
        private string ComParity = "Odd";
        private string ComStopBits = "Two";
        private int ComBaudRate = 300;
        private int ComDataBits = 7;

        /// <summary>
        /// The constructor always overwrites both values with its arguments, which default to 2000
        /// ms each. The read timeout bounds each echo wait; both values are also set on the port.
        /// </summary>
        private int iReadTimeOut = 3000;   // ms
        private int iWriteTimeOut = 2000;  // ms

        /// <summary>
        /// Receive buffer shared by every exchange and reset at each step, so concurrent queries
        /// would corrupt one another.
        /// </summary>
        private string sReadLine = "";
        /// <summary>
        /// Started when the carriage return of an 'o' query is sent, and read by SetTime through
        /// the elapsed milliseconds.
        /// </summary>
        System.Diagnostics.Stopwatch _sw;

        public clsFunkuhr(int rto = 2000, int wto = 2000)
        {
            iReadTimeOut = rto;
            iWriteTimeOut = wto;
        }

        /// <summary>
        /// Opens the stored port and returns fuZeit whenever SendAndReceive reports success. That
        /// includes the NUL-echo case and invalid readings, where fuZeit keeps its earlier value.
        /// Returns null otherwise, and leaves the port open.
        /// </summary>
        public string GetFunkuhrZeit(bool bSetTime)
        {
            if (ComPortOpen(comPortFunkuhr))
            {
                if (SendAndReceive(bSetTime))
                {
                    return fuZeit;
                }
            }
            return null;
        }

        /// <summary>
        /// Needs comPortFunkuhr to be set, normally by SucheFunkuhr; the port stays open after the
        /// call.
        /// </summary>
        public bool HoleStatus()
        {
            if (ComPortOpen(comPortFunkuhr))
            {
                return GetUhrStatus();
            }
            return false;
        }

        /// <summary>
        /// Tries lastCom first; only if that port fails to open or answer does it walk coms in
        /// order, stopping at the first that answers. A null coms returns false before lastCom is
        /// tried. Any true result from SendAndReceive counts as found, including a NUL echo.
        /// </summary>
        public bool SucheFunkuhr(bool bSetTime, string[] coms, string lastCom = null)
        {
            bool result = false;
            bool founded = false;
            int i = 0;
            if (coms == null) return result;

            if (!string.IsNullOrEmpty(lastCom) && !string.IsNullOrWhiteSpace(lastCom) && ComPortOpen(lastCom) && SendAndReceive(bSetTime))
            {
                founded = true;
                comPortFunkuhr = lastCom;
                result = true;
            }
            else
            {
                // ComPortOpen closes the previously tried port before opening the next name; a
                // port that opens but stays silent until the timeouts just moves the loop on.
                while (i < coms.Length && founded == false)
                {
                    if (ComPortOpen(coms[i]) && SendAndReceive(bSetTime))
                    {
                        founded = true;
                        comPortFunkuhr = coms[i];
                        result = true;
                    }
                    i++;    // try next
                }
            }
            // Closes the port whatever the outcome, so later queries reopen it by name.
            CloseComPort();
            hasFunkuhr = result;
            return result;
        }

        /// <summary>
        /// Sends 'f', waits for the echo, then sends a carriage return and collects the reply. The
        /// result is true when, after leading whitespace is trimmed, the last CR sits at index 4
        /// and the first two characters parse as 0 to 23. For example, "1530\r" gives 15 and true,
        /// while "2530\r" gives false.
        /// </summary>
        private bool CheckStellzeit24Std()
        {
            bool b = false;
            try
            {
                sReadLine = "";
                if (_sp.IsOpen)
                {
                    ComPortClearBuffer("IN");
                    _sp.Write("f");
                    StartTimer(iReadTimeOut);
                    while (sReadLine.IndexOf("f") == -1 && bReadTimeOut == false)     // Warten f echo
                    {
                        System.Windows.Forms.Application.DoEvents();
                        sReadLine += _sp.ReadExisting();
                    }
                    StopTimer();
                    if (sReadLine.IndexOf("f") > -1)
                    {
                        sReadLine = "";
                        Thread.Sleep(12);
                        _sp.Write("\r");
                        StartTimer(2000);
                        // IndexOf below 2 keeps reading while no CR has arrived, or while the only
                        // CR sits in the first two positions; the loop ends on a CR at index 2 or
                        // later, or on timeout.
                        while (sReadLine.IndexOf("\r") < 2 && bReadTimeOut == false)     // warten bis RN kommt
                        {
                            System.Windows.Forms.Application.DoEvents();
                            sReadLine += _sp.ReadExisting();
                        }
                        StopTimer();
                        sReadLine = sReadLine.TrimStart();
                    }
                    sReadLine = sReadLine.TrimStart();
                    if (sReadLine.LastIndexOf("\r") == 4)
                    {
                        sReadLine = sReadLine.Trim();
                        string b01 = sReadLine.Substring(0, 2);
                        int i01 = -1;
                        Int32.TryParse(b01, out i01);
                        if (i01 >= 0 && i01 < 24)
                        {
                            b = true;
                        }
                    }
                    // Anything that arrives within these 100 ms is discarded, so it cannot be
                    // taken for the next command's echo.
                    Thread.Sleep(100);
                    sReadLine = "";
                    ComPortClearBuffer("IN");
                }
            }
            catch (Exception)
            {
            }
            // Any exception from the port ends here with false, which SendAndReceive treats as an
            // invalid reading.
            return b;
        }


        /// <summary>
        /// Runs an 'f' exchange first, then 'g'. The result is true only when the 'g' reply, with
        /// leading whitespace trimmed, has its last CR at index 2, meaning two characters before
        /// it. The trimmed reply stays in sReadLine and is not copied to any field.
        /// </summary>
        private bool GetUhrStatus()
        {
            sReadLine = "";
            if (_sp.IsOpen)
            {

                ComPortClearBuffer("IN");

                _sp.Write("f");          // Nullstellung holen
                StartTimer(iReadTimeOut);
                while (sReadLine.IndexOf("f") == -1 && bReadTimeOut == false)     // Warten f echo
                {
                    System.Windows.Forms.Application.DoEvents();
                    sReadLine += _sp.ReadExisting();
                }
                StopTimer();
                if (sReadLine.IndexOf("f") > -1)
                {
                    sReadLine = "";
                    Thread.Sleep(12);
                    _sp.Write("\r");
                    StartTimer(2000);
                    while (sReadLine.IndexOf("\r") < 2 && bReadTimeOut == false)     // warten bis RN kommt
                    {
                        System.Windows.Forms.Application.DoEvents();
                        sReadLine += _sp.ReadExisting();
                    }
                    StopTimer();
                    sReadLine = sReadLine.TrimStart();
                }

                // The 'f' reply is discarded here; only the 'g' reply decides the result.
                Thread.Sleep(100);
                sReadLine = "";
                ComPortClearBuffer("IN");

                _sp.Write("g");       // Status holen
                StartTimer(iReadTimeOut);
                while (sReadLine.IndexOf("g") == -1 && bReadTimeOut == false)     // Warten g echo
                {
                    System.Windows.Forms.Application.DoEvents();
                    sReadLine += _sp.ReadExisting();
                }
                StopTimer();
                if (sReadLine.IndexOf("g") > -1)
                {
                    sReadLine = "";
                    Thread.Sleep(12);
                    _sp.Write("\r");
                    StartTimer(2000);
                    while (sReadLine.IndexOf("\r") < 2 && bReadTimeOut == false)     // warten bis RN kommt
                    {
                        System.Windows.Forms.Application.DoEvents();
                        sReadLine += _sp.ReadExisting();
                    }
                    StopTimer();
                    sReadLine = sReadLine.TrimStart();
                    if (sReadLine.LastIndexOf("\r") == 2)
                    {
                        sReadLine = sReadLine.Trim();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The 'o' query: echo, carriage return, then a reply that must have its last CR at index
        /// 15 once every '?' and any leading whitespace are removed. It returns true for such a
        /// reply whether or not the reading is valid, and also when the echo wait sees a NUL. It
        /// returns false on timeout or on any other length.
        /// </summary>
        private bool SendAndReceive(bool bSetTime)
        {
            bool b = false;
            sReadLine = "";
            if (_sp.IsOpen)
            {

                ComPortClearBuffer("IN");
              
                _sp.Write("o");       // letzte richtige Zeit
                StartTimer(iReadTimeOut);
                while (sReadLine.IndexOf("o") == -1 && bReadTimeOut == false)     // Warten o echo
                {
                    System.Windows.Forms.Application.DoEvents();
                    sReadLine += _sp.ReadExisting();
                }
                // A NUL anywhere in the echo buffer returns true at once with only fuBatterie
                // changed, so fuZeit and the bit fields keep their earlier values.
                if (sReadLine.IndexOf("\0") > -1)
                {
                    fuBatterie = "NICHT ERKANNT";
                    return true;
                }
                StopTimer();
                if (sReadLine.IndexOf("o") > -1)
                {
                    sReadLine = "";
                    Thread.Sleep(12);
                    _sp.Write("\r");
                    StartTimer(2000);
                    // Timing starts as the CR goes out and stops after the 'f' check, so the span
                    // covers the reply, that whole exchange and its 100 ms pause.
                    _sw = new Stopwatch();
                    _sw.Start();
                    while (sReadLine.IndexOf("\r") < 2 && bReadTimeOut == false)     // warten bis RN kommt
                    {
                        System.Windows.Forms.Application.DoEvents();
                        sReadLine += _sp.ReadExisting();
                    }
                    StopTimer();
                    // Every '?' is dropped before the length check, so the fifteen counted
                    // characters are what is left after the removal.
                    sReadLine = sReadLine.Replace("?", "");
                    sReadLine = sReadLine.TrimStart();
                    // Characters 0-5 and 7-12 make up fuZeit, character 6 is skipped, and 13 and
                    // 14 become fuDcfBits and fuStatusBits.
                    if (sReadLine.LastIndexOf("\r") == 15)
                    {
                        // Cut, not trimmed: a DCF or status byte may be a whitespace value (0x0B).
                        sReadLine = sReadLine.Substring(0, 15);
                        // Each byte becomes eight digits, most significant first, so status index
                        // 4 is bit 3, and indexes 6 and 7 are bits 1 and 0. For example, status
                        // 'C' (0x43) gives "01000011": index 4 is clear and both low bits are set.
                        fuDcfBits = StringToBinary(sReadLine.Substring(sReadLine.Length - 2, 1), false);
                        fuStatusBits = StringToBinary(sReadLine.Substring(sReadLine.Length - 1, 1), false);
                        if (fuStatusBits.Substring(4, 1) == "1")
                            fuBatterie = "ZU NIEDRIG";
                        else
                            fuBatterie = "AUSREICHEND";
                        if (fuStatusBits.Substring(6, 1) == "1" && fuStatusBits.Substring(7, 1) == "1")
                        {
                            fuGueltig = true;
                            // Copied because CheckStellzeit24Std overwrites sReadLine.
                            string sLastStellZeit = sReadLine;
                            if (!CheckStellzeit24Std())
                            {
                                fuGueltig = false;
                            }
                            else
                            {
                                fuGueltig = true;
                            }
                            if (fuGueltig == true)
                            {
                                // Only a valid reading replaces fuZeit; for an invalid one, the
                                // bit fields and the battery text are already refreshed while
                                // fuZeit keeps its old value.
                                fuZeit = sLastStellZeit.Substring(0, 6);
                                fuZeit += sLastStellZeit.Substring(7, 6);
                                _sw.Stop();
                                long elapsedms = _sw.ElapsedMilliseconds;
                                // The clock is set only on request and only for a valid reading,
                                // with the stopwatch span as the delay to add.
                                if (bSetTime) SetTime(elapsedms);
                            }
                        }
                        else
                        {
                            fuGueltig = false;
                        }
                        b = true;
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Same exchange as SendAndReceive, but fuZeit is taken and the clock set from every
        /// fifteen-character reply before the status bits are checked, so an invalid reading
        /// changes fuZeit too. The stopwatch here stops before the 'f' check.
        /// </summary>
        private bool SendAndReceive_ORG(bool bSetTime)
        {
            bool b = false;
            sReadLine = "";
            if (_sp.IsOpen)
            {

                ComPortClearBuffer("IN");

                _sp.Write("o");       // letzte richtige Zeit
                StartTimer(iReadTimeOut);
                while (sReadLine.IndexOf("o") == -1 && bReadTimeOut == false)     // Warten o echo
                {
                    System.Windows.Forms.Application.DoEvents();
                    sReadLine += _sp.ReadExisting();
                }
                if (sReadLine.IndexOf("\0") > -1)
                {
                    fuBatterie = "NICHT ERKANNT";
                    return true;
                }
                StopTimer();
                if (sReadLine.IndexOf("o") > -1)
                {
                    sReadLine = "";
                    Thread.Sleep(12);
                    _sp.Write("\r");
                    StartTimer(2000);
                    _sw = new Stopwatch();
                    _sw.Start();
                    while (sReadLine.IndexOf("\r") < 2 && bReadTimeOut == false)     // warten bis RN kommt
                    {
                        System.Windows.Forms.Application.DoEvents();
                        sReadLine += _sp.ReadExisting();
                    }
                    StopTimer();
                    sReadLine = sReadLine.Replace("?", "");
                    sReadLine = sReadLine.TrimStart();
                    if (sReadLine.LastIndexOf("\r") == 15)
                    {
                        // Cut, not trimmed: a DCF or status byte may be a whitespace value (0x0B).
                        sReadLine = sReadLine.Substring(0, 15);
                        fuZeit = sReadLine.Substring(0, 6);
                        fuZeit += sReadLine.Substring(7, 6);
                        _sw.Stop();
                        long elapsedms = _sw.ElapsedMilliseconds;
                        if (bSetTime) SetTime(elapsedms);
                        fuDcfBits = StringToBinary(sReadLine.Substring(sReadLine.Length - 2, 1), false);
                        fuStatusBits = StringToBinary(sReadLine.Substring(sReadLine.Length - 1, 1), false);
                        if (fuStatusBits.Substring(4, 1) == "1")
                            fuBatterie = "ZU NIEDRIG";
                        else
                            fuBatterie = "AUSREICHEND";
                        if (fuStatusBits.Substring(6, 1) == "1" && fuStatusBits.Substring(7, 1) == "1")
                        {
                            fuGueltig = true;
                            if (!CheckStellzeit24Std())
                            {
                                fuGueltig = false;
                            }
                            else
                            {
                                fuGueltig = true;
                            }
                        }
                        else
                        {
                            fuGueltig = false;
                        }
                        b = true;
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// fuZeit "hhmmssDDMMYY" is rebuilt as "DD.MM.YY hh:mm:ss" and parsed in German, where
        /// that day-first dotted form is the standard one. 200 ms is taken off the measured
        /// delay before adding it: 650 ms moves 12:00:00 to 12:00:00.450, 150 ms gives
        /// 11:59:59.950.
        /// </summary>
        private void SetTime(long ms)
        {
            string st = fuZeit;
            SYSTEMTIME ST;
            string hh = st.Substring(0, 2);
            string mm = st.Substring(2, 2);
            string ss = st.Substring(4, 2);
            string DD = st.Substring(6, 2);
            string MM = st.Substring(8, 2);
            string YY = st.Substring(10, 2);
            // A field that does not form a valid date, such as month 13, makes Convert.ToDateTime
            // throw a FormatException, which no code here catches. The two-digit year is expanded
            // by the culture's calendar.
            DateTime dte = Convert.ToDateTime(DD + "." + MM + "." + YY + " " + hh + ":" + mm + ":" + ss, System.Globalization.CultureInfo.GetCultureInfo("de-DE"));
            ms = ms - 200;
            DateTime dtm = dte.AddMilliseconds(ms);
            ST.year = Convert.ToInt16(dtm.Year);
            ST.month = Convert.ToInt16(dtm.Month);
            // DayOfWeek counts Sunday as 0 and Monday as 1, the same numbering SYSTEMTIME uses.
            ST.dayOfWeek = Convert.ToInt16(dtm.DayOfWeek);
            ST.day = Convert.ToInt16(dtm.Day);
            ST.hour = Convert.ToInt16(dtm.Hour);
            ST.minute = Convert.ToInt16(dtm.Minute);
            ST.second = Convert.ToInt16(dtm.Second);
            ST.milliseconds = Convert.ToInt16(dtm.Millisecond);
            SetLocalTime(ref ST);
        }

        /// <summary>
        /// Writes each character as eight binary digits, most significant first; with formatBits a
        /// space separates the characters. For example, "AB" gives "01000001 01000010", or sixteen
        /// digits with no gap when formatBits is false.
        /// </summary>
        public string StringToBinary(string data, bool formatBits = false)
        {
            char[] buffer = new char[(data.Length * 8) + (formatBits ? (data.Length - 1) : 0)];
            int index = 0;
            for (int i = 0; i < data.Length; i++)
            {
                string binChar = System.Convert.ToString((int)data[i], 2).PadLeft(8, '0');
                for (int j = 0; j < 8; j++)
                {
                    buffer[index] = binChar[j];
                    index++;
                }
                if (formatBits && i < data.Length - 1)
                {
                    buffer[index] = ' ';
                    index++;
                }
            }
            return new string(buffer);
        }

        /// <summary>
        /// Collects input until a CR arrives or the read timeout fires, but returns true only when
        /// a line feed appears after index 0.
        /// </summary>
        private bool ReceiveData(string cmd = "")
        {
            sReadLine = "";
            if (!_sp.IsOpen)
            {
                return false;
            }
            StartTimer(iReadTimeOut);
            sReadLine = _sp.ReadExisting();
            while (sReadLine.IndexOf("\r") == -1 && bReadTimeOut == false)
            {
                Application.DoEvents();
                sReadLine += _sp.ReadExisting();
            }
            StopTimer();
            if (sReadLine.IndexOf("\n") > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes any port already open, applies the fixed line settings and timeouts, opens the
        /// port and clears both buffers. A null or blank name, or any exception while configuring
        /// or opening, gives false.
        /// </summary>
        private bool ComPortOpen(string comName) 
        {
            bool open = false;
            if (string.IsNullOrEmpty(comName) || string.IsNullOrWhiteSpace(comName)) 
                return open;
            if (_sp.IsOpen)
            {
               CloseComPort();
            }
            
            try
            {
                _sp.PortName = comName;
                _sp.BaudRate = ComBaudRate;
                _sp.DataBits = ComDataBits;
                _sp.Parity = (Parity) Enum.Parse(typeof (Parity), ComParity);
                _sp.StopBits = (StopBits)Enum.Parse(typeof(StopBits), ComStopBits);
                _sp.WriteTimeout = iWriteTimeOut;
                _sp.ReadTimeout = iReadTimeOut;
                // DTR is raised while the port is open, and handshaking is off, so neither RTS/CTS
                // nor XON/XOFF flow control applies.
                _sp.DtrEnable = true;
                _sp.Handshake = Handshake.None;
                // Parity errors arrive as NUL, which SendAndReceive checks for. Mono's SerialPort
                // has no ParityReplace and throws; the port works without it.
                try { _sp.ParityReplace =  0x00; } catch (NotImplementedException) { }

                _sp.Open();
                if (_sp.IsOpen)
                {
                    ComPortClearBuffer("ALL");
                    open = true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return open;
            
        }

        private void CloseComPort()
        {
            if (_sp.IsOpen)
            {
                _sp.Close();
            }
        }

        /// <summary>
        /// Any value other than "IN" or "OUT", compared without case, discards both buffers.
        /// Exceptions from discarding are passed on to the caller.
        /// </summary>
        private void ComPortClearBuffer(string what = "ALL")
        {
            try
            {
                if (!_sp.IsOpen) return;
                if (what.ToUpper() == "IN")
                {
                    _sp.DiscardInBuffer();
                }
                else if (what.ToUpper() == "OUT")
                {
                    _sp.DiscardOutBuffer();
                }
                else
                {
                    _sp.DiscardInBuffer();
                    _sp.DiscardOutBuffer();
                }
                 
            }
            catch (Exception)
            {
                throw;
            }
            
        }

        /// <summary>
        /// Disables the previous timer and builds a new one with its own handler; the 20000 given
        /// to the constructor is replaced by timeout before starting. AutoReset keeps its default,
        /// but OnTimeEvent disables the timer on its first tick, so it fires once.
        /// </summary>
        private void StartTimer(int timeout = 2000)
        {
            bReadTimeOut = false;
            if (timer != null)
            {
                timer.Enabled = false;
            }
            timer = new System.Timers.Timer(20000);
            timer.Elapsed += new ElapsedEventHandler(OnTimeEvent);
            timer.Interval = timeout;
            timer.Enabled = true;
            timer.Start();
        }

        private void StopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on a timer thread; each wait loop sees the flag on its next pass and stops waiting.
        /// </summary>
        private void OnTimeEvent(Object source, ElapsedEventArgs e)
        {
            bReadTimeOut = true;
            if (timer != null)
            {
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// Maps "1" to "7" onto weekday names starting with Montag; any other input, including
        /// null, gives "NICHT ERKANNT!".
        /// </summary>
        private string GetWochentag(string tag)
        {
            string result = "Nicht erkannt";
            switch (tag)
            {
                case "1":
                    result = "Montag";
                    break;
                case "2":
                    result = "Dienstag";
                    break;
                case "3":
                    result = "Mittwoch";
                    break;
                case "4":
                    result = "Donnerstag";
                    break;
                case "5":
                    result = "Freitag";
                    break;
                case "6":
                    result = "Samstag";
                    break;
                case "7":
                    result = "Sonntag";
                    break;
                default:
                    result = "NICHT ERKANNT!";
                    break;
            }
            return result;
        }
    }
}
