/*
 * Builds the installer window: a status line, a step counter and three progress bars above a row
 * of buttons. That row is swapped as the run moves from offer to progress to result. Button clicks
 * and the user's closing of the window go out as static events for the view model.
 * SetUp_IUpdateManager wires a notice source so that each notice is posted to the window thread
 * with BeginInvoke. The static helpers reach the window through m_instance, so the window must be
 * built before any of them is called; it also creates the tray icon held in
 * MiniInstallerVIewModel.ni.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixtelin.MiniInstaller;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// The mini installer's window and tray icon. Its choices are raised as static events for the
    /// view model; the update notices arrive on other threads and are marshalled to this one.
    /// </summary>
    public class MiniInstallerUI : Form
    {
        public static event EventHandler RaiseUpdateManagerModule;
        public static event CancelEventHandler RaiseUnIWndClosingEvent;
        public static event EventHandler RaiseUnIWndClosedEvent;
        public static event EventHandler RaiseExitWithSynapseInstalledEvent;
        public static event EventHandler RaiseExitWithSynapseInstalledWithRebootEvent;
        public static event EventHandler RaiseExitWithSynapseInstalledWithRebootLaterEvent;
        public static event EventHandler RaiseExitWithSynapseInstallLaterEvent;
        public static event EventHandler RaiseExitWithSynapseNeverInstallEvent;
        public static event EventHandler RaiseEndMiniInstallerUIEvent;

        /// <summary>
        /// Set by the constructor; the static methods act on the last window built.
        /// </summary>
        private static MiniInstallerUI m_instance;

        private readonly Label m_status = new Label { Width = 400, Height = 50 };
        private readonly Label m_progressInfo = new Label { Width = 400 };
        private readonly ProgressBar m_progress = new ProgressBar { Width = 400 };
        private readonly ProgressBar m_downloadProgress = new ProgressBar { Width = 400 };
        private readonly ProgressBar m_installProgress = new ProgressBar { Width = 400 };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };

        /// <summary>
        /// online picks the first prompt and decides whether Install is enabled. The window is
        /// shown at the end of construction.
        /// </summary>
        public MiniInstallerUI(bool online)
        {
            m_instance = this;
            Text = "Ixtelin Mini Installer";
            ClientSize = new Size(420, 270);
            var body = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            body.Controls.AddRange(new Control[] { m_status, m_progressInfo, m_progress, new Label { Text = "Download" }, m_downloadProgress, new Label { Text = "Install" }, m_installProgress });
            Controls.Add(body);
            Controls.Add(m_buttons);

            MiniInstallerVIewModel.ni = new NotifyIcon { Icon = SystemIcons.Application, Text = Text, Visible = true };

            m_status.Text = online ? "Install the software for your Ixtelin device now?" : "There is no internet connection. Connect to the internet to install.";
            // Clearing the buttons before raising the event leaves the window with no choices
            // while the run goes on, until a result notice puts new ones in.
            Button install = MakeButton("Install", delegate { SetButtons(); RaiseUpdateManagerModule?.Invoke(this, EventArgs.Empty); });
            install.Enabled = online;
            // The panel flows right to left, so Install, added first, sits at the right edge.
            // Later hides the window but keeps the tray icon, and SetBalloon_PopUp shows the
            // window again.
            SetButtons(install,
                MakeButton("Later", delegate { RaiseExitWithSynapseInstallLaterEvent?.Invoke(this, EventArgs.Empty); Hide(); }),
                MakeButton("No, Thanks", delegate { RaiseExitWithSynapseNeverInstallEvent?.Invoke(this, EventArgs.Empty); }));
            Show();
        }

        /// <summary>
        /// The window is captured when the handlers are subscribed. Each handler only queues work
        /// with BeginInvoke, so a notice source may call from any thread without waiting for the
        /// window.
        /// </summary>
        public static void SetUp_IUpdateManager(IUpdateNInstallManagerUI ui)
        {
            MiniInstallerUI w = m_instance;
            ui.SetStatusEventHandler += (s, e) => w.OnUI(() => w.m_status.Text = e.Value);
            ui.SetProgressInfoEventHandler += (s, e) => w.OnUI(() => w.m_progressInfo.Text = e.Value);
            ui.SetProgressEventHandler += (s, e) => w.OnUI(() => w.m_progress.Value = e.Value);
            ui.SetDownloadProgressEventHandler += (s, e) => w.OnUI(() => w.m_downloadProgress.Value = e.Value);
            ui.SetInstallProgressEventHandler += (s, e) => w.OnUI(() => w.m_installProgress.Value = e.Value);
            // Only the overall and download bars have a waiting state; the install bar has none.
            ui.SetProgressWaitingEventHandler += (s, e) => w.OnUI(() => w.m_progress.Style = e.Value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous);
            ui.SetDownloadProgressWaitingEventHandler += (s, e) => w.OnUI(() => w.m_downloadProgress.Style = e.Value ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous);
            // Both error notices lead to a single OK button that raises
            // RaiseEndMiniInstallerUIEvent.
            ui.SetInstallationErrorEventHandler += (s, e) => w.OnUI(w.ShowEnd);
            ui.SetInternetLostErrorEventHandler += (s, e) => w.OnUI(w.ShowEnd);
            ui.SetUpdateNInstallCompletedEventHandler += (s, e) => w.OnUI(() => w.ShowCompleted(e.Value));
        }

        public static void SetBalloon_PopUp()
        {
            m_instance.OnUI(() =>
            {
                // 10000 is the balloon timeout in milliseconds. Showing the window brings it back
                // if Later had hidden it.
                MiniInstallerVIewModel.ni.ShowBalloonTip(10000, "Ixtelin", "An Ixtelin device is attached. Its software can be installed now.", ToolTipIcon.Info);
                m_instance.Show();
            });
        }

        public static void SetBalloon_Disappear()
        {
            // A NotifyIcon has no call to hide its balloon; hiding the icon takes the balloon with it.
            m_instance.OnUI(() =>
            {
                MiniInstallerVIewModel.ni.Visible = false;
                MiniInstallerVIewModel.ni.Visible = true;
            });
        }

        /// <summary>
        /// Only the window's X asks the view model; closing through App.OnShutdown does not.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A handler can set e.Cancel, as WCFSender.Closing_UnIWindow does, to keep the window
            // open.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                RaiseUnIWndClosingEvent?.Invoke(this, e);
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The tray icon is disposed on every close, whatever the reason, so it does not stay
            // in the tray.
            MiniInstallerVIewModel.ni.Dispose();
            // Only a user close reports the closing and the end to the view model; other closes
            // raise nothing here.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                RaiseUnIWndClosedEvent?.Invoke(this, e);
                RaiseEndMiniInstallerUIEvent?.Invoke(this, e);
            }
        }

        /// <summary>
        /// restart comes from UnICompltedEventArgs.Value. True offers restart now or later; false
        /// offers a single OK.
        /// </summary>
        private void ShowCompleted(bool restart)
        {
            if (restart)
            {
                SetButtons(MakeButton("Restart Now", delegate { RaiseExitWithSynapseInstalledWithRebootEvent?.Invoke(this, EventArgs.Empty); }),
                    MakeButton("Restart Later", delegate { RaiseExitWithSynapseInstalledWithRebootLaterEvent?.Invoke(this, EventArgs.Empty); }));
            }
            else
            {
                SetButtons(MakeButton("OK", delegate { RaiseExitWithSynapseInstalledEvent?.Invoke(this, EventArgs.Empty); }));
            }
        }

        private void ShowEnd()
        {
            SetButtons(MakeButton("OK", delegate { RaiseEndMiniInstallerUIEvent?.Invoke(this, EventArgs.Empty); }));
        }

        /// <summary>
        /// BeginInvoke returns without waiting, and the posted actions run on the window thread in
        /// the order they were posted.
        /// </summary>
        private void OnUI(MethodInvoker action)
        {
            BeginInvoke(action);
        }

        private static Button MakeButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Clearing first replaces the whole row; calling with no buttons leaves the row empty.
        /// </summary>
        private void SetButtons(params Button[] buttons)
        {
            m_buttons.Controls.Clear();
            m_buttons.Controls.AddRange(buttons);
        }
    }
}
