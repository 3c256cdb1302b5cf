/*
 * Declares Win32 calls for moving or replacing files and for logging off, shutting down or
 * rebooting. A reboot needs the usual sequence: OpenProcessToken on GetCurrentProcess with
 * TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, then LookupPrivilegeValue for SE_SHUTDOWN_NAME, then
 * AdjustTokenPrivileges with a TokPriv1Luid holding SE_PRIVILEGE_ENABLED, and finally
 * ExitWindowsEx. Without the enabled privilege, ExitWindowsEx fails.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixtelin.MiniInstaller
{
    /// <summary>
    /// Flags combine by OR; for example, MOVEFILE_REPLACE_EXISTING | MOVEFILE_DELAY_UNTIL_REBOOT
    /// gives 0x5.
    /// </summary>
    [Flags]
    public enum MoveFileFlags
    {
        MOVEFILE_REPLACE_EXISTING = 0x00000001,
        MOVEFILE_COPY_ALLOWED = 0x00000002,
        MOVEFILE_DELAY_UNTIL_REBOOT = 0x00000004,
        MOVEFILE_WRITE_THROUGH = 0x00000008,
        MOVEFILE_CREATE_HARDLINK = 0x00000010,
        MOVEFILE_FAIL_IF_NOT_TRACKABLE = 0x00000020
    }

    /// <summary>
    /// TOKEN_PRIVILEGES holding a single LUID_AND_ATTRIBUTES entry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TokPriv1Luid
    {
        /// <summary>
        /// Pack = 1 keeps Luid at offset 4 right after Count, matching the native 16-byte layout
        /// for one entry with Count set to 1.
        /// </summary>
        public int Count;
        public long Luid;
        public int Attr;
    }

    class NativeMethods
    {
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
        internal const Int32 EWX_LOGOFF = 0x00000000;
        internal const Int32 EWX_SHUTDOWN = 0x00000001;
        /// <summary>
        /// EWX values combine; for example, EWX_REBOOT | EWX_FORCE is 0x6 and closes applications
        /// without asking them.
        /// </summary>
        internal const Int32 EWX_REBOOT = 0x00000002;
        internal const Int32 EWX_FORCE = 0x00000004;
        internal const Int32 EWX_POWEROFF = 0x00000008;
        internal const Int32 EWX_FORCEIFHUNG = 0x00000010;
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call returned false.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);

        // API for Reboot
        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool ExitWindowsEx(int flg, int rea);
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();
        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);
        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);

    }
}
