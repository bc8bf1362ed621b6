/*
 * Turns one named privilege on or off in the current process's token. SetPrivilege opens the token
 * with adjust and query rights and looks up the privilege's LUID on the local machine. It then
 * passes a single-entry TOKEN_PRIVILEGES to AdjustTokenPrivileges. Once the open succeeds, the
 * handle is closed in finally on every path.
 */
using System;
using System.Runtime.InteropServices;

namespace CysaZo
{
    /// <summary>
    /// Switches a privilege of the own process token on or off (AdjustTokenPrivileges).
    /// </summary>
    public static class TokenPrivilegesAccess
    {
        private const int TOKEN_ADJUST_PRIVILEGES = 0x20;
        private const int TOKEN_QUERY = 0x8;
        private const int SE_PRIVILEGE_ENABLED = 0x2;

        [StructLayout(LayoutKind.Sequential)]
        private struct LUID
        {
            public uint LowPart;
            public int HighPart;
        }

        /// <summary>
        /// Holds exactly one LUID_AND_ATTRIBUTES entry inline, so PrivilegeCount must stay 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct TOKEN_PRIVILEGES
        {
            public int PrivilegeCount;
            public LUID Luid;
            public int Attributes;
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out LUID luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAll, ref TOKEN_PRIVILEGES newState, int bufferLength, IntPtr previousState, IntPtr returnLength);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public static bool EnablePrivilege(string privilege)
        {
            return SetPrivilege(privilege, SE_PRIVILEGE_ENABLED);
        }

        public static bool DisablePrivilege(string privilege)
        {
            // Attributes 0 clears SE_PRIVILEGE_ENABLED, which disables the privilege.
            return SetPrivilege(privilege, 0);
        }

        /// <summary>
        /// Returns false when the token cannot be opened or the privilege name is unknown. A true
        /// result means the Win32 call succeeded, not that the privilege is held:
        /// AdjustTokenPrivileges also returns true for an unheld privilege and reports that only
        /// through the last error.
        /// </summary>
        private static bool SetPrivilege(string privilege, int attributes)
        {
            if (!OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out IntPtr token))
            {
                return false;
            }
            try
            {
                var tp = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Attributes = attributes };
                // A null system name makes the lookup use the local machine.
                if (!LookupPrivilegeValue(null, privilege, out tp.Luid))
                {
                    return false;
                }
                // With disableAll false, only the entry in tp is changed. Buffer length 0 and null
                // pointers ask for no copy of the previous state.
                return AdjustTokenPrivileges(token, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            }
            finally
            {
                CloseHandle(token);
            }
        }
    }
}
