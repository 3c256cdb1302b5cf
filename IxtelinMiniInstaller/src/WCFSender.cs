/*
 * Sends the installer's requests to the local service over one net.tcp duplex channel kept in
 * statics. Channel opens that channel lazily on first use and attaches a WCFReceiver for the
 * service's notices. Every request goes through Channel, so once CleanUp has aborted the channel,
 * requests are silently skipped.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;

namespace Ixtelin.MiniInstaller
{
    /// <summary>
    /// The installer's side of the link: each call runs the service operation of its name.
    /// </summary>
    public class WCFSender
    {
        /// <summary>
        /// The service hosts its endpoint at this same address, so both sides share one value.
        /// </summary>
        public const string Address = "net.tcp://localhost:8732/WCF_MiniInstallUI";

        private static WCF_IMiniInstallUI m_channel;
        private static bool m_cleanedUp;

        /// <summary>
        /// One duplex channel, opened on first use with a WCFReceiver taking the service's
        /// notices; null once CleanUp has run, so later calls do nothing.
        /// </summary>
        private static WCF_IMiniInstallUI Channel
        {
            get
            {
                if (m_channel == null && !m_cleanedUp)
                {
                    // SecurityMode.None matches the binding on the service's endpoint. Only the
                    // channel is kept, not the factory.
                    var factory = new DuplexChannelFactory<WCF_IMiniInstallUI>(new InstanceContext(new WCFReceiver()), new NetTcpBinding(SecurityMode.None), Address);
                    m_channel = factory.CreateChannel();
                }
                return m_channel;
            }
        }

        public static void SetFlag_Restart()
        {
            // Sends the path of this assembly along with the request.
            Channel?.SetFlag_Restart(typeof(WCFSender).Assembly.Location);
        }

        public static void DeleteFlag_Restart()
        {
            Channel?.DeleteFlag_Restart();
        }

        public static void UnInstall_WindowsService()
        {
            Channel?.UnInstall_WindowsService();
        }

        public static void CleanUp_Package()
        {
            Channel?.CleanUp_Package();
        }

        public static void CleanUp_RzWizardPkg()
        {
            Channel?.CleanUp_RzWizardPkg();
        }

        public static void Start_UpdateManager()
        {
            Channel?.Start_UpdateManager();
        }

        public static void Closing_UnIWindow(object sender, CancelEventArgs e)
        {
            if (Channel != null)
            {
                // The service answers whether the close may go on, and false cancels it. Without a
                // channel the close simply proceeds.
                e.Cancel = !Channel.Closing_UnIWindow();
            }
        }

        public static void Closed_UnIWindow(object sender, EventArgs e)
        {
            Channel?.Closed_UnIWindow();
        }

        public static void CleanUp()
        {
            // Abort ends the channel at once without waiting for pending calls. Setting
            // m_cleanedUp stops Channel from opening a new one.
            if (m_channel != null)
            {
                ((ICommunicationObject)m_channel).Abort();
                m_channel = null;
            }
            m_cleanedUp = true;
        }
    }
}
