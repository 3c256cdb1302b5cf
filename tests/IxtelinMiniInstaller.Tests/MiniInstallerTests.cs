/*
 * Drives the installer against the running service shared through the service collection. One test
 * checks that each static UIInfoSender notice raises only its own event on a relay instance, in
 * call order. The other starts the installer's view model and follows one session through the
 * window. Controls are found by their text. The session hides the window with Later, shows it
 * again when a device file appears, installs, and restarts. Along the way the test checks the
 * registry run value, the package folders and the sc log count.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ixtelin.MiniInstaller;
using Ixtelin.UpdateClient;
using Ixtelin.UpdateNInstallManagerUI;
using Xunit;
using static IxtelinMiniInstaller.Tests.ServiceFixture;

namespace IxtelinMiniInstaller.Tests
{
    [Collection("service")]
    public class MiniInstallerTests
    {
        [Fact]
        public void EachNoticeReachesOnlyItsOwnEvent()
        {
            // The notices below are sent through static methods, and the test expects every one of
            // them to be heard by handlers on this instance.
            var relay = new UIInfoSender();
            var heard = new List<string>();
            relay.SetDownloadProgressEventHandler += (s, e) => heard.Add("download " + e.Value);
            relay.SetDownloadProgressWaitingEventHandler += (s, e) => heard.Add("download waiting");
            relay.SetInstallationErrorEventHandler += (s, e) => heard.Add("installation error");
            relay.SetInstallProgressEventHandler += (s, e) => heard.Add("install " + e.Value);
            relay.SetInternetLostErrorEventHandler += (s, e) => heard.Add("internet lost");
            relay.SetProgressEventHandler += (s, e) => heard.Add("progress " + e.Value);
            relay.SetProgressInfoEventHandler += (s, e) => heard.Add("info " + e.Value);
            relay.SetProgressWaitingEventHandler += (s, e) => heard.Add("waiting");
            relay.SetStatusEventHandler += (s, e) => heard.Add("status " + e.Value);
            relay.SetUpdateNInstallCompletedEventHandler += (s, e) => heard.Add("completed " + e.Value);

            UIInfoSender.SetDownloadProgress(1);
            UIInfoSender.SetDownloadProgressWaiting(true);
            UIInfoSender.SetInstallationError(2);
            UIInfoSender.SetInstallProgress(3);
            UIInfoSender.SetInternetLostError(4);
            UIInfoSender.SetProgress(5);
            UIInfoSender.SetProgressInfo("1 of 2");
            UIInfoSender.SetProgressWaiting(true);
            UIInfoSender.SetStatus("Installing...");
            UIInfoSender.SetUpdateNInstallationCompleted(true);

            // Ten calls must give ten entries in this order, so a notice that raised a second
            // event, or none, would change the list.
            Assert.Equal(new[] { "download 1", "download waiting", "installation error", "install 3", "internet lost", "progress 5", "info 1 of 2", "waiting", "status Installing...", "completed True" }, heard);
        }

        /// <summary>
        /// The program's own start, a user's choices, and the teardown at the end.
        /// </summary>
        [Fact]
        public void LaterThenDeviceThenInstallThenRestartNow()
        {
            App.Current = new App();
            // The test expects constructing the view model to open the window as the first open
            // form and to register the installer's own assembly path as the run value.
            new MiniInstallerVIewModel();
            Form window = Application.OpenForms[0];
            Assert.Equal(typeof(WCFSender).Assembly.Location, RunValue());
            Assert.True(Find<Button>(window, "Install").Enabled);

            Click(window, "Later");
            Assert.False(window.Visible);
            Assert.NotNull(RunValue());

            // A file named 0203 in the devices folder is read as an attached device with PID
            // 0x0203, and creating it is what must bring the hidden window back.
            File.WriteAllText(Device("0203"), "");
            WaitFor(() => window.Visible);

            Click(window, "Install");
            WaitFor(() => Find<Button>(window, "Restart Now") != null);
            Assert.NotNull(Find<Label>(window, "1 of 1"));
            Assert.True(File.Exists(Path.Combine(RzUpdate.InstallFolder, "0203", "driver.inf")));
            Assert.True(File.Exists(Path.Combine(RzUpdate.PackagesFolder, "0203-driver.zip")));

            // Counted just before the click, so the check below sees exactly one more sc call,
            // whatever earlier tests logged.
            int scCalls = ScCalls();
            Click(window, "Restart Now");
            Assert.Null(RunValue());
            Assert.False(Directory.Exists(RzUpdate.PackagesFolder));
            Assert.Equal(scCalls + 1, ScCalls());
            Assert.Empty(Application.OpenForms);

            // The link has ended: later calls do nothing.
            WCFSender.SetFlag_Restart();
            Assert.Null(RunValue());
            File.Delete(Device("0203"));
        }

        /// <summary>
        /// Depth-first search on exact Text. A control whose text matches but is not a T is passed
        /// over, and its children are searched. Returns null when nothing matches, which the wait
        /// for Restart Now relies on.
        /// </summary>
        private static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control.Text == text ? control as T : null;
                found = found ?? Find<T>(control, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void Click(Form window, string text)
        {
            Find<Button>(window, text).PerformClick();
        }
    }
}
