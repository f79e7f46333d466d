/*
 * Entry point of the driver: it runs a Windows BLE advertisement watcher and keeps lists of the
 * devices found and the devices connected. StartScanningForDevices records one service UUID and
 * starts the watcher. Each advertisement that names that UUID adds or updates a BthDevice_Windows
 * in the discovered list, which GetDiscoveredBthDevices copies under the same lock.
 * BthDevice_Windows.Connect calls OnBthDeviceConnected to add to the connected list,
 * OnBthDeviceDisconnected removes an entry, and Dispose disconnects every device still in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixrora.BthDrv_Interfaces;
using Windows.Devices.Bluetooth.Advertisement;

namespace Ixrora.BthDrv_Windows_win10
{
    public class BthDrv_Windows : IDisposable, IBthDrv
    {
        // destructor disposed
        bool m_disposed;

        // discovery status
        bool m_is_scanning;
        /// <summary>
        /// Service UUID that an advertisement must list to be kept; set by StartScanningForDevices.
        /// </summary>
        Guid m_scanning_uuid_service;

        // spontaneous advertisement watcher
        BluetoothLEAdvertisementWatcher m_watcher;

        // discovery lists
        List<BthDevice_Windows> m_bth_devices_discovered;

        // connected
        List<BthDevice_Windows> m_bth_devices_connected;


        public BthDrv_Windows()
        {
            // constructor usually done inside GetBthDrv()

            m_bth_devices_discovered = new List<BthDevice_Windows>();
            m_bth_devices_connected = new List<BthDevice_Windows>();

            m_watcher = new BluetoothLEAdvertisementWatcher();
            // The handler is attached once here; Start and Stop only switch the watcher on and
            // off.
            m_watcher.Received += OnAdvertisementReceived;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The loop runs over a copy, so it is unaffected if the connected list changes
                // while a device disconnects. An error from one device does not stop the others.
                foreach (var bth_device in m_bth_devices_connected.ToList())
                {
                    try
                    {
                        (bth_device as IBthDevice).Disconnect();
                    }
                    catch
                    {

                    }
                }
            }
        }


        async private void OnAdvertisementReceived(
                BluetoothLEAdvertisementWatcher watcher,
                BluetoothLEAdvertisementReceivedEventArgs eventArgs)
        {
            // Advertisements that still arrive after StopScanningForDevices are ignored.
            if (m_is_scanning)
            {
                bool found = false;

                foreach (Guid UUID_Service in eventArgs.Advertisement.ServiceUuids)
                {
                    if (UUID_Service == m_scanning_uuid_service)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    string device_name = eventArgs.Advertisement.LocalName;
                    ulong device_address = eventArgs.BluetoothAddress;
                    int device_rssi_dbm = eventArgs.RawSignalStrengthInDBm;

                    BthDevice_Windows BthDeviceWindows;

                    lock (m_bth_devices_discovered)
                    {
                        // A device is identified by name and address, so one address advertising
                        // two names gives two entries.
                        BthDeviceWindows = m_bth_devices_discovered.Find(
                            x => (x.device_name == device_name) && (x.device_address == device_address));

                        if (BthDeviceWindows == null)
                        {
                            BthDeviceWindows = new BthDevice_Windows(this);
                            BthDeviceWindows.device_name = device_name;
                            BthDeviceWindows.device_address = device_address;
                            BthDeviceWindows.device_rssi_dbm = device_rssi_dbm;
                            BthDeviceWindows.windows_device = null;
                        
                            // The list is changed here under the same lock that GetDiscoveredBthDevices
                            // takes while copying it.
                            m_bth_devices_discovered.Add(BthDeviceWindows);
                        }
                    }

                    // these fields change?
                    BthDeviceWindows.device_rssi_dbm = device_rssi_dbm;
                }
            }
        }


        bool IBthDrv.IsBluetoothEnabled()
        {
            // Always reports Bluetooth as enabled, without asking Windows.
            return true;
        }


        void IBthDrv.StartScanningForDevices(Guid uuid_service)
        {
            m_scanning_uuid_service = uuid_service;
            m_is_scanning = true;
            lock (m_bth_devices_discovered)
            {
                // Each scan starts from an empty list, so devices from an earlier scan are no
                // longer returned.
                m_bth_devices_discovered.Clear();
            }

            m_watcher.Start();
        }


        void IBthDrv.StopScanningForDevices()
        {
            m_is_scanning = false;
            m_watcher.Stop();
        }


        bool IBthDrv.IsScanning()
        {
            return m_is_scanning;
        }


        List<IBthDevice> IBthDrv.GetDiscoveredBthDevices()
        {
            var devices = new List<IBthDevice>();

            lock (m_bth_devices_discovered)
            {
                foreach (BthDevice_Windows bth_device in m_bth_devices_discovered)
                {
                    devices.Add(bth_device);
                }
            }

            return devices;
        }


        Task IBthDrv.SleepWithEvents(int milliseconds)
        {
            // Blocks the caller for the delay, then returns a task that is already complete.
            Task.Delay(milliseconds).Wait();
            return Task.CompletedTask;
        }


        public void OnBthDeviceConnected(BthDevice_Windows bth_dev)
        {
            bool exists = false;
            for (int i=0; i<m_bth_devices_connected.Count; i ++)
            {
                // IsEqual includes RSSI, so the same device reported with a different RSSI counts
                // as a new entry.
                if ((m_bth_devices_connected[i] as IBthDevice).IsEqual(bth_dev))
                {
                    exists = true;
                    break;
                }
            }

            if (!exists)
            {
                m_bth_devices_connected.Add(bth_dev);
            }
        }


        public void OnBthDeviceDisconnected(BthDevice_Windows bth_dev)
        {
            int i = 0;
            bool found = false;

            // support for multiple bth devices, recognized by name and address
            for (i = 0; i < m_bth_devices_connected.Count; i++)
            {
                if ((m_bth_devices_connected[i] as IBthDevice).IsEqual(bth_dev))
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                // Only the first matching entry is removed.
                m_bth_devices_connected.RemoveAt(i);
            }
        }
    }
}
