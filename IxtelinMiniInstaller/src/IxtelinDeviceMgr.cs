/*
 * Relays the device manager's DeviceChange events as two static events, one for plug-ins and one
 * for unplugs. The RzDeviceManager is created when the class is first touched, and creating it
 * starts its callbacks.
 */
using System;
using Ixtelin.Emily.Common;

namespace Ixtelin.MiniInstaller
{
    class IxtelinDeviceMgr
    {
        public static event EventHandler RaiseRzDeviceDetectedEvent;
        public static event EventHandler RaiseRzDeviceDetachDetectedEvent;

        private static readonly RzDeviceManager deviceManager = new RzDeviceManager();

        /// <summary>
        /// Runs on the first subscription, so the view model's subscribing starts the device manager.
        /// </summary>
        static IxtelinDeviceMgr()
        {
            deviceManager.DeviceChange += new DeviceChangeEventHandler(deviceChange);
        }

        private static void deviceChange(object sender, DeviceChangeEventArgs e)
        {
            // Subscribers get the DeviceChangeEventArgs typed as EventArgs and cast it back to
            // read the device. The sender is the RzDeviceManager.
            EventHandler handler = e.ChangeType == DeviceChangeType.Plugin ? RaiseRzDeviceDetectedEvent : RaiseRzDeviceDetachDetectedEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
