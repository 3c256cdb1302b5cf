/*
 * Runs as a Windows service that hosts two local net.tcp endpoints, one for the core app and one
 * for the mini installer. It also offers static clean-up steps. OnStart opens both hosts and
 * OnStop closes them. The helpers remove the service, remove the logon Run value and delete the
 * downloaded packages.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using Ixtelin.MiniInstaller;
using Ixtelin.UpdateClient;
using Microsoft.Win32;
using RzWizardUIRes;

namespace Ixtelin.MiniInstallerService
{
    public class RzWizardService : ServiceBase
    {
        public const string Name = "RzWizardService";
        /// <summary>
        /// The core app's endpoint; the installer's endpoint uses WCFSender.Address.
        /// </summary>
        public const string SynapseAddress = "net.tcp://localhost:8731/WCF_Synapse";
        /// <summary>
        /// The Run value that starts the mini installer again at logon until it is done.
        /// </summary>
        public const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        public const string RunValue = "RzWizard";
        /// <summary>
        /// Where the mini installer's own package is unpacked.
        /// </summary>
        public static readonly string RzWizardPkgFolder = Path.Combine(RzUpdate.IxtelinFolder, "RzWizardPkg");

        private ServiceHost m_synapseHost;
        private ServiceHost m_miniInstallUIHost;

        public RzWizardService()
        {
            ServiceName = Name;
        }

        protected override void OnStart(string[] args)
        {
            // Logging is set up before the hosts open so that the start line below can be written.
            Log.SetUp();
            m_synapseHost = new ServiceHost(typeof(WCF_Synapse));
            m_synapseHost.AddServiceEndpoint(typeof(WCF_ISynapse), new NetTcpBinding(SecurityMode.None), SynapseAddress);
            m_synapseHost.Open();
            m_miniInstallUIHost = new ServiceHost(typeof(WCF_MiniInstallUI));
            m_miniInstallUIHost.AddServiceEndpoint(typeof(WCF_IMiniInstallUI), new NetTcpBinding(SecurityMode.None), WCFSender.Address);
            m_miniInstallUIHost.Open();
            Log.LoggerInstance.Debug("RzWizard Service : {0} : started, listening on {1} and {2}", MethodBase.GetCurrentMethod().Name, SynapseAddress, WCFSender.Address);
        }

        protected override void OnStop()
        {
            m_synapseHost.Close();
            m_miniInstallUIHost.Close();
        }

        /// <summary>
        /// Deletes this service from the Service Control Manager; it keeps serving until stopped.
        /// </summary>
        public static void OnUninstall()
        {
            // sc.exe runs without a shell, and the call blocks until it exits; its exit code is
            // not checked.
            Process.Start(new ProcessStartInfo("sc.exe", "delete " + Name) { UseShellExecute = false }).WaitForExit();
        }

        public static void OnDeleteFlag_Restart()
        {
            // The key is opened for writing under HKLM. If the key is missing, rk is null and
            // nothing happens. The false argument makes DeleteValue do nothing when the value is
            // absent.
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(RunKey, true))
            {
                rk?.DeleteValue(RunValue, false);
            }
        }

        public static void OnCleanUpPackage()
        {
            DeleteFolder(RzUpdate.PackagesFolder);
        }

        /// <summary>
        /// Deletes the folder and everything in it; a missing folder is not an error.
        /// </summary>
        public static void DeleteFolder(string folder)
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
