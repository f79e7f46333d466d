/*
 * Owns the CoreBluetooth central manager, acts as its delegate, and turns scan results into
 * BthDevice_Mac wrappers. Each advertisement is matched against m_bth_devices by peripheral name
 * and identifier, so one wrapper per device persists across scans and disconnects.
 * StartScanningForDevices starts a fresh discovered list for each scan. The manager's connect and
 * disconnect callbacks are forwarded to the matching wrapper, and a disconnect of a device still
 * marked connected triggers a reconnect. Waits elsewhere rely on SleepWithEvents running the
 * current run loop, so callbacks scheduled there get delivered.
 */
using System;
using System.Collections.Generic;
using Foundation;
using CoreBluetooth;


namespace Ixrora.BthDrv_Mac
{
    public class BthDrv_Mac : CBCentralManagerDelegate, IDisposable, Ixrora.BthDrv_Interfaces.IBthDrv
    {
        private bool m_disposed;
        private bool m_is_scanning;
        private System.Guid m_scanning_uuid_service;
        private CBCentralManager m_manager;

        /// <summary>
        /// devices seen since the last StartScanningForDevices; it is cleared at the start of each
        /// scan.
        /// </summary>
        private List<BthDevice_Mac> m_bth_devices_discovered = new List<BthDevice_Mac>();
        /// <summary>
        /// kept up to date by the devices' Connect and Disconnect through OnBthDeviceConnected and
        /// OnBthDeviceDisconnected.
        /// </summary>
        private List<BthDevice_Mac> m_bth_devices_connected = new List<BthDevice_Mac>();
        /// <summary>
        /// every device seen so far. This class only adds to it, so a device found again by name
        /// and identifier reuses its wrapper.
        /// </summary>
        private List<BthDevice_Mac> m_bth_devices = new List<BthDevice_Mac>();


        public BthDrv_Mac()
        {
            // with a null queue, CoreBluetooth delivers delegate calls on the main queue.
            m_manager = new CBCentralManager(this, null);

            NSDate end_date = MacConversions.DateTimeToNSDate(System.DateTime.Now.AddMilliseconds(5000));
            // runs the current run loop for 5000 ms, so the constructor blocks that long and the
            // manager's state update can be delivered before IsBluetoothEnabled reads State.
            NSRunLoop.Current.RunUntil(end_date);
        }

        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            m_manager.Dispose();
            m_manager = null;
        }


        //
        //  IBthDrv implementation
        //
        #region IBthDrv

        bool Ixrora.BthDrv_Interfaces.IBthDrv.IsBluetoothEnabled()
        {
            // only PoweredOn counts; states such as Unknown or PoweredOff return false.
            if (m_manager.State != CBCentralManagerState.PoweredOn)
            {
                return false;
            }
            return true;
        }

        void Ixrora.BthDrv_Interfaces.IBthDrv.StartScanningForDevices(System.Guid uuid_service)
        {
            m_scanning_uuid_service = uuid_service;
            m_is_scanning = true;
            // cleared so that GetDiscoveredBthDevices reports only devices seen in this scan.
            m_bth_devices_discovered.Clear();

            // the Guid's default 36-character form is passed, and only peripherals advertising
            // that service are reported.
            CBUUID mac_uuid_service = CBUUID.FromString(uuid_service.ToString());
            CBUUID[] mac_uuid_service_list = new CBUUID[] { mac_uuid_service };
            m_manager.ScanForPeripherals(mac_uuid_service_list);
        }

        void Ixrora.BthDrv_Interfaces.IBthDrv.StopScanningForDevices()
        {
            m_is_scanning = false;
            m_manager.StopScan();
        }


        bool Ixrora.BthDrv_Interfaces.IBthDrv.IsScanning()
        {
            return m_is_scanning;
        }


        List<Ixrora.BthDrv_Interfaces.IBthDevice> Ixrora.BthDrv_Interfaces.IBthDrv.GetDiscoveredBthDevices()
        {
            List<Ixrora.BthDrv_Interfaces.IBthDevice> discovered_bth_devices = new List<Ixrora.BthDrv_Interfaces.IBthDevice>();

            // returns a copy, so the caller's list does not change as further advertisements
            // arrive.
            lock (m_bth_devices_discovered)
            {
                foreach (BthDevice_Mac bth_device in m_bth_devices_discovered)
                {
                    discovered_bth_devices.Add(bth_device);
                }
            }

            return discovered_bth_devices;
        }


