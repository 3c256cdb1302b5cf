/*
 * Process entry point that gives one service instance to the Windows service control manager.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Ixtelin.MiniInstallerService
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            var ServicesToRun = new ServiceBase[] { new RzWizardService() };
            // ServiceBase.Run blocks until the service stops, so Main returns only after that.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
