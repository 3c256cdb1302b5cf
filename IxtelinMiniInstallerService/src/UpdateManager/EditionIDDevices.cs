/*
 * Lists the attached devices and registers each active one for update notifications, and keeps
 * storage informed as devices are plugged in or removed. Register is the only public entry: it
 * first initializes shared storage and subscribes to its unsupported-PID event. It then builds a
 * new device manager wired to the change handler, and only after that enumerates. Plug and unplug
 * events reach storage only while a current user is set. All state sits in one static device
 * manager.
 */
using Ixtelin.Storage;
using Ixtelin.Emily.Common;
using Ixtelin.MiniInstaller;
using System.Collections.Generic;
using System.Reflection;

namespace Ixtelin.MiniInstallerService.UpdateManager
{
    class EditionIDDevices
    {
        /// <summary>
        /// Shared by every static handler here, and replaced each time SetUp runs.
        /// </summary>
        private static RzDeviceManager deviceManager { get; set; }
        

        public static void Register()
        {            
            // SetUp must come first, so that deviceManager is non-null and hooked up before
            // Enumerate.
            SetUp();
            
            deviceManager.Enumerate();

            foreach (var device in deviceManager.ActiveDevices)
            {
                Singleton<Ixtelin.UpdateClient.RzUpdate>.Instance.RegisterForDeviceUpdates(device);
            }
        }

        private static void SetUp()
        {
            Singleton<MainStorage>.Instance.Initialize();
            Singleton<MainStorage>.Instance.PIDNotSupportedEvent += new PIDNotSupportedEventHandler(pidNotSupported);

            initDeviceManager();
        }

        private static void pidNotSupported(PIDNotSupportedEventArgs e)
        {
            Log.LoggerInstance.Debug("RzWizard Service :  {0}: pidNotSupported", MethodBase.GetCurrentMethod().Name);
        }

        private static void initDeviceManager()
        {
            // Unhooks and disposes any earlier manager, so that its events stop reaching
            // deviceChange once it is replaced.
            if (deviceManager != null)
            {
                deviceManager.DeviceChange -= deviceChange;
                deviceManager.Dispose();
                deviceManager = null;
            }

            deviceManager = new RzDeviceManager();
            deviceManager.DeviceChange += new DeviceChangeEventHandler(deviceChange);
        }

        private static void deviceChange(object sender, DeviceChangeEventArgs e)
        {
            switch (e.ChangeType)
            {
                case DeviceChangeType.Plugin:
                    // Refreshes the plugged device's data before storage receives the
                    // active-device list.
                    e.Device.RefreshData();
                    notifyPlugin();
                    break;

                case DeviceChangeType.Unplug:
                    notifyUnPlug(deviceManager.ActiveDevices);
                    break;
            }
        }

        private static void notifyPlugin()
        {
            // Without a current user, plug changes are not recorded in storage.
            if (Singleton<MainStorage>.Instance.CurrentUser != null)
            {
                Singleton<MainStorage>.Instance.RegisterPlugin(deviceManager.ActiveDevices);
            }
        }

        private static void notifyUnPlug(List<RzDevice> deviceList)
        {
            // The same user check applies to unplug changes, which pass the manager's current
            // active list to storage.
            if (Singleton<MainStorage>.Instance.CurrentUser != null)
            {
                Singleton<MainStorage>.Instance.RegisterUnPlug(deviceManager.ActiveDevices);
            }
        }
    }
}
