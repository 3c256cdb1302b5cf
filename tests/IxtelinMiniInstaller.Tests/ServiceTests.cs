/*
 * Talks to the service the way the installer and core app do, over net.tcp channels without
 * security, with Recorder as the installer's duplex callback. The tests cover the core app's
 * uninstall and message calls, and an update whose server stops answering. They also cover device
 * storage for a signed-in user and update outcomes for a given PID. Update runs RzUpdate directly
 * on the test thread for a single device, without going through the service.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Ixtelin.Emily.Common;
using Ixtelin.MiniInstaller;
using Ixtelin.MiniInstallerService;
using Ixtelin.MiniInstallerService.UpdateManager;
using Ixtelin.Storage;
using Ixtelin.UpdateClient;
using rzwdetmgrlib;
using Xunit;
using static IxtelinMiniInstaller.Tests.ServiceFixture;

namespace IxtelinMiniInstaller.Tests
{
    [Collection("service")]
    public class ServiceTests
    {
        private readonly ServiceFixture m_fixture;

        public ServiceTests(ServiceFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void CoreAppUninstallsTheWizardAndSendsItsMessage()
        {
            var installer = new Recorder();
            WCF_IMiniInstallUI link = new DuplexChannelFactory<WCF_IMiniInstallUI>(new InstanceContext(installer), new NetTcpBinding(SecurityMode.None), WCFSender.Address).CreateChannel();
            // Saves this recorder as the service's callback and writes a run value for the
            // uninstall to clear.
            link.SetFlag_Restart("IxtelinMiniInstaller.exe");
            // Created so that its removal by the uninstall can be checked.
            Directory.CreateDirectory(RzUpdate.PackagesFolder);
            WCF_ISynapse synapse = new ChannelFactory<WCF_ISynapse>(new NetTcpBinding(SecurityMode.None), RzWizardService.SynapseAddress).CreateChannel();
            int scCalls = ScCalls();

            synapse.UninstallWizard();
            Assert.Null(RunValue());
            Assert.False(Directory.Exists(RzUpdate.PackagesFolder));
            Assert.Equal(scCalls + 1, ScCalls());

            synapse.ForceUninstallWizard();
            // Waited on with a timeout rather than checked at once, since the message reaches the
            // recorder through a callback.
            Assert.True(installer.Done.WaitOne(10000));
            Assert.Contains("SynapseMessage", installer.Notices);
            ((ICommunicationObject)link).Abort();
        }

        [Fact]
        public void TheWindowMayNotCloseWhileAnUpdateRunsAndALostServerEndsIt()
        {
            // The HTTP server is replaced by a listener on the same port that accepts connections
            // but never sends anything back, so the download hangs.
            m_fixture.StopServer();
            var server = new TcpListener(IPAddress.Loopback, 8741);
            server.Start();
            // Device 0x0203 is attached, so the update has a device to fetch a package for.
            File.WriteAllText(Device("0203"), "");
            var installer = new Recorder();
            WCF_IMiniInstallUI link = new DuplexChannelFactory<WCF_IMiniInstallUI>(new InstanceContext(installer), new NetTcpBinding(SecurityMode.None), WCFSender.Address).CreateChannel();
            try
            {
                // The update waits on a server that does not answer.
                link.Start_UpdateManager();
                // The flag is already set when the call returns, so the window must refuse to
                // close.
                Assert.False(link.Closing_UnIWindow());
                // Stopping the listener drops its pending connections, which the test expects to
                // end the download as a lost connection.
                server.Stop();
                Assert.True(installer.Done.WaitOne(20000));
                Assert.Contains("Status Download Failed", installer.Notices);
                // InternetLostError must be the last notice, so nothing may follow it.
                Assert.Equal("InternetLostError", installer.Notices.Last());
                Assert.True(link.Closing_UnIWindow());
                // With the update server down, the availability check is expected to report no
                // connection.
                Assert.False(Ixtelin.MiniInstaller.NetworkAvailability.CheckForInternetConnection());
            }
            finally
            {
                server.Stop();
                ((ICommunicationObject)link).Abort();
                File.Delete(Device("0203"));
                // Restores the HTTP server for the tests that follow, even when an assert failed.
                m_fixture.StartServer();
            }
        }

        [Fact]
        public void SignedInUsersDevicesAreStoredAsTheyComeAndGo()
        {
            string storage = Path.Combine(RzUpdate.IxtelinFolder, "Storage");
            string userFile = Path.Combine(storage, "user.txt");
            string stored = Path.Combine(storage, "tester.devices");
            Directory.CreateDirectory(storage);
            // A user file naming tester counts as a signed-in user, whose devices are expected in
            // tester.devices.
            File.WriteAllText(userFile, "tester\n");
            File.Delete(stored);
            EditionIDDevices.Register();
            int unsupported = 0;
            // Keeps the PID of the last device reported as unsupported; 0 means none yet.
            Singleton<MainStorage>.Instance.PIDNotSupportedEvent += e => unsupported = e.PID;

            File.WriteAllText(Device("0204"), "");
            WaitFor(() => File.Exists(stored) && File.ReadAllLines(stored).Contains("0204"));
            File.WriteAllText(Device("0F0F"), "");
            // A file named 0F0F parses as PID 0x0F0F, which is expected to be reported as
            // unsupported rather than stored.
            WaitFor(() => unsupported == 0x0F0F);
            File.Delete(Device("0204"));
            WaitFor(() => !File.ReadAllLines(stored).Contains("0204"));

            // Nobody signed in: nothing is stored.
            File.Delete(userFile);
            foreach (string devices in Directory.GetFiles(storage, "*.devices"))
            {
                File.Delete(devices);
            }
            // Registered again with no user file. With no file to wait for, a fixed two-second
            // sleep gives any store time to happen before the folder is checked.
            EditionIDDevices.Register();
            File.WriteAllText(Device("0204"), "");
            Thread.Sleep(2000);
            Assert.Empty(Directory.GetFiles(storage, "*.devices"));
            File.Delete(Device("0204"));
            File.Delete(Device("0F0F"));
        }

        [Fact]
        public void NoPackageForTheDeviceIsNothingToDo()
        {
            Recorder ui = Update(0x0204);
            // No package on the server matches 0x0204, so the update ends without installing.
            Assert.Contains(ui.Notices, n => n.StartsWith("Status Your current version is the latest version."));
            Assert.Equal("Completed False", ui.Notices.Last());
        }

        [Fact]
        public void ABrokenPackageIsAnInstallationError()
        {
            Recorder ui = Update(0x0C02);
            Assert.Contains("Status Installation Failed", ui.Notices);
            Assert.Equal("InstallationError", ui.Notices.Last());
        }

        /// <summary>
        /// Runs a whole update on the test thread for one device built from the PID alone, with no
        /// device path. The asserts follow with no wait, so the notices are expected to be complete
        /// on return.
        /// </summary>
        private static Recorder Update(int pid)
        {
            var update = new RzUpdate();
            update.RegisterForDeviceUpdates(new RzDevice(new RzDetectManager(), new _DETECTEVENTDATATYPE_ { PID = pid }));
            var ui = new Recorder();
            update.UpdateNInstall(ui);
            return ui;
        }
    }
}
