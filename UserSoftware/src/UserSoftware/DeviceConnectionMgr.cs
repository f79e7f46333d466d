using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Plugin.Geolocator.Abstractions;

using Ixrora.HeartRateMeter_Bth;
using Ixrora.BarometerDrv_Interfaces;
using System.Runtime.CompilerServices;
using System.Linq;
using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Bth;


/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// class that control all the connection to the devices
    /// </summary>
    internal class DeviceConnectionMgr
    {
        /// <summary>
        /// Raised once per device when it becomes connected or is disconnected by a stop;
        /// user_device_name is the configured bluetooth name for heart-rate and power sensors and
        /// empty for GPS and barometer.
        /// </summary>
        public delegate void dEventDeviceConnectionStatus(object sender, DEVICE_NAME device_name, String user_device_name, bool is_connected);
        public event dEventDeviceConnectionStatus EventDeviceConnectionStatus;


        /// <summary>
        /// Only one instance exists; Initialize must run before Instance is read, or Instance
        /// throws.
        /// </summary>
        private static DeviceConnectionMgr m_singleton = null;

        private List<DEVICE_NAME> m_device_list_to_connect = new List<DEVICE_NAME>();

        private bool m_connection_started = false;
        /// <summary>
        /// Starts signalled so the first StopThreadConnectToDevices does not block when no worker
        /// has ever run; the worker resets it while running and sets it on every exit path.
        /// </summary>
        private ManualResetEvent m_thead_halted_event = new ManualResetEvent(true);
        /// <summary>
        /// Set to ask the worker loop to end; it is polled between devices, so a scan already under
        /// way finishes first.
        /// </summary>
        private ManualResetEvent m_thead_halt_event = new ManualResetEvent(false);
        /// <summary>
        /// While true, connection status events are suppressed; it is cleared on every start and is
        /// not set anywhere in this class.
        /// </summary>
        private bool m_is_stoping = false;

        private IBthDrv m_bth_drv = null;
        private IGeolocator m_gps_drv = null;
        private IBaroMeterDrv m_barometer_drv = null;

        private IxroraHeartRateMeter_BthDev m_hr_connected = null;
        private IxroraBikePowerMeter_BthDev m_pwr_connected = null;
        private bool m_gps_connected = false;
        private bool m_barometer_connected = false;

        /// <summary>
        /// The configured sensor that matched during the scan; it is kept after a stop so that
        /// ContinueConnectiontToAllDevices reconnects to the same unit instead of the first
        /// configured one found.
        /// </summary>
        private CfgDataMgr.Cfg_Sensors_Item m_hr_sensor_detected = null;
        private CfgDataMgr.Cfg_Sensors_Item m_pwr_sensor_detected = null;

        /// <summary>
        /// initialize the singleton instance of the class
        /// </summary>
        public static void Initialize(IBthDrv bth_drv, IGeolocator gps_drv, IBaroMeterDrv barometer_drv)
        {
            // A second call replaces the instance without stopping a worker that the previous
            // instance started.
            m_singleton = new DeviceConnectionMgr(bth_drv, gps_drv, barometer_drv);
        }

        /// <summary>
        /// check if the singleton instance is initialized
        /// </summary>
        public static bool IsInitialized()
        {
            if (m_singleton == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// get the singleton instance
        /// </summary>
        public static DeviceConnectionMgr Instance
        {
            get
            {
                if (m_singleton == null)
                {
                    throw new Exception("DeviceConnectionMgr not initialized");
                }
                return m_singleton;
            }
        }


        /// <summary>
        /// start the connection with the list of devices in background
        /// </summary>
        public void StartConnectiontToDevices(params DEVICE_NAME[] device_list)
        {
            // halt / close a previouse connection
            StopThreadConnectToDevices(true);

            // Read before taking the lock so the configuration manager is not called while this
            // object is locked.
            List<CfgDataMgr.Cfg_Sensors_Item> pwr_sensors_to_connect = CfgDataMgr.Instance.CfgSensors.GetCfgPowerRateSensors();
            List<CfgDataMgr.Cfg_Sensors_Item> hr_sensors_to_connect = CfgDataMgr.Instance.CfgSensors.GetCfgHearRateSensors();
            lock (this)
            {
                // The list is rebuilt on every start and reused by
                // ContinueConnectiontToAllDevices, so it always holds the last requested devices.
                m_device_list_to_connect.Clear();
                foreach (DEVICE_NAME device_name in device_list)
                {
                    switch (device_name)
                    {
                        case DEVICE_NAME.POWER_METER:
                            // A power meter with no configured sensor is left out; otherwise the
                            // worker would scan for it forever, because an unmatched scan never
                            // removes it from the list.
                            if (pwr_sensors_to_connect.Count > 0)
                                m_device_list_to_connect.Add(device_name);
                            break;

                        case DEVICE_NAME.HEART_RATE:
                            if (hr_sensors_to_connect.Count > 0)
                                m_device_list_to_connect.Add(device_name);
                            break;

                        default:
                            // GPS, barometer and any other device are always kept; the worker
                            // removes GPS and barometer after one attempt even if they are
                            // unavailable.
                            m_device_list_to_connect.Add(device_name);
                            break;
                    }
                }
                // Cleared so a fresh start matches against the whole configured list instead of
                // the last detected sensor.
                m_pwr_sensor_detected = null;
                m_hr_sensor_detected = null;
            }

            // start a new connection
            StartThreadConnectToDevices(m_device_list_to_connect, pwr_sensors_to_connect, hr_sensors_to_connect);
        }

        /// <summary>
        /// request to stop the connection with all devices
        /// </summary>
        public void StopConnectiontToAllDevices()
        {
            // close a previouse connection
            StopThreadConnectToDevices(true);
        }

        /// <summary>
        /// continue the connection (after a StopConnectiontToAllDevices())
        /// </summary>
        public void ContinueConnectiontToAllDevices()
        {
            // stop the previouse connection try; the connected devices stay connected
            StopThreadConnectToDevices(false);

            // continue the connection with the same device list
            List<CfgDataMgr.Cfg_Sensors_Item> pwr_sensors_to_connect = new List<CfgDataMgr.Cfg_Sensors_Item>();
            List<CfgDataMgr.Cfg_Sensors_Item> hr_sensors_to_connect = new List<CfgDataMgr.Cfg_Sensors_Item>();

            // Prefers the sensor found last time and falls back to the full configured list when
            // none was detected.
            lock (this)
            {
                if (m_pwr_sensor_detected != null)
                    pwr_sensors_to_connect.Add(m_pwr_sensor_detected);
                else
                    pwr_sensors_to_connect = CfgDataMgr.Instance.CfgSensors.GetCfgPowerRateSensors();

                if (m_hr_sensor_detected != null)
                    hr_sensors_to_connect.Add(m_hr_sensor_detected);
                else
                    hr_sensors_to_connect = CfgDataMgr.Instance.CfgSensors.GetCfgHearRateSensors();
            }

            // continue the connection with the same devices
            StartThreadConnectToDevices(m_device_list_to_connect, pwr_sensors_to_connect, hr_sensors_to_connect);
        }

        /// <summary>
        /// request to pause the connection with all devices
        /// </summary>
        public void PauseConnectiontToAllDevices()
        {
            // close a previouse connection
            StopThreadConnectToDevices(false);
        }

        /// <summary>
        /// is started the connection with the devices
        /// </summary>
        public bool IsConnectionStarted
        {
            get
            {
                lock (this)
                {
                    return m_connection_started;
                }
            }
        }

        /// <summary>
        /// is connnected to this device
        /// </summary>
        public bool IsConnectedToDevice(DEVICE_NAME device)
        {
            lock (this)
            {
                switch (device)
                {
                    // A driver object is kept only after Connect returned without throwing; a
                    // failed attempt sets it back to null.
                    case DEVICE_NAME.HEART_RATE: return m_hr_connected != null ? true : false;
                    case DEVICE_NAME.POWER_METER: return m_pwr_connected != null ? true : false;
                    // True after StartListeningAsync was called without throwing; it does not mean
                    // a position fix has been received.
                    case DEVICE_NAME.GPS: return m_gps_connected ? true : false;
                    case DEVICE_NAME.BARO_METER: return m_barometer_connected ? true : false;
                }
                return false;
            }
        }

        /// <summary>
        /// get a reference to the HeartRate device driver
        /// </summary>
        public IxroraHeartRateMeter_BthDev HeartRateDevice
        {
            get
            {
                lock (this)
                {
                    return m_hr_connected;
                }
            }
        }

        /// <summary>
        /// get a reference to the PowerMeter device driver
        /// </summary>
        public IxroraBikePowerMeter_BthDev PowerMeterDevice
        {
            get
            {
                lock (this)
                {
                    return m_pwr_connected;
                }
            }
        }

        /// <summary>
        /// get a reference to the GPS device driver
        /// </summary>
        public IGeolocator GpsDevice
        {
            get
            {
                lock (this)
                {
                    return m_gps_drv;
                }
            }
        }

        /// <summary>
        /// get a reference to the BaroMeter device driver
        /// </summary>
        public IBaroMeterDrv BaroMeterDevice
        {
            get
            {
                lock (this)
                {
                    return m_barometer_drv;
                }
            }
        }


        /// -----------------------------------------------------------------------------------------------
        /// <summary>
        /// private constructor to the singleton class
        /// </summary>
        private DeviceConnectionMgr(IBthDrv bth_drv, IGeolocator gps_drv, IBaroMeterDrv barometer_drv)
        {
            m_bth_drv = bth_drv;
            m_gps_drv = gps_drv;
            m_barometer_drv = barometer_drv;
        }


        /// <summary>
        /// start a thread that try to connej to list of device
        /// </summary>
        private void StartThreadConnectToDevices(List<DEVICE_NAME> device_list_to_connect, List<CfgDataMgr.Cfg_Sensors_Item> pwr_sensors_to_connect, List<CfgDataMgr.Cfg_Sensors_Item> hr_sensors_to_connect)
        {
            lock (this)
            {
                m_thead_halt_event.Reset();
                // The worker is not awaited; completion is seen only through m_thead_halted_event.
                Task.Run(async () => { return ThreadConnectToDevices(device_list_to_connect, pwr_sensors_to_connect, hr_sensors_to_connect); });
                // Set even when the device list is empty, in which case the worker ends at once.
                m_connection_started = true;
                m_is_stoping = false;
            }
        }

        /// <summary>
        /// stop the thread that try to connej to list of device
        /// </summary>
        private void StopThreadConnectToDevices(bool device_disconnect)
        {
            // stop the previouse thread
            m_thead_halt_event.Set();
            // Blocks the caller until the worker has left its loop, which can take a full 2 s scan
            // plus the initial 2 s delay.
            m_thead_halted_event.WaitOne();

            // A pause stops the worker but leaves connected devices open, so a later continue only
            // retries the missing ones.
            if (device_disconnect == false)
                return;

            // disconnect the sensor devices if connected
            if (m_gps_connected)
            {
                // The event is raised before the lock is taken, so handlers that call
                // IsConnectedToDevice do not block.
                OnEventDeviceConnectionStatus(DEVICE_NAME.GPS, "", false);
                lock (this)
                {
                    try
                    {
                        // The returned task is not awaited, so only exceptions thrown
                        // synchronously are caught here.
                        m_gps_drv.StopListeningAsync();
                    }
                    catch (Exception) { }
                    m_gps_connected = false;
                }
            }

            if (m_barometer_connected)
            {
                OnEventDeviceConnectionStatus(DEVICE_NAME.BARO_METER, "", false);
                lock (this)
                {
                    try
                    {
                        m_barometer_drv.Disconnect();
                    }
                    catch (Exception) { }
                    m_barometer_connected = false;
                }
            }

            if (m_hr_connected != null)
            {
                // m_hr_sensor_detected is not null here, because m_hr_connected is only set after
                // a sensor matched.
                OnEventDeviceConnectionStatus(DEVICE_NAME.HEART_RATE, m_hr_sensor_detected.bluetooth_name, false);
                lock (this)
                {
                    m_hr_connected.Disconnect();
                    m_hr_connected = null;
                }
            }

            if (m_pwr_connected != null)
            {
                OnEventDeviceConnectionStatus(DEVICE_NAME.POWER_METER, m_pwr_sensor_detected.bluetooth_name, false);
                lock (this)
                {
                    try
                    {
                        // The reset command is sent and given 500 ms before the link is closed,
                        // while the lock is held; a failure still closes the link.
                        m_pwr_connected.CmdReset(null, false);
                        Task.Delay(500).Wait();
                    }
                    catch (Exception) { }
                    m_pwr_connected.Disconnect();
                    m_pwr_connected = null;
                }
            }

            // Reached only on a full stop; after a pause IsConnectionStarted stays true.
            m_connection_started = false;
            return;
        }

        /// <summary>
        /// thread that try to connect to list of device
        /// </summary>
        private async Task ThreadConnectToDevices(List<DEVICE_NAME> device_list_to_connect, List<CfgDataMgr.Cfg_Sensors_Item> pwr_sensors_to_connect, List<CfgDataMgr.Cfg_Sensors_Item> hr_sensors_to_connect)
        {
            try
            {
                // Cleared first, so a stop that arrives during the initial delay waits until the
                // loop ends.
                m_thead_halted_event.Reset();
                // sleep 2s to let the Android API to stop the scan if it's currently on
                await Task.Delay(2000);

                int inx_next_device = 0;
                // A private copy is used so removing tried devices does not change the list that
                // continue reuses.
                List<DEVICE_NAME> tmp_device_list_to_connect = new List<DEVICE_NAME>(device_list_to_connect);
                while (true)
                {
                    // stop the connection try on request from the main thread
                    if (m_thead_halt_event.WaitOne(0))
                        break;
                    // If the list empties between checks the loop ends without indexing;
                    // inx_next_device always stays below Count because it wraps below.
                    if (tmp_device_list_to_connect is null || tmp_device_list_to_connect.Count == 0)
                        break;

                    // start a connection to the specific (inx_next_device) device in the list
                    DEVICE_NAME device_name = tmp_device_list_to_connect[inx_next_device];
                    // Stays false when no configured sensor was seen, which keeps the device in
                    // the list for another round.
                    bool device_connected = false;

                    //----------------------------------------------------
                    if (device_name == DEVICE_NAME.HEART_RATE && m_hr_connected == null)
                    {
                        // just start a scaning
                        m_bth_drv.StartScanningForDevices(new Guid("0000180d-0000-1000-8000-00805f9b34fb"));

                        // wait some time to gather all devices
                        await m_bth_drv.SleepWithEvents(2000);

                        // stop the scaning and get a list of them
                        m_bth_drv.StopScanningForDevices();
                        List<IBthDevice> scan_devices = m_bth_drv.GetDiscoveredBthDevices();

                        // check if one of the scanned devices is on the list of the IDs of devices that we want to connect
                        List<CfgDataMgr.Cfg_Sensors_Item> list_to_compare = hr_sensors_to_connect;
                        bool found_device = false;
                        IBthDevice found_scanned_device = null;
                        // Outer loop over scanned devices, inner over configured sensors; the
                        // first scanned device that matches any sensor wins, so scan order decides
                        // when several are in range.
                        for (int i = 0; i < scan_devices.Count && found_device == false; i++)
                        {
                            found_scanned_device = scan_devices[i];

                            for (int j = 0; j < list_to_compare.Count && found_device == false; j++)
                            {
                                CfgDataMgr.Cfg_Sensors_Item sensor = list_to_compare[j];

                                if (CompareBthDeviceWithSensor(found_scanned_device, sensor))
                                {
                                    found_device = true;
                                    // Written outside the lock while other threads may read it
                                    // under the lock.
                                    m_hr_sensor_detected = sensor;
                                }
                            }
                        }
                        if (found_device)
                        {
                            // found
                            m_hr_connected = new IxroraHeartRateMeter_BthDev();
                            try
                            {
                                m_hr_connected.Connect(found_scanned_device);
                                // The event is raised only after Connect succeeded, so listeners
                                // never see a connect for a device that failed.
                                OnEventDeviceConnectionStatus(DEVICE_NAME.HEART_RATE, m_hr_sensor_detected.bluetooth_name, true);
                                device_connected = true;
                            }
                            catch (Exception)
                            {
                                // A failed connect leaves the device in the list, so it is
                                // rescanned on the next round.
                                m_hr_connected = null;
                            }
                        }
                    }

                    //----------------------------------------------------
                    if (device_name == DEVICE_NAME.POWER_METER && m_pwr_connected == null)
                    {
                        // just start a scaning
                        m_bth_drv.StartScanningForDevices(new Guid("00001818-0000-1000-8000-00805f9b34fb"));

                        // wait some time to gather all devices
                        await m_bth_drv.SleepWithEvents(2000);

                        // stop the scaning and get a list of them
                        m_bth_drv.StopScanningForDevices();
                        List<IBthDevice> scan_devices = m_bth_drv.GetDiscoveredBthDevices();

                        // check if one of the scanned devices is on the list of the IDs of devices that we want to connect
                        List<CfgDataMgr.Cfg_Sensors_Item> list_to_compare = pwr_sensors_to_connect;
                        bool found_device = false;
                        IBthDevice found_scanned_device = null;
                        for (int i = 0; i < scan_devices.Count && found_device == false; i++)
                        {
                            found_scanned_device = scan_devices[i];

                            for (int j = 0; j < list_to_compare.Count && found_device == false; j++)
                            {
                                CfgDataMgr.Cfg_Sensors_Item sensor = list_to_compare[j];

                                if (CompareBthDeviceWithSensor(found_scanned_device, sensor))
                                {
                                    found_device = true;
                                    m_pwr_sensor_detected = sensor;
                                }
                            }
                        }
                        if (found_device)
                        {
                            // found
                            m_pwr_connected = new IxroraBikePowerMeter_BthDev();
                            try
                            {
                                m_pwr_connected.Connect(found_scanned_device);
                                OnEventDeviceConnectionStatus(DEVICE_NAME.POWER_METER, m_pwr_sensor_detected.bluetooth_name, true);
                                device_connected = true;
                            }
                            catch (Exception)
                            {
                                m_pwr_connected = null;
                            }
                        }
                    }

                    //----------------------------------------------------
                    if (device_name == DEVICE_NAME.GPS && m_gps_connected == false)
                    {
                        if (m_gps_drv.IsGeolocationAvailable && m_gps_drv.IsGeolocationEnabled)
                        {
                            try
                            {
                                ListenerSettings setting = new ListenerSettings();
                                setting.AllowBackgroundUpdates = true;
                                setting.PauseLocationUpdatesAutomatically = false;
                                setting.ActivityType = ActivityType.Fitness;
                                // Desired accuracy of 1 metre, with updates every 1000 ms at any
                                // distance so slow riding still produces fixes.
                                m_gps_drv.DesiredAccuracy = 1;
                                // Not awaited; a failure inside the task is not caught and
                                // m_gps_connected is still set.
                                m_gps_drv.StartListeningAsync(1000, 0, false, setting);
                                m_gps_connected = true;
                                OnEventDeviceConnectionStatus(DEVICE_NAME.GPS, "", true);
                            }
                            catch (Exception)
                            {
                                m_gps_connected = false;
                            }
                        }
                        // Marked as tried even when geolocation is unavailable or disabled, so GPS
                        // is attempted only once per start.
                        device_connected = true;
                    }

                    //----------------------------------------------------
                    if (device_name == DEVICE_NAME.BARO_METER && m_barometer_connected == false)
                    {
                        if (m_barometer_drv.IsBaroMeterAvailable)
                        {
                            try
                            {
                                m_barometer_drv.Connect();
                                m_barometer_connected = true;
                                OnEventDeviceConnectionStatus(DEVICE_NAME.BARO_METER, "", true);
                            }
                            catch (Exception)
                            {
                                m_barometer_connected = false;
                            }

                        }

                        // Marked as tried whatever the outcome, like GPS; a missing barometer is
                        // not retried.
                        device_connected = true;
                    }

                    //----------------------------------------------------
                    if (device_connected == true)
                    {
                        // we have tried this device then we can remove it from the list
                        tmp_device_list_to_connect.RemoveAt(inx_next_device);
                    }
                    else
                    {
                        // try the connection with the next device if the current one is not available
                        inx_next_device++;
                    }

                    //----------------------------------------------------
                    if (inx_next_device >= tmp_device_list_to_connect.Count)
                    {
                        // all devices from the list tested (and not all connected) the try to connect try again
                        inx_next_device = 0;
                    }

                    //----------------------------------------------------
                    // end the thread if all devices have been connected
                    if (tmp_device_list_to_connect.Count == 0)
                        break;

                    // Short pause between attempts so the loop does not spin when every scan
                    // returns at once.
                    await Task.Delay(100);
                }

                m_thead_halted_event.Set();
                return;
            }
            catch (Exception)
            {
                // Any exception ends the attempts; devices still in the list stay unconnected
                // until the next start.
                m_thead_halted_event.Set();
                return;
            }
            finally
            {
                m_thead_halted_event.Set();
            }
        }

        /// <summary>
        /// check if the scanned device match with a device sensor of the configuration
        /// </summary>
        bool CompareBthDeviceWithSensor(IBthDevice device, CfgDataMgr.Cfg_Sensors_Item sensor)
        {
            bool match = false;
            // Names must match exactly; the address is compared only when both the scanned device
            // and the configuration give one.
            if (device.BthDeviceName == sensor.bluetooth_name)
            {
                // if defined a bluetooth address check it
                match = true;
                if (string.IsNullOrEmpty(device.BthDeviceAddress)==false && string.IsNullOrEmpty(sensor.bluetooth_address) == false)
                {
                    if (device.BthDeviceAddress != sensor.bluetooth_address)
                        match = false;
                }
            }

            return match;
        }

        /// <summary>
        /// evekt that notify when a device has been connected or disconnected
        /// </summary>
        void OnEventDeviceConnectionStatus(DEVICE_NAME device_name, string user_device_name, bool is_connected)
        {
            // Once stopping, events are dropped, so no status updates are raised after a stop.
            if (m_is_stoping)
                return;
            if (EventDeviceConnectionStatus != null)
                EventDeviceConnectionStatus(this, device_name, user_device_name, is_connected);
        }
    }
}
