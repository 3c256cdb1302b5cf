/*
 * Starts the service in process through its OnStart, along with an HTTP server on port 8741 that
 * serves the update files. Both are shared with every test in the service collection and stopped
 * at the end. Tests in the assembly run one at a time, since they share the service, the port, the
 * registry value and the devices folder. Static helpers poll for conditions, read the run value
 * and the sc log, and build device file paths. Recorder keeps an installer's callback notices as
 * text and signals when an ending notice arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Ixtelin.MiniInstaller;
using Ixtelin.MiniInstallerService;
using Microsoft.Win32;
using rzwdetmgrlib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxtelinMiniInstaller.Tests
{
    /// <summary>
    /// The service as mono-service starts it, and the update-server stand-in on port 8741.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        private readonly TestService m_service = new TestService();
        private Process m_server;

        public ServiceFixture()
        {
            // No device attached, whatever an earlier run left.
            Directory.CreateDirectory(RzDetectManager.DevicesFolder);
            foreach (string attached in Directory.GetFiles(RzDetectManager.DevicesFolder))
            {
                File.Delete(attached);
            }
            StartServer();
            m_service.Start();
        }

        public void StartServer()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up parent directories until one holds a stubs folder; if none does, the walk
            // reaches the root, where GetDirectoryName returns null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
            m_server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8741 --bind 127.0.0.1 --directory " + Path.Combine(root, "stubs", "updateserver")) { UseShellExecute = false });
            // Returns only once a TCP connect on the port succeeds, so no test meets a server
            // still starting; a refused connect throws SocketException and the poll goes on.
            WaitFor(() => { try { new TcpClient("127.0.0.1", 8741).Close(); return true; } catch (SocketException) { return false; } });
        }

        public void StopServer()
        {
            m_server.Kill();
            // Waiting for exit frees the port before a test binds its own listener on it.
            m_server.WaitForExit();
        }

        public void Dispose()
        {
            m_service.Stop();
            // Skipped when the server has already exited, as after a test that stopped it.
            if (!m_server.HasExited)
            {
                StopServer();
            }
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Up to 300 polls 100 ms apart, about 30 seconds, pumping the Windows Forms message
            // queue each time so window events run on this thread.
            for (int i = 0; i < 300 && !condition(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            // Checked once more after the loop, so a timeout fails the test instead of returning
            // quietly.
            Assert.True(condition());
        }

        public static object RunValue()
        {
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(RzWizardService.RunKey))
            {
                // Null when either the key or the value is missing.
                return rk?.GetValue(RzWizardService.RunValue);
            }
        }

        public static int ScCalls()
        {
            // Each line of the log counts as one sc call, and no log counts as zero.
            return File.Exists("/tmp/sc.exe.log") ? File.ReadAllLines("/tmp/sc.exe.log").Length : 0;
        }

        public static string Device(string pid)
        {
            // Created here so that writing to the returned path does not fail on a missing folder.
            Directory.CreateDirectory(RzDetectManager.DevicesFolder);
            return Path.Combine(RzDetectManager.DevicesFolder, pid);
        }

        private class TestService : RzWizardService
        {
            public void Start()
            {
                // Gives the fixture a public way to call OnStart, with no arguments.
                OnStart(null);
            }
        }
    }

    /// <summary>
    /// Classes marked with the service collection share one ServiceFixture, built before their
    /// first test and disposed after their last.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }

    /// <summary>
    /// An installer's callback that keeps each notice as a line.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Recorder : WCF_IMiniInstallUICallback
    {
        /// <summary>
        /// Locked on itself, since with ConcurrencyMode.Multiple and no synchronization context,
        /// callbacks can arrive on several threads at once.
        /// </summary>
        public readonly List<string> Notices = new List<string>();
        /// <summary>
        /// Set by the notices that end an update or carry the core app's message:
        /// InstallationError, InternetLostError, Completed and SynapseMessage.
        /// </summary>
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        private void Add(string notice, bool done = false)
        {
            lock (Notices)
            {
                Notices.Add(notice);
            }
            // Set after the add, so a waiter woken by it finds the ending notice already in the
            // list.
            if (done)
            {
                Done.Set();
            }
        }

        public void SetDownloadProgress(int value) { Add("DownloadProgress " + value); }
        public void SetDownloadProgressWaiting(bool value) { Add("DownloadProgressWaiting " + value); }
        public void SetInstallationError(int value) { Add("InstallationError", true); }
        public void SetInstallProgress(int value) { Add("InstallProgress " + value); }
        public void SetInternetLostError(int value) { Add("InternetLostError", true); }
        public void SetProgress(int value) { Add("Progress " + value); }
        public void SetProgressInfo(string value) { Add("ProgressInfo " + value); }
        public void SetProgressWaiting(bool value) { Add("ProgressWaiting " + value); }
        public void SetStatus(string value) { Add("Status " + value); }
        public void SetUpdateNInstallationCompleted(bool value) { Add("Completed " + value, true); }
        public void SynapseMessage() { Add("SynapseMessage", true); }
    }
}
