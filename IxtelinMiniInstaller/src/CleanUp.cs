/*
 * Ends the mini installer's work through static cleanup steps chosen by how the user left it.
 * CleanUp_MiniInstaller runs the WCFSender and WCFReceiver teardown for installed and
 * never-install exits and skips it for install-later. CleanUp_SetFlagForIxtelinCore only writes a
 * volatile per-user registry key.
 */
using Microsoft.Win32;
using System.Reflection;

namespace Ixtelin.MiniInstaller
{
    class CleanUp
    {
        public enum ExitOption
        {
            INSTALLED,
            LATER,
            NEVER
        }
        #region DUT

        public static void CleanUp_MiniInstallerPackage()
        {
            // remove MiniInstaller this time package if exists
            WCFSender.CleanUp_RzWizardPkg();
        }

        #endregion

        public static void CleanUp_MiniInstaller(ExitOption eo)
        {
            switch (eo)
            {
                // Runs the same five calls, in the same order, as NEVER.
                case ExitOption.INSTALLED:

                    WCFSender.UnInstall_WindowsService();
                    WCFSender.DeleteFlag_Restart();
                    WCFSender.CleanUp_Package();

                    WCFReceiver.Callback_CleanUp();
                    WCFSender.CleanUp();

                    break;

                case ExitOption.NEVER:

                    WCFSender.UnInstall_WindowsService();
                    WCFSender.DeleteFlag_Restart();
                    WCFSender.CleanUp_Package();

                    WCFReceiver.Callback_CleanUp();
                    WCFSender.CleanUp();
                    break;

                // Nothing is removed, so the service, restart flag and package all stay.
                case ExitOption.LATER:
                    break;
            }
        }

       
        public static void CleanUp_SetFlagForIxtelinCore()
        {
            // Volatile keys live only in memory and are lost once the user's hive unloads, such as
            // at logoff or reboot.
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\Ixtelin\Core\Reboot", RegistryKeyPermissionCheck.Default, RegistryOptions.Volatile);
            if (rk == null)
            {
                Log.LoggerInstance.Debug("RzWizard : {0} : {1}", MethodBase.GetCurrentMethod().Name, "CleanUp_SetFlagForIxtelinCore Create reboot key failed");
            }
            rk?.Close();
        }

    }
}
