using System;
using System.Windows.Forms;

namespace Ixtelin.MiniInstaller
{
    class App
    {
        public static App Current;

        [STAThread]
        private static void Main()
        {
            Log.SetUp();
            Current = new App();
            new MiniInstallerVIewModel();
            // The window may hide to the tray, so the loop runs until OnShutdown, not until a form closes.
            Application.Run();
        }

        public void OnShutdown()
        {
            Application.Exit();
        }

        /// <summary>
        /// ExitWindowsEx needs SeShutdownPrivilege enabled on the process token first.
        /// </summary>
        public void OnRestartSystem()
        {
            IntPtr htok = IntPtr.Zero;
            NativeMethods.OpenProcessToken(NativeMethods.GetCurrentProcess(), NativeMethods.TOKEN_ADJUST_PRIVILEGES | NativeMethods.TOKEN_QUERY, ref htok);
            TokPriv1Luid tp;
            tp.Count = 1;
            tp.Luid = 0;
            tp.Attr = NativeMethods.SE_PRIVILEGE_ENABLED;
            NativeMethods.LookupPrivilegeValue(null, NativeMethods.SE_SHUTDOWN_NAME, ref tp.Luid);
            NativeMethods.AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            NativeMethods.ExitWindowsEx(NativeMethods.EWX_REBOOT | NativeMethods.EWX_FORCE, 0);
            OnShutdown();
        }
    }
}
