using System.ServiceModel;
using System.Windows.Forms;

namespace Ixtelin.MiniInstaller
{
    /// <summary>
    /// Takes the service's notices and hands each to the UIInfoSender static of its name. The
    /// window marshals them to its own thread, so they are not bound to the caller's context.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class WCFReceiver : WCF_IMiniInstallUICallback
    {
        private static volatile bool m_cleanedUp;

        public void SetDownloadProgress(int value) { if (!m_cleanedUp) UIInfoSender.SetDownloadProgress(value); }
        public void SetDownloadProgressWaiting(bool value) { if (!m_cleanedUp) UIInfoSender.SetDownloadProgressWaiting(value); }
        public void SetInstallationError(int value) { if (!m_cleanedUp) UIInfoSender.SetInstallationError(value); }
        public void SetInstallProgress(int value) { if (!m_cleanedUp) UIInfoSender.SetInstallProgress(value); }
        public void SetInternetLostError(int value) { if (!m_cleanedUp) UIInfoSender.SetInternetLostError(value); }
        public void SetProgress(int value) { if (!m_cleanedUp) UIInfoSender.SetProgress(value); }
        public void SetProgressInfo(string value) { if (!m_cleanedUp) UIInfoSender.SetProgressInfo(value); }
        public void SetProgressWaiting(bool value) { if (!m_cleanedUp) UIInfoSender.SetProgressWaiting(value); }
        public void SetStatus(string value) { if (!m_cleanedUp) UIInfoSender.SetStatus(value); }
        public void SetUpdateNInstallationCompleted(bool value) { if (!m_cleanedUp) UIInfoSender.SetUpdateNInstallationCompleted(value); }

        /// <summary>
        /// The core app has asked for the wizard to be uninstalled.
        /// </summary>
        public void SynapseMessage()
        {
            if (!m_cleanedUp)
            {
                MessageBox.Show("The Ixtelin core app is uninstalling the mini installer.", "Ixtelin Mini Installer");
            }
        }

        public static void Callback_CleanUp()
        {
            m_cleanedUp = true;
        }
    }
}
