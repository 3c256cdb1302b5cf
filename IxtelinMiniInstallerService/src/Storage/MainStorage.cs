/*
 * Records which devices each signed-in user has attached and reports the PIDs that are not on the
 * supported list. Initialize must run first: it reads the current user and the supported PIDs that
 * RegisterPlugin checks against. Both Register methods rewrite the user's file from the whole
 * device list passed in, locking that list while reading it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ixtelin.Emily.Common;

namespace Ixtelin.Storage
{
    public delegate void PIDNotSupportedEventHandler(PIDNotSupportedEventArgs e);

    public class PIDNotSupportedEventArgs : EventArgs
    {
        public PIDNotSupportedEventArgs(int pid) { PID = pid; }
        public int PID { get; private set; }
    }

    /// <summary>
    /// Plain files under CommonApplicationData: user.txt names the signed-in user, and
    /// &lt;user&gt;.devices lists that user's attached devices, one PID in hex a line. The PIDs
    /// supported are those in SupportedDevices.txt, shipped beside the service.
    /// </summary>
    public class MainStorage
    {
        private static readonly string StorageFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ixtelin", "Storage");

        private HashSet<int> m_supportedPIDs;

        public event PIDNotSupportedEventHandler PIDNotSupportedEvent;

        /// <summary>
        /// Null while nobody is signed in.
        /// </summary>
        public string CurrentUser { get; private set; }

        public void Initialize()
        {
            string userFile = Path.Combine(StorageFolder, "user.txt");
            // A missing user.txt and a blank one both leave CurrentUser null.
            string user = File.Exists(userFile) ? File.ReadAllText(userFile).Trim() : "";
            CurrentUser = user.Length > 0 ? user : null;
            // Blank lines are skipped and every other line is parsed as hex. A line holding
            // anything besides hex digits and surrounding whitespace throws FormatException.
            m_supportedPIDs = new HashSet<int>(File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(MainStorage).Assembly.Location), "SupportedDevices.txt"))
                .Where(line => line.Trim().Length > 0)
                .Select(line => int.Parse(line, NumberStyles.HexNumber)));
        }

        public void RegisterPlugin(List<RzDevice> devices)
        {
            // Every attached PID that is unsupported raises the event, including PIDs already
            // reported on earlier plug-ins.
            foreach (int pid in Save(devices).Where(pid => !m_supportedPIDs.Contains(pid)))
            {
                PIDNotSupportedEvent?.Invoke(new PIDNotSupportedEventArgs(pid));
            }
        }

        public void RegisterUnPlug(List<RzDevice> devices)
        {
            Save(devices);
        }

        private List<int> Save(List<RzDevice> devices)
        {
            List<int> pids;
            // The PIDs are copied while the list is locked, so the file is written without holding
            // the lock.
            lock (devices)
            {
                pids = devices.Select(device => device.PID).ToList();
            }
            Directory.CreateDirectory(StorageFolder);
            // The file is overwritten each time. X4 writes at least four uppercase hex digits: for
            // example, 0x1A2B becomes 1A2B and 0xC0 becomes 00C0.
            File.WriteAllLines(Path.Combine(StorageFolder, CurrentUser + ".devices"), pids.Select(pid => pid.ToString("X4")));
            return pids;
        }
    }
}
