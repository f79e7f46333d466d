/*
 * Represents one discovered peripheral and acts as its CoreBluetooth delegate, turning delegate
 * callbacks into service and characteristic wrappers and into the connect, disconnect and notify
 * events of IBthDevice. Connect asks CoreBluetooth to connect and to discover services. Each
 * discovered service is added to device_services and its characteristics are requested; each
 * characteristic batch fills that service's list and raises BthDeviceConnected. Value and write
 * callbacks are routed back to the matching BthCharacteristic_Mac by looking up service and
 * characteristic UUIDs. The owning BthDrv_Mac supplies the central manager and keeps the connected
 * list that Connect and Disconnect update.
 */
using System;
using System.Collections.Generic;
using SystemConfiguration;
using Foundation;
using CoreBluetooth;


namespace Ixrora.BthDrv_Mac
{
    public class BthDevice_Mac : CBPeripheralDelegate, IDisposable, Ixrora.BthDrv_Interfaces.IBthDevice
    {
        public string device_name;
        public System.Nullable<ulong> device_address;
        /// <summary>
        /// updated on every advertisement the driver receives for this device while scanning.
        /// </summary>
        public System.Nullable<int> device_rssi_dbm;
        /// <summary>
        /// the live CoreBluetooth peripheral. Disconnect disposes it and sets it to null, and the
        /// driver attaches a new one when the device is seen again in a scan.
        /// </summary>
        public CoreBluetooth.CBPeripheral mac_peripheral;
        public Foundation.NSUuid mac_identifier;

        public event EventHandler<Ixrora.BthDrv_Interfaces.BthDeviceConnectEventArgs> BthDeviceConnected;
        public event EventHandler<Ixrora.BthDrv_Interfaces.BthDeviceDisconnectEventArgs> BthDeviceDisconnected;
        public event EventHandler<Ixrora.BthDrv_Interfaces.BthCharacteristicNotifyEventArgs> BthCharacteristicNotified;


        /// <summary>
        /// filled by service discovery. Wrappers are reused on rediscovery, so references held by
        /// callers stay the same objects until Disconnect disposes and clears them.
        /// </summary>
        public List<Ixrora.BthDrv_Mac.BthService_Mac> device_services = new List<BthService_Mac>();

        private BthDrv_Mac m_bth_drv;
        private bool m_is_connected;
        private bool m_disposed;



