/*
 * Serves the installer's calls into the service. It keeps the caller's callback channel in a
 * static field, so SynapseMessage and the update run can reach that installer. It also writes the
 * restart path to the registry, hands cleanup and uninstall to RzWizardService, and runs the
 * update on a pool thread. A static flag is set before the update is queued and cleared after it
 * ends, and Closing_UnIWindow reads it. Closed_UnIWindow drops the callback, after which
 * SynapseMessage does nothing.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Ixtelin.Emily.Common;
using Ixtelin.MiniInstaller;
using Ixtelin.MiniInstallerService;
using Ixtelin.MiniInstallerService.UpdateManager;
using Ixtelin.UpdateClient;
using Microsoft.Win32;

namespace RzWizardUIRes
{
    /// <summary>
    /// The service's side of the mini installer's link; it keeps the connected installer's
    /// callback for the update notices and the core app's message.
    /// </summary>
    public class WCF_MiniInstallUI : WCF_IMiniInstallUI
    {
        /// <summary>
        /// Static, so the callback saved by one call is the one used by any later call.
        /// </summary>
        private static WCF_IMiniInstallUICallback m_callback;
        /// <summary>
        /// Volatile because the pool thread clears it while WCF calls on other threads read it.
        /// </summary>
        private static volatile bool m_updating;

        public static void SynapseMessage()
        {
            m_callback?.SynapseMessage();
        }

        public void SetFlag_Restart(string miniInstallerPath)
        {
            // The channel is saved before the registry write, so a SynapseMessage can reach this
            // installer even if the write throws.
            m_callback = OperationContext.Current.GetCallbackChannel<WCF_IMiniInstallUICallback>();
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(RzWizardService.RunKey))
            {
                rk.SetValue(RzWizardService.RunValue, miniInstallerPath);
            }
        }

        public void DeleteFlag_Restart()
        {
            RzWizardService.OnDeleteFlag_Restart();
        }

        public void UnInstall_WindowsService()
        {
            RzWizardService.OnUninstall();
        }

        public void CleanUp_Package()
        {
            RzWizardService.OnCleanUpPackage();
        }

        public void CleanUp_RzWizardPkg()
        {
            RzWizardService.DeleteFolder(RzWizardService.RzWizardPkgFolder);
        }

        public void Start_UpdateManager()
        {
            m_callback = OperationContext.Current.GetCallbackChannel<WCF_IMiniInstallUICallback>();
            // Set before queuing, so a Closing_UnIWindow call right after this returns false even
            // before the worker has started.
            m_updating = true;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    Localization.SetUp();
                    EditionIDDevices.Register();
                    // The worker reads the static field, so a Closed_UnIWindow that runs first
                    // would hand the update a null callback.
                    Singleton<RzUpdate>.Instance.UpdateNInstall(m_callback);
                }
                catch (Exception e)
                {
                    Log.LoggerInstance.Debug("RzWizard Service : {0} exception : {1}", MethodBase.GetCurrentMethod().Name, e);
                }
                finally
                {
                    // Cleared whether the update ends or throws, so the window can close again
                    // either way.
                    m_updating = false;
                }
            });
        }

        /// <summary>
        /// The window may not close while an update runs.
        /// </summary>
        public bool Closing_UnIWindow()
        {
            return !m_updating;
        }

        public void Closed_UnIWindow()
        {
            m_callback = null;
        }
    }
}
