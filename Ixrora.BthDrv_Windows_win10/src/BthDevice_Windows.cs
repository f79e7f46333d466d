/*
 * Represents one BLE device found by the driver and connected by address through Windows. Connect
 * looks the device up, wraps each of its GATT services in a BthService_Windows held in
 * device_services, and tells the driver, which keeps its own connected list. Windows connection
 * status changes and characteristic notifications are turned into this class's events.
 * device_services is cleared and copied under its own lock, and equality between devices compares
 * name, address and RSSI together.
 */
using System;
using System.Collections.Generic;
using Ixrora.BthDrv_Interfaces;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthDevice_Windows : IDisposable, IBthDevice
    {
        // device
        public string device_name;
        /// <summary>
        /// Filled in by the driver from advertisements; Connect needs device_address to have a
        /// value.
        /// </summary>
        public ulong? device_address;
        public int? device_rssi_dbm;
        public BluetoothLEDevice windows_device;

        // created by drv
        BthDrv_Windows m_bth_drv;

        // device services
        public List<BthService_Windows> device_services = new List<BthService_Windows>();

        // internal
        bool m_is_connected;


        /// <summary>
        /// Raised from Windows status callbacks and from characteristic notifications, so handlers
        /// may run on threads other than the caller's.
        /// </summary>
        public event EventHandler<BthDeviceConnectEventArgs> BthDeviceConnected;
        public event EventHandler<BthDeviceDisconnectEventArgs> BthDeviceDisconnected;
        public event EventHandler<BthCharacteristicNotifyEventArgs> BthCharacteristicNotified;


        public BthDevice_Windows(BthDrv_Windows bth_drv)
        {
            m_bth_drv = bth_drv;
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
                // Any error from Disconnect is swallowed so that disposal always completes.
                try
                {
                    (this as IBthDevice).Disconnect();
                }
                catch
                {

                }
            }
        }


        IBthDrv IBthDevice.BthDrv
        {
            get
            {
                return m_bth_drv;
            }
        }


        string IBthDevice.BthDeviceName
        {
            get
            {
                return device_name;
            }
        }


        string IBthDevice.BthDeviceAddress
        {
            get
            {
                // Formatted as 12 uppercase hex digits: for example, 0x1A2B3C4D5E6F becomes
                // "1A2B3C4D5E6F". A device without an address gives null.
                return device_address?.ToString("X12");
            }
        }


        int? IBthDevice.BthDeviceRssi_dbm
        {
            get
            {
                return device_rssi_dbm;
            }
        }


        bool IBthDevice.IsEqual(IBthDevice bth_device)
        {
            // All three values must match. The same name and address with RSSI -60 against -61
            // gives false, while two devices with null name, address and RSSI compare equal.
            bool ret = true;

            if (ret)
            {
                if (device_name != bth_device.BthDeviceName)
                {
                    ret = false;
                }
            }

            if (ret)
            {
                if ((this as IBthDevice).BthDeviceAddress != bth_device.BthDeviceAddress)
                {
                    ret = false;
                }
            }

            if (ret)
            {
                if (device_rssi_dbm != bth_device.BthDeviceRssi_dbm)
                {
                    ret = false;
                }
            }

            return ret;
        }


        void IBthDevice.Connect()
        {
            try
            {
                // A null device_address makes .Value throw here; that exception reaches the catch
                // and is rethrown unchanged.
                var task = BluetoothLEDevice.FromBluetoothAddressAsync(device_address.Value).AsTask();
                task.Wait();
                var ret = task.Result;
                if (ret == null)
                {
                    throw new Exception($"Error connecting to '{device_name}' device. The device was not found; ensure it is switched on and in range, and try again.");
                }
                // The status handler is attached before the device is stored, so later link
                // changes raise BthDeviceConnected or BthDeviceDisconnected.
                ret.ConnectionStatusChanged += Windows_device_ConnectionStatusChanged;

                windows_device = ret;

                // Services listed by an earlier connect are cleared before the current ones are added.
                lock (device_services)
                {
                    device_services.Clear();
                }
                // Service objects are built from the GattServices the device has at this point.
                // Characteristics are found later, one by one, through each service.
                foreach (GattDeviceService service in ret.GattServices)
                {
                    BthService_Windows BthDeviceService = new BthService_Windows(this);
                    BthDeviceService.uuid_service = service.Uuid;
                    BthDeviceService.windows_service = service;

                    device_services.Add(BthDeviceService);
                }

                // The connected flag is set, and the driver adds the device to its connected list,
                // only after every service has been listed.
                m_is_connected = true;
                m_bth_drv.OnBthDeviceConnected(this);
            }
            catch (Exception e)
            {
                bool conn_refused = false;
                // This HRESULT is treated as a refused connection. Task.Wait wraps failures in an
                // AggregateException, so the code checks both the exception and its inner
                // exception for it.
                uint hresult_conn_refused = 0x80070490;
                if (e.HResult == unchecked((int)hresult_conn_refused))
                {
                    conn_refused = true;
                }
                else if (e.InnerException != null && (e.InnerException.HResult == unchecked((int)hresult_conn_refused)))
                {
                    conn_refused = true;
                }

                if (conn_refused)
                {
                    throw new Exception($"Error connecting to '{device_name}' device. Ensure bluetooth is activated, the device is paired using 'Bluetooth devices management console' of Windows, and try again.");
                }
                else
                {
                    // Any other failure is rethrown unchanged.
                    throw;
                }
            }
        }


        bool IBthDevice.IsConnected()
        {
            // Reports connected only if Connect succeeded and Windows still reports the link as
            // Connected.
            bool ret = m_is_connected;

            if (ret)
            {
                ret = (windows_device.ConnectionStatus == BluetoothConnectionStatus.Connected);
            }

            return ret;
        }


        List<IBthService> IBthDevice.GetAllBthServices()
        {
            // A copy is returned, so callers can iterate it while Connect clears and refills
            // device_services.
            var services = new List<IBthService>();

            lock (device_services)
            {
                foreach (var service in device_services)
                {
                    services.Add(service);
                }
            }

            return services;
        }


        // Connect lists every service before it returns, so a timeout has nothing to wait for.
        IBthService IBthDevice.GetBthService(Guid uuid_service, double timeout_msec)
        {
            IBthService ret = null;

            lock (device_services)
            {
                ret = device_services.Find(x => (x.uuid_service == uuid_service));
            }

            return ret;
        }


        public void OnCharacteristic_ValueChanged(BthCharacteristic_Windows sender, BthCharacteristicNotifyEventArgs e)
        {
            // Notifications that arrive before Connect completes, or when nobody subscribes, are
            // dropped.
            if (m_is_connected && (BthCharacteristicNotified != null))
            {
                BthCharacteristicNotified(sender, e);
            }
        }


        private void Windows_device_ConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            if (sender.ConnectionStatus == BluetoothConnectionStatus.Connected)
            {
                OnBthDeviceConnected();
            }
            else
            {
                // Any status other than Connected is reported as a lost signal.
                OnBthDeviceDisconnected(true);
            }
        }


        private void OnBthDeviceConnected()
        {
            if (BthDeviceConnected != null)
            {
                BthDeviceConnectEventArgs e = new BthDeviceConnectEventArgs();
                e.BthDevice = this;

                BthDeviceConnected(this, e);
            }
        }


        private void OnBthDeviceDisconnected(bool signal_lost)
        {
            if (BthDeviceDisconnected != null)
            {
                BthDeviceDisconnectEventArgs e = new BthDeviceDisconnectEventArgs();
                e.BthDevice = this;
                e.SignalLost = signal_lost;

                BthDeviceDisconnected(this, e);
            }
        }
    }
}
