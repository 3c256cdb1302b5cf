/*
 * Downloads and installs the packages for the devices queued by RegisterForDeviceUpdates,
 * reporting each step through the installer's callback. UpdateNInstall takes the queued PIDs and
 * fetches each one's package list. It then downloads and unpacks the packages one by one, stopping
 * at the first download or unzip failure. Progress is given as percents: SetProgress counts
 * packages, SetDownloadProgress counts bytes of the current file, and SetInstallProgress counts
 * zip entries. Both methods lock the shared PID queue.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Net;
using Ixtelin.Emily.Common;
using Ixtelin.MiniInstaller;
using Resources = Ixtelin.MiniInstallerService.UpdateManager.Resources.Cultures.Resources;

namespace Ixtelin.UpdateClient
{
    /// <summary>
    /// Updates the registered devices from the update server (UpdateServerUrl in the config): each
    /// PID's package list is &lt;PID in hex&gt;.txt there, one package file name a line; each
    /// package is a zip, downloaded into PackagesFolder and installed by unpacking it into
    /// InstallFolder.
    /// </summary>
    public class RzUpdate
    {
        public static readonly string IxtelinFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ixtelin");
        public static readonly string PackagesFolder = Path.Combine(IxtelinFolder, "Packages");
        public static readonly string InstallFolder = Path.Combine(IxtelinFolder, "Installed");

        /// <summary>
        /// PIDs waiting for the next UpdateNInstall, kept free of duplicates.
        /// </summary>
        private readonly List<int> m_pids = new List<int>();

        public void RegisterForDeviceUpdates(RzDevice device)
        {
            lock (m_pids)
            {
                if (!m_pids.Contains(device.PID))
                {
                    m_pids.Add(device.PID);
                }
            }
        }

        /// <summary>
        /// Updates the devices registered since the last call. Completion is true when something
        /// was installed, as a restart is then needed.
        /// </summary>
        public void UpdateNInstall(WCF_IMiniInstallUICallback ui)
        {
            // The server value is used as a plain prefix, so it must end with a separator before
            // file names are appended.
            string server = ConfigurationManager.AppSettings["UpdateServerUrl"];
            var packages = new List<string>();
            ui.SetStatus(Resources.Checking_for_required_components);
            ui.SetProgressWaiting(true);
            using (var client = new WebClient())
            {
                try
                {
                    // The queue is cleared only after every list has been fetched, so a failed
                    // fetch leaves all PIDs queued.
                    lock (m_pids)
                    {
                        foreach (int pid in m_pids)
                        {
                            // For example, PID 0x1A2B fetches the server prefix followed by
                            // 1A2B.txt.
                            packages.AddRange(GetPackageList(client, server + pid.ToString("X4") + ".txt"));
                        }
                        m_pids.Clear();
                    }
                }
                catch (WebException)
                {
                    // A web error other than 404, such as no connection, ends the run with
                    // SetInternetLostError(0) and no completion notice.
                    ui.SetStatus(Resources.DownloadFailed);
                    ui.SetInternetLostError(0);
                    return;
                }
                ui.SetProgressWaiting(false);

                for (int i = 0; i < packages.Count; i++)
                {
                    string file = Path.Combine(PackagesFolder, packages[i]);
                    // For example, the second of three packages shows 2, the resource word, and 3.
                    ui.SetProgressInfo(string.Format("{0} {1} {2}", i + 1, Resources.of, packages.Count));
                    try
                    {
                        ui.SetStatus(Resources.Downloading);
                        Download(client, server + packages[i], file, ui);
                    }
                    catch (Exception e) when (e is WebException || e is IOException)
                    {
                        ui.SetStatus(Resources.DownloadFailed);
                        // The percent reached is the share of packages fully done: with 4
                        // packages, a failure at i = 2 gives 2 * 100 / 4 = 50.
                        ui.SetInternetLostError(i * 100 / packages.Count);
                        return;
                    }
                    try
                    {
                        ui.SetStatus(Resources.Installing);
                        Install(file, ui);
                    }
                    catch (InvalidDataException)
                    {
                        ui.SetStatus(Resources.InstallationFailed);
                        ui.SetInstallationError(i * 100 / packages.Count);
                        return;
                    }
                    // This uses integer division: after the first of 3 packages it gives 33, and
                    // the last package always gives 100.
                    ui.SetProgress((i + 1) * 100 / packages.Count);
                }
            }
            // An empty package list, for example when nothing was queued, still ends with a
            // completion value of false, so no restart is offered.
            ui.SetStatus(packages.Count > 0 ? Resources.AllUpdatesCompleted : Resources.NothingToDo);
            ui.SetUpdateNInstallationCompleted(packages.Count > 0);
        }

        /// <summary>
        /// A PID the server has no list for has no packages.
        /// </summary>
        private static string[] GetPackageList(WebClient client, string url)
        {
            try
            {
                // Splitting on both CR and LF and removing empty entries accepts either line
                // ending and skips blank lines.
                return client.DownloadString(url).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
                // Only a 404 counts as an empty list; other web errors propagate to
                // UpdateNInstall.
                return new string[0];
            }
        }

        private static void Download(WebClient client, string url, string file, WCF_IMiniInstallUICallback ui)
        {
            Directory.CreateDirectory(PackagesFolder);
            ui.SetDownloadProgressWaiting(true);
            using (Stream input = client.OpenRead(url))
            using (Stream output = File.Create(file))
            {
                // A missing Content-Length header gives 0 here.
                long length = Convert.ToInt64(client.ResponseHeaders[HttpResponseHeader.ContentLength]);
                ui.SetDownloadProgressWaiting(false);
                byte[] buffer = new byte[81920];
                long done = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    done += read;
                    // Math.Max keeps the divisor at least as large as the bytes read, so an
                    // unknown or short length shows 100 instead of dividing by zero or passing
                    // 100. For example, 40960 of 163840 bytes gives 25.
                    ui.SetDownloadProgress((int)(done * 100 / Math.Max(length, done)));
                }
            }
        }

        private static void Install(string file, WCF_IMiniInstallUICallback ui)
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                for (int i = 0; i < zip.Entries.Count; i++)
                {
                    ZipArchiveEntry entry = zip.Entries[i];
                    // Entries keep their folder structure under InstallFolder.
                    string target = Path.Combine(InstallFolder, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // An entry with an empty Name is a folder, so only its directory is created.
                    if (entry.Name.Length > 0)
                    {
                        // true overwrites files that are already installed.
                        entry.ExtractToFile(target, true);
                    }
                    // Every entry is counted, folders included: entry 3 of 12 gives 25.
                    ui.SetInstallProgress((i + 1) * 100 / zip.Entries.Count);
                }
            }
        }
    }
}
