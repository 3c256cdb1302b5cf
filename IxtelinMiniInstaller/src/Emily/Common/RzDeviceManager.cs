/*
 * Keeps a live list of attached devices from a detect manager and turns its connect and disconnect
 * callbacks into DeviceChange events. RzDeviceManager registers itself with the detect manager as
 * soon as it is built. OnDetectEvent then updates ActiveDevices while holding a lock on the list,
 * and raises DeviceChange after releasing it. Enumerate rebuilds the whole list from GetDevices.
 * Each RzDevice keeps the detect manager so it can re-read its PID by device path. Every writer
 * here locks ActiveDevices itself, so readers on other threads should lock the same list.
 */
using System;
using System.Collections.Generic;
using rzwdetmgrlib;

namespace Ixtelin.Emily.Common
{
    public enum DeviceChangeType
    {
        Plugin,
        Unplug
    }

    public delegate void DeviceChangeEventHandler(object sender, DeviceChangeEventArgs e);

    public class DeviceChangeEventArgs : EventArgs
    {
        public DeviceChangeEventArgs(DeviceChangeType changeType, RzDevice device)
        {
            ChangeType = changeType;
            Device = device;
        }

        public DeviceChangeType ChangeType { get; private set; }
        public RzDevice Device { get; private set; }
    }

    public class RzDevice
    {
        private readonly RzDetectManager m_detectManager;

        /// <summary>
        /// Copies PID and DevicePath from the event data. DevicePath is the key that OnDetectEvent
        /// matches on and that RefreshData looks the device up by.
        /// </summary>
        public RzDevice(RzDetectManager detectManager, _DETECTEVENTDATATYPE_ data)
        {
            m_detectManager = detectManager;
            PID = data.PID;
            DevicePath = data.DevicePath;
        }

        public int PID { get; private set; }
        public string DevicePath { get; private set; }

        /// <summary>
        /// Re-reads the device's data from the detect manager.
        /// </summary>
        public void RefreshData()
        {
            PID = m_detectManager.GetDeviceData(DevicePath).PID;
        }
    }

    /// <summary>
    /// Receives the detect manager's connect and disconnect events from the moment it is made
    /// until Dispose; Enumerate fills ActiveDevices with what is already attached.
    /// </summary>
    public class RzDeviceManager : _IDetectEvents, IDisposable
    {
        private readonly RzDetectManager m_detectManager = new RzDetectManager();

        public RzDeviceManager()
        {
            ActiveDevices = new List<RzDevice>();
            m_detectManager.RegisterEvents(this);
        }

        public event DeviceChangeEventHandler DeviceChange;

        public List<RzDevice> ActiveDevices { get; private set; }

        public void Enumerate()
        {
            // Enumerate and OnDetectEvent lock the same list object, so a callback cannot
            // interleave with the rebuild.
            lock (ActiveDevices)
            {
                ActiveDevices.Clear();
                foreach (_DETECTEVENTDATATYPE_ data in m_detectManager.GetDevices())
                {
                    ActiveDevices.Add(new RzDevice(m_detectManager, data));
                }
            }
        }

        public void OnDetectEvent(DETECTEVENTTYPE Flag, _DETECTEVENTDATATYPE_ Data)
        {
            RzDevice device = new RzDevice(m_detectManager, Data);
            lock (ActiveDevices)
            {
                // Removing by path first means a repeated connect for the same path replaces the
                // old entry instead of adding a second one, and a disconnect just removes it.
                ActiveDevices.RemoveAll(d => d.DevicePath == Data.DevicePath);
                if (Flag == DETECTEVENTTYPE.DETECTEVENT_CONNECT)
                {
                    ActiveDevices.Add(device);
                }
            }

            // The delegate is copied before the null check so that a handler unsubscribing between
            // the check and the call cannot cause a null call. The event is raised outside the
            // lock.
            DeviceChangeEventHandler handler = DeviceChange;
            if (handler != null)
            {
                // For a disconnect, the device passed on is built from the event data, not taken
                // from the list.
                handler(this, new DeviceChangeEventArgs(Flag == DETECTEVENTTYPE.DETECTEVENT_CONNECT ? DeviceChangeType.Plugin : DeviceChangeType.Unplug, device));
            }
        }

        public void Dispose()
        {
            // After this the detect manager sends no more callbacks to this object.
            m_detectManager.UnregisterEvents(this);
        }
    }
}
