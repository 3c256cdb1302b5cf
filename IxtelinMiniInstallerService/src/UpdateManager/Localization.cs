/*
 * Sets the resource culture for the service at startup, after first calling the Win32 user-default
 * locale query. Any exception is logged and swallowed, so startup goes on.
 */
using Ixtelin.Storage;
using Ixtelin.MiniInstaller;
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;



namespace Ixtelin.MiniInstallerService.UpdateManager
{
    class Localization
    {
        #region Public Function Implementation

        public static void SetUp()
        {
            try
            {
                GetUserDefaultLCID();
                Resources.Cultures.Resources.Culture = new CultureInfo("");
                Log.LoggerInstance.Debug("RzWizard Service : {0} : {1}", MethodBase.GetCurrentMethod().Name, "Localization.SetUp() Successfully.");
            }
            catch (Exception e)
            {
                Log.LoggerInstance.Debug("RzWizard Service : {0} exception : {1}", MethodBase.GetCurrentMethod().Name, e);
            }
        }

        /// <summary>
        /// Win32 call that returns the locale identifier of the current user's default locale.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetUserDefaultLCID();
        #endregion
    }
}