        /// <summary>
        /// runs the current thread's run loop instead of blocking, so callbacks scheduled on it can
        /// be handled during the sleep. The returned task is already complete: the wait is over.
        /// </summary>
        System.Threading.Tasks.Task Ixrora.BthDrv_Interfaces.IBthDrv.SleepWithEvents(int milliseconds)
        {
            NSDate end_date = MacConversions.DateTimeToNSDate(System.DateTime.Now.AddMilliseconds(milliseconds));
            NSRunLoop.Current.RunUntil(end_date);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion



        public void OnBthDeviceConnected(BthDevice_Mac bth_dev)
        {
            bool found = false;
            // IsEqual matches on name and identifier object, so a device already in the list is
            // not added twice.
            for (int cnt = 0; cnt < m_bth_devices_connected.Count; cnt++)
            {
                if ((m_bth_devices_connected[cnt] as Ixrora.BthDrv_Interfaces.IBthDevice).IsEqual(bth_dev))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                m_bth_devices_connected.Add(bth_dev);
            }
        }



        public void OnBthDeviceDisconnected(BthDevice_Mac bth_dev)
        {
            int cnt = 0;
            bool found = false;
            for (cnt = 0; cnt < m_bth_devices_connected.Count; cnt++)
            {
                if ((m_bth_devices_connected[cnt] as Ixrora.BthDrv_Interfaces.IBthDevice).IsEqual(bth_dev))
                {
                    found = true;
                    break;
                }
            }
            // only the first match is removed; if there is no match, nothing changes.
            if (found)
            {
                m_bth_devices_connected.RemoveAt(cnt);
            }
        }



        public CBCentralManager GetManager()
        {
            return m_manager;
        }


        //
        // events
        //
        private void OnDiscoveredPeripheral(object sender, CBDiscoveredPeripheralEventArgs e)
        {
            // ignore if not scanning
            if (!m_is_scanning)
            {
                return;
            }


            CoreBluetooth.CBPeripheral mac_peripheral = e.Peripheral;

            string device_name = mac_peripheral.Name;
            // RSSI in dBm as reported with this advertisement, for example -60.
            int device_rssi_dbm = e.RSSI.Int32Value;

            // find bt device map for the given name
            BthDevice_Mac bth_dev = m_bth_devices.Find(x => ((x.device_name == device_name) && (x.mac_identifier == mac_peripheral.Identifier)));
            // the first sighting creates the wrapper. Both name and identifier must match, so a
            // peripheral that reports a different name gets a new wrapper.
            if (bth_dev == null)
            {
                bth_dev = new BthDevice_Mac(this, mac_peripheral);
                bth_dev.device_name = device_name;
                bth_dev.device_rssi_dbm = device_rssi_dbm;
                m_bth_devices.Add(bth_dev);
            }
            else if (bth_dev.mac_peripheral == null)
            {
                // a device disconnected earlier gave up its peripheral; it takes the rediscovered one.
                bth_dev.mac_peripheral = mac_peripheral;
                mac_peripheral.Delegate = bth_dev;
            }

            // if new device add to the discovered bt device list, if not already there
            BthDevice_Mac bth_existing = m_bth_devices_discovered.Find(x => ((x.device_name == device_name) && (x.mac_identifier == mac_peripheral.Identifier)));
            // the same advertisement can arrive many times per scan, but the device enters the
            // discovered list only once.
            if (bth_existing == null)
            {
                m_bth_devices_discovered.Add(bth_dev);
            }


            // update device RSSI value
            bth_dev.device_rssi_dbm = device_rssi_dbm;
        }

        private void OnConnectedPeripheral(object sender, CBPeripheralEventArgs e)
        {
            CoreBluetooth.CBPeripheral mac_peripheral = e.Peripheral;

            string device_name = mac_peripheral.Name;
            // peripherals not found in m_bth_devices are ignored.
            BthDevice_Mac bth_dev = m_bth_devices.Find(x => ((x.device_name == device_name) && (x.mac_identifier == mac_peripheral.Identifier)));
            if (bth_dev == null)
            {
                return;
            }

            // requests the services whose discovery fills device_services. BthDeviceConnected
            // fires here and again after each service's characteristics are discovered.
            mac_peripheral.DiscoverServices();
            bth_dev.OnBthDeviceConnected();
        }

        private void OnDisconnectedPeripheral(object sender, CBPeripheralErrorEventArgs e)
        {
            CoreBluetooth.CBPeripheral mac_peripheral = e.Peripheral;

            string device_name = mac_peripheral.Name;
            BthDevice_Mac bth_dev = m_bth_devices.Find(x => ((x.device_name == device_name) && (x.mac_identifier == mac_peripheral.Identifier)));
            if (bth_dev == null)
            {
                return;
            }

            // always reported as false; the error argument is not examined.
            bool signal_lost = false;
            bth_dev.OnBthDeviceDisconnected(signal_lost);

            // if the device is still marked connected, the link dropped without Disconnect being
            // called, so the peripheral is retrieved again by identifier and a new connection is
            // requested. After Disconnect the flag is already false and this step is skipped.
            if ((bth_dev as Ixrora.BthDrv_Interfaces.IBthDevice).IsConnected())
            {
                NSUuid[] nsuuids = new NSUuid[1];
                nsuuids[0] = bth_dev.mac_identifier;
                CoreBluetooth.CBPeripheral[] mac_peripherals = m_manager.RetrievePeripheralsWithIdentifiers(nsuuids);
                if (mac_peripherals.Length > 0)
                {
                    mac_peripheral = mac_peripherals[0];
                    m_manager.ConnectPeripheral(mac_peripheral, new PeripheralConnectionOptions { NotifyOnDisconnection = true });
                }
            }
        }


        public override void ConnectedPeripheral(CoreBluetooth.CBCentralManager central, CoreBluetooth.CBPeripheral peripheral)
        {
            CBPeripheralEventArgs e = new CBPeripheralEventArgs(peripheral);
            OnConnectedPeripheral(central, e);
        }

        public override void DisconnectedPeripheral(CoreBluetooth.CBCentralManager central, CoreBluetooth.CBPeripheral peripheral, Foundation.NSError error)
        {
            CBPeripheralErrorEventArgs e = new CBPeripheralErrorEventArgs(peripheral, error);
            OnDisconnectedPeripheral(central, e);
        }

        public override void DiscoveredPeripheral(CoreBluetooth.CBCentralManager central, CoreBluetooth.CBPeripheral peripheral, Foundation.NSDictionary advertisementData, Foundation.NSNumber RSSI)
        {
            CBDiscoveredPeripheralEventArgs e = new CBDiscoveredPeripheralEventArgs(peripheral, advertisementData, RSSI);
            OnDiscoveredPeripheral(central, e);
        }

        /// <summary>
        /// left empty; IsBluetoothEnabled reads State directly instead.
        /// </summary>
        public override void UpdatedState(CoreBluetooth.CBCentralManager central)
        {
        }
    }
}