        public BthDevice_Mac(BthDrv_Mac bth_drv, CoreBluetooth.CBPeripheral mac_peripheral)
        {
            m_bth_drv = bth_drv;
            this.mac_peripheral = mac_peripheral;
            mac_identifier = mac_peripheral.Identifier;
            // makes this object receive the peripheral's discovery, value and write callbacks; the
            // driver sets it again when it attaches a rediscovered peripheral.
            this.mac_peripheral.Delegate = this;
        }


        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // set before disconnecting so that callbacks delivered during teardown are ignored
                // by every handler; exceptions from Disconnect are swallowed so Dispose always
                // completes.
                m_disposed = true;
                try
                {
                    (this as Ixrora.BthDrv_Interfaces.IBthDevice).Disconnect();
                }
                catch
                {
                }
            }
        }


        //
        // IBthDevice implementation
        //

        #region IBthDevice Members

        Ixrora.BthDrv_Interfaces.IBthDrv Ixrora.BthDrv_Interfaces.IBthDevice.BthDrv
        {
            get { return m_bth_drv; }
        }

        string Ixrora.BthDrv_Interfaces.IBthDevice.BthDeviceName
        {
            get { return device_name; }
        }

        string Ixrora.BthDrv_Interfaces.IBthDevice.BthDeviceAddress
        {
            // formats as 12 hex digits with leading zeros, so 0xFF gives "0000000000FF"; a null
            // address stays null.
            get { return device_address?.ToString("X12"); }
        }

        int? Ixrora.BthDrv_Interfaces.IBthDevice.BthDeviceRssi_dbm
        {
            get { return device_rssi_dbm; }
        }


        bool Ixrora.BthDrv_Interfaces.IBthDevice.IsEqual(Ixrora.BthDrv_Interfaces.IBthDevice bth_device)
        {
            // two devices are equal when their names match and both mac_identifier fields refer to
            // the same object; the cast assumes the other device is a BthDevice_Mac.
            bool equal = true;

            if (equal)
            {
                if (device_name != bth_device.BthDeviceName)
                {
                    equal = false;
                }
            }

            if (equal)
            {
                if ((object)mac_identifier != (object)(bth_device as BthDevice_Mac).mac_identifier)
                {
                    equal = false;
                }
            }

            return equal;
        }


        void Ixrora.BthDrv_Interfaces.IBthDevice.Connect()
        {
            // service discovery is requested here and again by the driver's connect callback.
            // OnDiscoveredService finds existing services by UUID, so repeated discovery adds no
            // duplicates.
            mac_peripheral.DiscoverServices();
            m_bth_drv.GetManager().ConnectPeripheral(mac_peripheral, new PeripheralConnectionOptions { NotifyOnDisconnection = true });
            // the device counts as connected and joins the driver's connected list right away,
            // without waiting for the connect callback; that callback later raises
            // BthDeviceConnected.
            m_is_connected = true;

            m_bth_drv.OnBthDeviceConnected(this);
        }



        void Ixrora.BthDrv_Interfaces.IBthDevice.Disconnect()
        {
            if (m_is_connected)
            {
                // disposing each service also disposes its characteristics, so wrappers fetched
                // earlier no longer hold native objects.
                foreach (var bth_service in device_services)
                {
                    if (bth_service != null)
                    {
                        bth_service.Dispose();
                    }
                }
                device_services.Clear();

                // cleared before cancelling, so when the resulting disconnect callback reaches the
                // driver, IsConnected is false and the driver does not reconnect.
                m_is_connected = false;
                m_bth_drv.GetManager().CancelPeripheralConnection(mac_peripheral);
            }

            if (mac_peripheral != null)
            {
                // after this, Connect needs the peripheral that the next scan hands back.
                mac_peripheral.Dispose();
                mac_peripheral = null;
            }

            // runs even when the device was not connected; the driver removes the device from its
            // connected list only if it finds it there.
            m_bth_drv.OnBthDeviceDisconnected(this);
        }
        

        bool Ixrora.BthDrv_Interfaces.IBthDevice.IsConnected()
        {
            return m_is_connected;
        }


        List<Ixrora.BthDrv_Interfaces.IBthService> Ixrora.BthDrv_Interfaces.IBthDevice.GetAllBthServices()
        {
            List<Ixrora.BthDrv_Interfaces.IBthService> services = new List<Ixrora.BthDrv_Interfaces.IBthService>();

            // returns a snapshot copy, so callers can iterate over it while discovery changes
            // device_services.
            lock (device_services)
            {
                foreach (Ixrora.BthDrv_Interfaces.IBthService bth_service in device_services)
                {
                    services.Add(bth_service);
                }
            }
            
            return services;
        }


        Ixrora.BthDrv_Interfaces.IBthService Ixrora.BthDrv_Interfaces.IBthDevice.GetBthService(System.Guid uuid_service, double timeout_msec)
        {
            Ixrora.BthDrv_Interfaces.IBthService service = null;
            
            lock (device_services)
            {
                service = device_services.Find(x => x.uuid_service == uuid_service);
            }

            // with a timeout, the lookup is repeated 1 ms apart until service discovery has added
            // the service or the time is up.
            DateTime time_start = DateTime.Now;
            while (service == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
            {
                (m_bth_drv as Ixrora.BthDrv_Interfaces.IBthDrv).SleepWithEvents(1);
                service = (this as Ixrora.BthDrv_Interfaces.IBthDevice).GetBthService(uuid_service);
            }

            return service;
        }

        #endregion



        //
        // events
        //
        public void OnCharacteristic_ValueChanged(BthCharacteristic_Mac sender, Ixrora.BthDrv_Interfaces.BthCharacteristicNotifyEventArgs e)
        {
            // notifications that arrive while the device is not marked connected are dropped here,
            // although the characteristic has already stored the value.
            if (!m_is_connected)
            {
                return;
            }

            if (BthCharacteristicNotified != null)
            {
                BthCharacteristicNotified(sender, e);
            }
        }


        public void OnBthDeviceConnected()
        {
            if (BthDeviceConnected != null)
            {
                Ixrora.BthDrv_Interfaces.BthDeviceConnectEventArgs bth_event_args = new Ixrora.BthDrv_Interfaces.BthDeviceConnectEventArgs();
                bth_event_args.BthDevice = this;

                BthDeviceConnected(this, bth_event_args);
            }
        }


        /// <summary>
        /// the driver always passes false for signal_lost.
        /// </summary>
        public void OnBthDeviceDisconnected(bool signal_lost)
        {
            if (BthDeviceDisconnected != null)
            {
                Ixrora.BthDrv_Interfaces.BthDeviceDisconnectEventArgs bth_event_args = new Ixrora.BthDrv_Interfaces.BthDeviceDisconnectEventArgs();
                bth_event_args.BthDevice = this;
                bth_event_args.SignalLost = signal_lost;

                BthDeviceDisconnected(this, bth_event_args);
            }
        }


        private void OnDiscoveredService(object sender, NSErrorEventArgs e)
        {
            if (m_disposed)
            {
                return;
            }

            // on a discovery error nothing is added, so GetBthService with a timeout keeps waiting
            // until its time runs out.
            if (e.Error != null)
            {
                return;
            }

            CoreBluetooth.CBPeripheral mac_peripheral = sender as CoreBluetooth.CBPeripheral;

            foreach (CoreBluetooth.CBService mac_service in mac_peripheral.Services)
            {
                System.Guid uuid_service = new Guid(MacConversions.CBUUIDToString(mac_service.UUID));

                // search service by uuid
                BthService_Mac service = device_services.Find(x => x.uuid_service == uuid_service);
                // for example, a second discovery of the same UUID keeps the existing wrapper and
                // only swaps in the new native service.
                if (service == null)
                {
                    service = new BthService_Mac(this);
                    service.uuid_service = uuid_service;
                    service.mac_service = mac_service;
                    device_services.Add(service);
                }
                else
                {
                    service.mac_service = mac_service;
                }

                // each request leads to one DiscoveredCharacteristic callback for this service.
                mac_peripheral.DiscoverCharacteristics(mac_service);
            }
        }


        /// <summary>
        /// this runs once per discovered service, and each successful run raises BthDeviceConnected. A device
        /// with three services raises it three times, the first time before the other services have
        /// their characteristics.
        /// </summary>
        private void OnDiscoveredCharacteristic(object sender, CBServiceEventArgs e)
        {
            if (m_disposed)
            {
                return;
            }

            if (e.Error != null)
            {
                return;
            }

            CoreBluetooth.CBService mac_service = e.Service;

            System.Guid uuid_service = new System.Guid(MacConversions.CBUUIDToString(mac_service.UUID));

            // search service by uuid
            BthService_Mac service = device_services.Find(x => x.uuid_service == uuid_service);

            // characteristics of a service with no wrapper are ignored, for example after
            // Disconnect has cleared device_services.
            if (service == null)
            {
                return;
            }

            // add service characteristics
            foreach (CoreBluetooth.CBCharacteristic mac_characteristic in mac_service.Characteristics)
            {
                System.Guid uuid_characteristic = new Guid( MacConversions.CBUUIDToString(mac_characteristic.UUID));
                BthCharacteristic_Mac characteristic = service.service_characteristics.Find(x => x.uuid_characteristic == uuid_characteristic);
                // same find-or-refresh rule as for services, keyed by characteristic UUID.
                if (characteristic == null)
                {
                    characteristic = new BthCharacteristic_Mac(service);
                    characteristic.uuid_characteristic = uuid_characteristic;
                    characteristic.mac_characteristic = mac_characteristic;
                    service.service_characteristics.Add(characteristic);
                }
                else
                {
                    characteristic.mac_characteristic = mac_characteristic;
                }
            }

            // now device has been discovered
            OnBthDeviceConnected();
        }

        private void OnUpdatedCharacterteristicValue(object sender, CBCharacteristicEventArgs e)
        {
            if (m_disposed)
            {
                return;
            }

            CoreBluetooth.CBCharacteristic mac_characteristic = e.Characteristic;

            // failed reads are dropped, so a caller waiting in GetLastData gets null once its
            // timeout runs out.
            if (e.Error != null || mac_characteristic.Value == null)
            {
                return;
            }

            // find bth service
            System.Guid uuid_service = new System.Guid(MacConversions.CBUUIDToString(mac_characteristic.Service.UUID));
            // the native objects are mapped back to wrappers by UUID; values for services or
            // characteristics that are not in the lists are dropped.
            Ixrora.BthDrv_Interfaces.IBthService bth_service = (this as Ixrora.BthDrv_Interfaces.IBthDevice).GetBthService(uuid_service);
            if (bth_service == null)
            {
                return;
            }

            // find bth characteristic
            System.Guid uuid_characteristic = new System.Guid(MacConversions.CBUUIDToString(mac_characteristic.UUID));

            Ixrora.BthDrv_Interfaces.IBthCharacteristic bth_characteristic = bth_service.GetBthCharacteristic(uuid_characteristic);
            if (bth_characteristic == null)
            {
                return;
            }

            // apple value changed to bth characteristic
            byte[] data = mac_characteristic.Value.ToArray();
            (bth_characteristic as BthCharacteristic_Mac).OnCharacteristic_ValueChanged(data);
        }

        private void OnWroteCharacteristicValue(object sender, CBCharacteristicEventArgs e)
        {
            if (m_disposed)
            {
                return;
            }

            CoreBluetooth.CBCharacteristic mac_characteristic = e.Characteristic;

            // find bth service
            System.Guid uuid_service = new System.Guid(MacConversions.CBUUIDToString(mac_characteristic.Service.UUID));
            Ixrora.BthDrv_Interfaces.IBthService bth_service = (this as Ixrora.BthDrv_Interfaces.IBthDevice).GetBthService(uuid_service);
            if (bth_service == null)
            {
                return;
            }

            // find bth characteristic
            System.Guid uuid_characteristic = new System.Guid(MacConversions.CBUUIDToString(mac_characteristic.UUID));

            Ixrora.BthDrv_Interfaces.IBthCharacteristic bth_characteristic = bth_service.GetBthCharacteristic(uuid_characteristic);
            if (bth_characteristic == null)
            {
                return;
            }

            // set write ok flag
            (bth_characteristic as BthCharacteristic_Mac).OnCharacteristic_ValueWritten(e.Error);
        }


        //
        // called from CBPeripheralDelegate
        //
        public override void DiscoveredCharacteristic(CoreBluetooth.CBPeripheral peripheral, CoreBluetooth.CBService service, NSError error)
        {
            // the delegate overrides only wrap their arguments in event-args objects and forward
            // them to the handlers above.
            CBServiceEventArgs e = new CBServiceEventArgs(service, error);
            OnDiscoveredCharacteristic(peripheral, e);
        }

        public override void DiscoveredService(CoreBluetooth.CBPeripheral peripheral, NSError error)
        {
            NSErrorEventArgs e = new NSErrorEventArgs(error);
            OnDiscoveredService(peripheral, e);
        }

        public override void UpdatedCharacterteristicValue(CoreBluetooth.CBPeripheral peripheral, CoreBluetooth.CBCharacteristic characteristic, NSError error)
        {
            CBCharacteristicEventArgs e = new CBCharacteristicEventArgs(characteristic, error);
            OnUpdatedCharacterteristicValue(peripheral, e);
        }

        public override void WroteCharacteristicValue(CoreBluetooth.CBPeripheral peripheral, CoreBluetooth.CBCharacteristic characteristic, NSError error)
        {

            CBCharacteristicEventArgs e = new CBCharacteristicEventArgs(characteristic, error);
            OnWroteCharacteristicValue(peripheral, e);
        }
    }
}
