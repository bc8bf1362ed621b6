/*
 * Managed mirrors of Win32 time structures for P/Invoke, plus a parser for the registry's binary
 * TZI value. The native mirrors rely on declaration order and fixed inline Unicode name buffers to
 * match the Win32 layout, so their fields must not be reordered or resized.
 * RegistryTimeZoneInformation is a class filled by hand, not by the marshaller, and its field
 * order differs from the TZI byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace CysaZo
{
    /// <summary>
    /// Win32 SYSTEMTIME: eight 16-bit fields in this order (SetLocalTime and the time-zone calls).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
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
    /// Win32 TIME_ZONE_INFORMATION (SetTimeZoneInformation).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TimeZoneInformation
    {
        public int Bias;
        /// <summary>
        /// ByValTStr with SizeConst 32 marshals an inline buffer of 32 UTF-16 characters; a longer
        /// name is cut to 31 characters plus the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public SYSTEMTIME StandardDate;
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public SYSTEMTIME DaylightDate;
        public int DaylightBias;
    }

    /// <summary>
    /// Win32 DYNAMIC_TIME_ZONE_INFORMATION (SetDynamicTimeZoneInformation).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DynamicTimeZoneInformation
    {
        public int Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public SYSTEMTIME StandardDate;
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public SYSTEMTIME DaylightDate;
        public int DaylightBias;
        /// <summary>
        /// Same inline scheme as the name buffers, with 128 characters for the zone's key name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string TimeZoneKeyName;
        /// <summary>
        /// U1 marshals the bool as one byte, matching the native BOOLEAN; the default four-byte
        /// bool would change the struct's size.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool DynamicDaylightTimeDisabled;
    }

    /// <summary>
    /// The 44-byte "TZI" value of a zone under HKLM\...\Time Zones: Bias, StandardBias and
    /// DaylightBias (int), then StandardDate and DaylightDate (SYSTEMTIME).
    /// </summary>
    public class RegistryTimeZoneInformation
    {
        public int Bias;
        public int StandardBias;
        public int DaylightBias;
        public SYSTEMTIME StandardDate;
        public SYSTEMTIME DaylightDate;

        /// <summary>
        /// Any length other than 44 is rejected: three ints take 12 bytes and two 16-byte
        /// SYSTEMTIMEs take 32, which makes 44.
        /// </summary>
        public RegistryTimeZoneInformation(byte[] tzi)
        {
            if (tzi == null || tzi.Length != 44)
            {
                throw new ArgumentException("TZI muss 44 Bytes lang sein.", nameof(tzi));
            }
            // BitConverter reads in the machine's byte order, which matches the little-endian TZI
            // value on little-endian hardware.
            Bias = BitConverter.ToInt32(tzi, 0);
            StandardBias = BitConverter.ToInt32(tzi, 4);
            DaylightBias = BitConverter.ToInt32(tzi, 8);
            StandardDate = ReadSystemTime(tzi, 12);
            // DaylightDate starts at 12 + 16 = 28, right after StandardDate.
            DaylightDate = ReadSystemTime(tzi, 28);
        }

        /// <summary>
        /// Reads eight consecutive 16-bit values starting at o, in SYSTEMTIME field order; the last
        /// is at o + 14, so each call consumes 16 bytes.
        /// </summary>
        private static SYSTEMTIME ReadSystemTime(byte[] b, int o)
        {
            return new SYSTEMTIME
            {
                year = BitConverter.ToInt16(b, o),
                month = BitConverter.ToInt16(b, o + 2),
                dayOfWeek = BitConverter.ToInt16(b, o + 4),
                day = BitConverter.ToInt16(b, o + 6),
                hour = BitConverter.ToInt16(b, o + 8),
                minute = BitConverter.ToInt16(b, o + 10),
                second = BitConverter.ToInt16(b, o + 12),
                milliseconds = BitConverter.ToInt16(b, o + 14)
            };
        }
    }
}
