/*
 * Wires the installer's UI to WCFSender calls and to device events. The constructor checks
 * internet access and builds the UI with that result. It then sets the restart flag, subscribes to
 * the UI's static events, hands the UI a UIInfoSender and subscribes to device attach and detach.
 * Exit handlers pick a CleanUp.ExitOption and then shut down, reboot or keep running.
 */
using System;
using Ixtelin.UpdateNInstallManagerUI;
using System.Windows;
using System.ComponentModel;
using WinForms = System.Windows.Forms;

namespace Ixtelin.MiniInstaller
{
    class MiniInstallerVIewModel
    {
        private MiniInstallerUI miniInstallerUI;
        // NotifyIcon
        public static WinForms.NotifyIcon ni = null;

        /// <summary>
        /// Every event here is static, so each new instance adds another set of handlers; keeping
        /// one instance per process runs each exit path once.
        /// </summary>
        public MiniInstallerVIewModel()
        {            
            // Blocks the constructor until the web request finishes or fails, and any failure
            // passes false to the UI.
            bool bIsOnline = NetworkAvailability.CheckForInternetConnection();
            miniInstallerUI = new MiniInstallerUI(bIsOnline);
            SetUp_MiniInstaller();
        }

        private void SetUp_MiniInstaller()
        {
            // The restart flag set here is removed by DeleteFlag_Restart only on installed and
            // never-install exits, so install-later and a plain UI end leave it set.
            SetUp_Registry();
            SetUp_MiniInstallerUICallback();
            SetUp_MiniInstallerUI();            
            SetUp_RzDeviceDetectedCallback();                                                                
        }

        private void SetUp_Registry()
        {
            WCFSender.SetFlag_Restart();
        }

        private void SetUp_MiniInstallerUICallback()
        {            
            MiniInstallerUI.RaiseUpdateManagerModule += new EventHandler(EnterUpdateManagerModule);
            MiniInstallerUI.RaiseUnIWndClosedEvent += new EventHandler(UnIWindow_Closed);
            MiniInstallerUI.RaiseUnIWndClosingEvent += new CancelEventHandler(UnIWindow_Closing);
            MiniInstallerUI.RaiseExitWithSynapseInstalledEvent += new EventHandler(ExitWithSynapseInstalled);
            MiniInstallerUI.RaiseExitWithSynapseInstalledWithRebootEvent += new EventHandler(ExitWithSynapseInstalledWithReboot);
            MiniInstallerUI.RaiseExitWithSynapseInstalledWithRebootLaterEvent += new EventHandler(ExitWithSynapseInstalledWithRebootLater);
            MiniInstallerUI.RaiseExitWithSynapseInstallLaterEvent += new EventHandler(ExitWithSynapseInstallLater);
            MiniInstallerUI.RaiseExitWithSynapseNeverInstallEvent += new EventHandler(ExitWithSynapseNeverInstall);
            MiniInstallerUI.RaiseEndMiniInstallerUIEvent += new EventHandler(EndMiniInstallerUI);                       
        }

        private void SetUp_MiniInstallerUI()
        {
            MiniInstallerUI.SetUp_IUpdateManager(new UIInfoSender());
        }

        private void SetUp_RzDeviceDetectedCallback()
        {
            IxtelinDeviceMgr.RaiseRzDeviceDetectedEvent += new EventHandler(RzDeviceDetectedEventHandler);
            IxtelinDeviceMgr.RaiseRzDeviceDetachDetectedEvent += new EventHandler(RzDeviceDetachDetectedEventHandler);
        }

        private void EnterUpdateManagerModule(object sender, EventArgs e)
        {
            WCFSender.Start_UpdateManager();
        }

        public static event CancelEventHandler RaiseClosingEvent;
        /// <summary>
        /// Passing the CancelEventArgs through lets the callee stop the window from closing by
        /// setting Cancel.
        /// </summary>
        private void UnIWindow_Closing(object sender, CancelEventArgs e)
        {
            WCFSender.Closing_UnIWindow(sender, e);       
        }

        public static event EventHandler RaiseClosedEvent;
        private void UnIWindow_Closed(object sender, EventArgs e)
        {
            WCFSender.Closed_UnIWindow(sender, e);
        }

        private void ExitWithSynapseInstalled(object sender, EventArgs e)
        {
            CleanUp.CleanUp_MiniInstaller(CleanUp.ExitOption.INSTALLED);
            App.Current.OnShutdown();
        }

        private void ExitWithSynapseInstalledWithReboot(object sender, EventArgs e)
        {            
            // Cleanup finishes before the restart is requested.
            CleanUp.CleanUp_MiniInstaller(CleanUp.ExitOption.INSTALLED);
            App.Current.OnRestartSystem();
        }

        private void ExitWithSynapseInstalledWithRebootLater(object sender, EventArgs e)
        {            
            // Same cleanup as an immediate reboot, but the volatile reboot key is written instead
            // of restarting, and then the app shuts down.
            CleanUp.CleanUp_MiniInstaller(CleanUp.ExitOption.INSTALLED);
            CleanUp.CleanUp_SetFlagForIxtelinCore();
            App.Current.OnShutdown();            
        }

        private void ExitWithSynapseInstallLater(object sender, EventArgs e)
        {
            // LATER makes CleanUp do nothing, and this handler does not shut down, so the app
            // keeps running.
            CleanUp.CleanUp_MiniInstaller(CleanUp.ExitOption.LATER);
        }

        private void ExitWithSynapseNeverInstall(object sender, EventArgs e)
        {
            CleanUp.CleanUp_MiniInstaller(CleanUp.ExitOption.NEVER);
            App.Current.OnShutdown();
        }

        private void EndMiniInstallerUI(object sender, EventArgs e)
        {            
            // Shuts down with no CleanUp step, so the service and restart flag are left as they
            // are.
            App.Current.OnShutdown();
        }

        private void RzDeviceDetectedEventHandler(object sender, EventArgs e)
        {                     
            // Attach shows the balloon; the detach handler below hides it.
            MiniInstallerUI.SetBalloon_PopUp();
        }

        private void RzDeviceDetachDetectedEventHandler(object sender, EventArgs e)
        {            
            MiniInstallerUI.SetBalloon_Disappear();
        }

    }
}
