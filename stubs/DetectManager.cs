// Stand-in for the device-detection COM server (there is no COM here), compiled into the
// installer: each file in the devices folder is an attached device, its file name the PID in hex.
// Adding or removing a file calls _IDetectEvents.OnDetectEvent with CONNECT or DISCONNECT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace rzwdetmgrlib
{
    public class RzDetectManager
    {
        public static readonly string DevicesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ixtelin", "Devices");

        private readonly Dictionary<_IDetectEvents, FileSystemWatcher> m_watchers = new Dictionary<_IDetectEvents, FileSystemWatcher>();

        public void RegisterEvents(_IDetectEvents sink)
        {
            Directory.CreateDirectory(DevicesFolder);
            var watcher = new FileSystemWatcher(DevicesFolder);
            watcher.Created += (s, e) => sink.OnDetectEvent(DETECTEVENTTYPE.DETECTEVENT_CONNECT, GetDeviceData(e.FullPath));
            watcher.Deleted += (s, e) => sink.OnDetectEvent(DETECTEVENTTYPE.DETECTEVENT_DISCONNECT, GetDeviceData(e.FullPath));
            watcher.EnableRaisingEvents = true;
            m_watchers[sink] = watcher;
        }

        public void UnregisterEvents(_IDetectEvents sink)
        {
            FileSystemWatcher watcher;
            if (m_watchers.TryGetValue(sink, out watcher))
            {
                watcher.Dispose();
                m_watchers.Remove(sink);
            }
        }

        public List<_DETECTEVENTDATATYPE_> GetDevices()
        {
            Directory.CreateDirectory(DevicesFolder);
            var devices = new List<_DETECTEVENTDATATYPE_>();
            foreach (string path in Directory.GetFiles(DevicesFolder))
            {
                devices.Add(GetDeviceData(path));
            }
            return devices;
        }

        public _DETECTEVENTDATATYPE_ GetDeviceData(string devicePath)
        {
            _DETECTEVENTDATATYPE_ data;
            data.PID = int.Parse(Path.GetFileName(devicePath), NumberStyles.HexNumber);
            data.DevicePath = devicePath;
            return data;
        }
    }
}
