/*
 * Stateless helpers for hex, byte-array and BCD conversions, a bitwise 16-bit checksum, parsing
 * and comparing dd.mm.yyyy timestamps, calendar weeks, Unix time, and filters that strip non-digit
 * or non-printable data. No method reads or writes instance state, so the constructor does nothing
 * and one instance can serve any caller. ByteArrayToHexString writes space-separated uppercase
 * pairs that HexStringToByteArray reads back, and RemoveTrashData works on such space-separated
 * hex tokens. Some methods catch errors and return a fallback such as false, "ERR", "XX", -1 or
 * the input. Others pass exceptions on to the caller.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.IO.Ports;

namespace CysaZo
{
    public class clsHelpers
    {
        public clsHelpers()
        {
        }

        /// <summary>
        /// Returns false in two cases: when no installed family has this name, because the
        /// FontFamily constructor then throws and the catch turns that into false, and when the
        /// family exists but lacks the requested style.
        /// </summary>
        public bool CheckFontExists(string fontName, FontStyle fontStyle = FontStyle.Regular)
        {
            try
            {
                using (FontFamily family = new FontFamily(fontName))
                {
                    return family.IsStyleAvailable(fontStyle);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Feeds the low 8 bits of each character through crc16calc, starting from 0, and returns
        /// the final value in 0..0xFFFF. An empty string returns -1, which no real checksum can
        /// equal. A null string throws at val.Length.
        /// </summary>
        public int crc16(string val)
        {
            int result = -1;
            int data = 0;
            if (val.Length > 0)
            {
                for (int i = 0; i < val.Length; i++)
                {
                    data = crc16calc(data, (byte)val[i]);
                }
                result = data;
            }
            return result;
        }

        /// <summary>
        /// Processes one byte in eight rounds, least significant bit first. When the low bit of the
        /// register differs from the low bit of the byte, the register is XORed with 0x810, shifted
        /// right and has bit 15 set; otherwise it is shifted right with bit 15 cleared. Starting
        /// from a value in 0..0xFFFF, the result stays in that range.
        /// </summary>
        private int crc16calc(int sCrc, int bByte)
        {
            for (int i = 0; i < 8; i++)
            {
                if (((sCrc & 0x1) ^ (bByte & 0x1)) != 0)
                {
                    sCrc = ((sCrc ^ 0x810) >> 1) | 0x8000;
                }
                else
                {
                    sCrc = (sCrc >> 1) & 0x7fff;
                }
                bByte = bByte >> 1;
            }
            return sCrc;
        }

        /// <summary>
        /// Each character becomes its code as at least two lowercase hex digits with no separator,
        /// so "A1" gives "4131". Characters above 0xFF give more than two digits, so the output
        /// cannot always be split back into pairs.
        /// </summary>
        public string ConvertStringToHex(string asciiString)
        {
            string hex = "";
            foreach (char c in asciiString)
            {
                int tmp = c;
                hex += String.Format("{0:x2}", (uint)System.Convert.ToUInt32(tmp.ToString()));

            }

            return hex;
        }

        /// <summary>
        /// Decodes with Encoding.Default, the same encoding clsLizenz uses for its text.
        /// </summary>
        public string ByteArrayToString(Byte[] arr)
        {
            return System.Text.Encoding.Default.GetString(arr);
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits followed by a space, so {0x0A, 0xFF} gives
        /// "0A FF " with a trailing space. The capacity of three characters per byte fits this
        /// exactly.
        /// </summary>
        public string ByteArrayToHexString(Byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);

            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));

            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Reads the text two hex digits at a time and turns each pair into one character, so
        /// "4142" gives "AB". The length must be even, because a single trailing digit makes
        /// Substring(0, 2) throw.
        /// </summary>
        public string ConvertHexToString(String HexValue)
        {
            string StrValue = "";

            while (HexValue.Length > 0)
            {
                StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
                HexValue = HexValue.Substring(2, HexValue.Length - 2);
            }

            return StrValue;
        }

        /// <summary>
        /// Spaces are removed first so that the spaced output of ByteArrayToHexString converts
        /// back: "0A FF " gives {0x0A, 0xFF}. An odd number of remaining digits makes the last
        /// Substring throw.
        /// </summary>
        public byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
                buffer[i / 2] = (byte)Convert.ToByte(s.Substring(i, 2), 16);
            return buffer;
        }

        /// <summary>
        /// ASCIIEncoding gives one byte per character and replaces each character outside 0..127
        /// with '?'.
        /// </summary>
        public byte[] StringToByteArray(string str)
        {
            return new ASCIIEncoding().GetBytes(str);
        }
        /// <summary>
        /// Writes each character code in lowercase hex without zero padding, each followed by a
        /// space, so a tab followed by '1' gives "9 31 ".
        /// </summary>
        public string StringToHex(string hexstring)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char t in hexstring)
            {
                //Note: X for upper, x for lower case letters
                sb.Append(Convert.ToInt32(t).ToString("x") + " ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Packs a value in 0..9999 into two bytes of four-bit decimal digits: thousands and
        /// hundreds go in the first byte, tens and units in the second. For example, 1234 gives
        /// {0x12, 0x34} and 7 gives {0x00, 0x07}.
        /// </summary>
        public byte[] IntToBCD(int input)
        {
            if ((input > 9999) || (input < 0))
            {
                throw new ArgumentOutOfRangeException("input");
            }
            //extract each digit
            int thousands = input / 1000;
            int remainder = input - (thousands * 1000);
            int hundreds = remainder / 100;
            remainder = remainder - (hundreds * 100);
            int tens = remainder / 10;
            int units = remainder - (tens * 10);
            //return the packed bytes
            return new byte[2] { (byte)((thousands << 4) | hundreds),
                                 (byte)((tens << 4) | units) };
        }

        /// <summary>
        /// Konvertiert einen BCD-Wert (binary coded decimal)
        /// in einen binären Wert
        /// </summary>
        /// <param name="Item">BCD-Wert</param>
        /// <returns></returns>
        public int BCDToBinaryCoded(int Item)
        {
            // Only the low byte is read, with the upper nibble as the tens digit and the lower
            // nibble as the units, so 0x45 (69) gives 45. Higher bits of Item are ignored.
            int hbit, lbit;

            hbit = (Item & 0xF0) >> 4;
            lbit = Item & 0x0F;

            return (hbit * 10) + lbit;
        }

        public int FromHex(string value)
        {
            // An optional 0x or 0X prefix is stripped because NumberStyles.HexNumber does not
            // accept it, so "0x1F" and "1F" both give 31.
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(2);
            }
            return int.Parse(value, System.Globalization.NumberStyles.HexNumber);
        }

        public int GetFirstOccurance(byte byteToFind, byte[] byteArray)
        {
            // Returns -1 when the byte does not occur.
            return Array.IndexOf(byteArray, byteToFind);
        }

        /// <summary>
        /// vergleicht zwei Zeitstempel (tt.mm.jjjj hh:mm:ss und tt.mm.jjjj hh:mm)
        /// </summary>
        /// <param name="dz1"></param>
        /// <param name="dz2"></param>
        /// <returns></returns>
        public int TimeCompare(string dz1, string dz2)
        {
            // dz1 must be "dd.mm.yyyy hh:mm:ss" with seconds, and dz2 must be "dd.mm.yyyy hh:mm",
            // whose seconds are taken as 0. Any format or range error is passed on to the caller.
            try
            {
                // Zeitstempel 1
                string[] split2 = dz1.Split(' ');
                string[] split22 = split2[0].Split('.');
                string[] split23 = split2[1].Split(':');

                //datum1
                DateTime dt1 = new DateTime(System.Convert.ToInt32(split22[2]), System.Convert.ToInt32(split22[1]), System.Convert.ToInt32(split22[0]), System.Convert.ToInt32(split23[0]), System.Convert.ToInt32(split23[1]), System.Convert.ToInt32(split23[2]));

                // Zeitstempel 2
                string[] split21 = dz2.Split(' ');

                string[] split24 = split21[0].Split('.');
                string[] split25 = split21[1].Split(':');

                DateTime dt2 = new DateTime(System.Convert.ToInt32(split24[2]), System.Convert.ToInt32(split24[1]), System.Convert.ToInt32(split24[0]), System.Convert.ToInt32(split25[0]), System.Convert.ToInt32(split25[1]), 0);

                // Compares dz2 against dz1, so the result is positive when dz2 is later. On the
                // same day, dz1 at 10:00:30 and dz2 at 10:01 give a positive value, while dz2 at
                // 10:00 gives a negative one.
                return DateTime.Compare(dt2, dt1);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string TimeDiff(string z1, string z2)
        {
            try
            {

                // Both strings are parsed with the current culture. The result is the number of
                // seconds from z1 to z2 as text, negative when z2 is earlier: 10:00:00 to 10:01:30
                // gives "90". If either string cannot be parsed, the result is "ERR".
                DateTime firstTime = Convert.ToDateTime(z1);
                DateTime lastTime = Convert.ToDateTime(z2);


                TimeSpan timeDifference = lastTime - firstTime;
                double diffSeconds = timeDifference.TotalSeconds;
                return diffSeconds.ToString();
            }
            catch (Exception)
            {
                return "ERR";
            }

        }

        public int KW(DateTime Datum)
        {
            // Week numbering follows the current culture's rule and first weekday, so the same
            // date can get different week numbers on differently configured systems.
            System.Globalization.CultureInfo cul = System.Globalization.CultureInfo.CurrentCulture;

            return cul.Calendar.GetWeekOfYear(Datum, cul.DateTimeFormat.CalendarWeekRule, cul.DateTimeFormat.FirstDayOfWeek);
        }

        public string FlugKW(string datum)
        {
            string result = "XX";

            try
            {
                DateTime d;
                System.Globalization.DateTimeFormatInfo dfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
                System.Globalization.Calendar cal = dfi.Calendar;
                // split is used only when the culture-aware parse fails. The text is then taken as
                // dd.mm.yyyy and rebuilt as yyyy-mm-dd for a second parse; if that also fails, the
                // catch returns "XX".
                string[] split = datum.Split('.');

                //Datum im Format der aktuellen Kultur
                if (!DateTime.TryParse(datum, out d))
                {
                    //Datum im Format: jjjj-mm-dd
                    d = DateTime.Parse(split[2] + "-" + split[1] + "-" + split[0]);
                }

                int flugKW = cal.GetWeekOfYear(d, dfi.CalendarWeekRule, dfi.FirstDayOfWeek);

                // DayOfWeek names are the English enum names whatever the culture, so the
                // comparison below works on any system.
                string tag = cal.GetDayOfWeek(d).ToString().ToUpper();

                // Monday to Wednesday count towards the previous week, so a Tuesday in week 10
                // gives "09" and a Monday in week 1 gives "00".
                if (tag == "MONDAY" || tag == "TUESDAY" || tag == "WEDNESDAY")
                {
                    flugKW = flugKW - 1;
                }

                // Padded to two digits, so 7 becomes "07".
                result = flugKW.ToString().PadLeft(2, '0');

            }
            catch (Exception)
            {
                return result;
            }
            return result;
        }

        public bool CheckString(string str)
        {
            // IsNullOrWhiteSpace alone already covers null and empty, so the result is false for
            // null, empty or whitespace-only text and true otherwise.
            if (string.IsNullOrEmpty(str) || string.IsNullOrWhiteSpace(str))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prüfen, ob Dir exist, gegebfalls erstellen
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public bool CheckDirectoryExists(string dir, bool create)
        {
            try
            {
                // Returns true when the directory exists or was just created. Returns false only
                // when it is missing and create is false. File-system errors reach the caller.
                if (!Directory.Exists(dir))
                {
                    if (!create) return false;
                    Directory.CreateDirectory(dir);
                }
                return true;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Renders only the lowest 8 bits, most significant first, so higher bits are dropped: 5
        /// gives "00000101" and 300 (0x12C) gives "00101100".
        /// </summary>
        public string GetIntBinaryString(int n)
        {
            int numberOfBits = 8;
            int decreseByOne = numberOfBits - 1;
            int i = 0;
            char[] b = new char[numberOfBits];

            try
            {
                // Bit i goes to position 7 - i, tracked by decreseByOne counting down from 7.
                for (; i < numberOfBits; i++)
                {
                    if ((n & (1 << i)) != 0)
                    {
                        b[decreseByOne] = '1';
                    }
                    else
                    {
                        b[decreseByOne] = '0';
                    }
                    decreseByOne--;
                }
                return new string(b);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string StringReverse(string val)
        {
            // Null, empty and whitespace-only input is returned unchanged.
            if (string.IsNullOrEmpty(val) || string.IsNullOrWhiteSpace(val))
            {
                return val;
            }
            try
            {
                char[] arr = val.ToCharArray();
                Array.Reverse(arr);
                return new string(arr);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Löschen der Werte, die keine Zahl sind.
        /// (ASCII-Bereich 0x30 <=> 0x39)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string RemoveTrashData(string str)
        {
            string s = "";
            // Expects space-separated hex byte tokens and keeps only "30" to "39", the ASCII
            // digits, in their order, so "02 31 32 0D" gives "31 32". When nothing is kept, the
            // original string is returned. The same happens on any exception, such as null input
            // failing at Split.
            string[] asciiNumber = { "30", "31", "32", "33", "34", "35", "36", "37", "38", "39" };

            try
            {
                string[] strarr = str.Split(' ');

                for (int i = 0; i < strarr.Length; i++)
                {
                    bool hit = false;
                    for (int j = 0; j < asciiNumber.Length; j++)
                    {
                        if (strarr[i] == asciiNumber[j])
                        {
                            hit = true;
                            break;
                        }
                    }
                    if (!hit)
                    {
                        strarr[i] = "";
                    }
                }

                for (int i = 0; i < strarr.Length; i++)
                {
                    if (strarr[i] != "")
                    {
                        s = s + strarr[i] + " ";
                    }
                }

                // Trim drops the space added after the last kept token.
                s = s.Trim();

                if (s == "")
                {
                    s = str;
                }

            }
            catch (Exception)
            {
                s = str;
            }
            return s;
        }

        /// <summary>
        /// Löschen aller Zeichen, die keine ASCII-Werte<br />
        /// von 0x20 - 0x7E (32 - 126) sind
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string DeleteOtherThanAscii(string str)
        {
            try
            {
                // The C# escapes make the class match any character outside space through '~', so
                // "Ä1 b" becomes "1 b", and tabs and line breaks are removed too. Null input
                // throws in Replace and is returned as is by the catch.
                Regex rgx = new Regex("[^\x20-\x7E]");
                return rgx.Replace(str, string.Empty);
            }
            catch (Exception)
            {
                return str;
            }
        }

        /// <summary>
        /// Wandelt einen DateiTime-Wert in UnixTimestamp (Sekunden vergangen seit 01.01.1970)
        /// </summary>
        /// <param name="dt">der umzurechnende DateTime-Wert</param>
        /// <param name="what">'m'=Minuten, 'h'=Stunden, 'd'=Tage, ansonsten Sekunden</param>
        /// <returns></returns>
        public double ToUnixTimeStamp(DateTime dt, string what = "s")
        {
            try
            {
                // Local and unspecified DateTime values are converted to UTC first, so the count
                // starts from midnight UTC. "m", "h" and "d" return fractional minutes, hours and
                // days, and any other value returns seconds. For example, one day after the
                // reference time with "h" gives 24.
                DateTime unixRefTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                TimeSpan spTime = dt.ToUniversalTime() - unixRefTime;
                if (what == "m") return spTime.TotalMinutes;
                if (what == "h") return spTime.TotalHours;
                if (what == "d") return spTime.TotalDays;
                return spTime.TotalSeconds;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public string ReplaceAllWhiteSpaces(string str)
        {
            // \s+ matches spaces, tabs and line breaks, and all of them are removed rather than
            // collapsed.
            return Regex.Replace(str, @"\s+", string.Empty);
        }

    }
}
