using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixrora.BthDrv_Interfaces;

namespace UserSoftware
{
    /// <summary>
    /// Bluetooth scans of the mobile app, over the platform driver Program.BthDrv.
    /// </summary>
    public class BthMgr
    {
        private static BthMgr singleton = null;

        public static BthMgr Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new BthMgr();
                }
                return singleton;
            }
        }

        /// <summary> The Cycling Power service that the power meters advertise </summary>
        private static readonly Guid POWER_SENSOR_SERVICE_UUID = new Guid(BthHelper.SERVICE_UUID_Cycling_Power);

        /// <summary> Name keywords of the power meters this app works with </summary>
        private static readonly string[] POWER_SENSOR_KEYWORDS = { "INpower", "INspider" };

        /// <summary>
        /// Every device advertising service_uuid within timeout_ms, strongest signal first.
        /// </summary>
        public async Task<List<IBthDevice>> ScanForDevice(Guid service_uuid, int timeout_ms)
        {
            IBthDrv bth_drv = Program.BthDrv;
            try
            {
                bth_drv.StartScanningForDevices(service_uuid);
                await bth_drv.SleepWithEvents(timeout_ms);
            }
            finally
            {
                bth_drv.StopScanningForDevices();
            }

            List<IBthDevice> discovered_bth_devices = bth_drv.GetDiscoveredBthDevices();
            discovered_bth_devices.Sort(new CompareByRssi());
            return discovered_bth_devices;
        }

        /// <summary>
        /// Every power meter found within timeout_ms, strongest signal first.
        /// </summary>
        public async Task<List<IBthDevice>> ScanForDeviceInpower(int timeout_ms)
        {
            List<IBthDevice> discovered_bth_devices = await ScanForDevice(POWER_SENSOR_SERVICE_UUID, timeout_ms);
            return discovered_bth_devices.Where(x => IsPowerSensorName(x.BthDeviceName)).ToList();
        }

        /// <summary>
        /// The power meter whose name ends in "_" and its serial number, or null when none is found
        /// within timeout_ms. A serial number of 0 takes the first power meter found.
        /// </summary>
        public async Task<IBthDevice> ScanForDeviceInpower(uint device_sn, int timeout_ms)
        {
            IBthDrv bth_drv = Program.BthDrv;
            string serial_keyword = "_" + device_sn.ToString();
            try
            {
                bth_drv.StartScanningForDevices(POWER_SENSOR_SERVICE_UUID);

                DateTime start_time = DateTime.Now;
                while (DateTime.Now.Subtract(start_time).TotalMilliseconds < timeout_ms)
                {
                    await bth_drv.SleepWithEvents(500);

                    List<IBthDevice> discovered_bth_devices = bth_drv.GetDiscoveredBthDevices();
                    discovered_bth_devices.Sort(new CompareByRssi());
                    foreach (IBthDevice bth_device in discovered_bth_devices)
                    {
                        if (IsPowerSensorName(bth_device.BthDeviceName) &&
                            (device_sn == 0 || bth_device.BthDeviceName.ToUpper().Contains(serial_keyword)))
                        {
                            return bth_device;
                        }
                    }
                }
                return null;
            }
            finally
            {
                bth_drv.StopScanningForDevices();
            }
        }

        private static bool IsPowerSensorName(string name)
        {
            return name != null && POWER_SENSOR_KEYWORDS.Any(keyword => name.ToUpper().Contains(keyword.ToUpper()));
        }

        /// <summary> Orders devices by RSSI, strongest first </summary>
        public class CompareByRssi : IComparer<IBthDevice>
        {
            public int Compare(IBthDevice x, IBthDevice y)
            {
                if (x.BthDeviceRssi_dbm == null || y.BthDeviceRssi_dbm == null)
                {
                    return 0;
                }
                return y.BthDeviceRssi_dbm.Value.CompareTo(x.BthDeviceRssi_dbm.Value);
            }
        }
    }
}
