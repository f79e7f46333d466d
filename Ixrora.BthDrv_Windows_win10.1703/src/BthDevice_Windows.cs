/*
 * Represents one BLE device and manages its connection through the Windows BluetoothLEDevice API.
 * Name, address and RSSI are public fields that Connect reads but does not set. Connect opens the
 * device by address, subscribes to connection-status changes and wraps every GATT service in
 * device_services. Only then does it mark the device connected and notify first the driver and
 * then its own subscribers. Characteristic value changes arrive through
 * OnCharacteristic_ValueChanged and are raised as BthCharacteristicNotified only while connected.
 * A status change away from Connected while the flag is set starts a reconnect on a background
 * task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Windows.Foundation;
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

using Windows.Storage.Streams;

using Ixrora.BthDrv_Interfaces;


namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthDevice_Windows : IDisposable, IBthDevice
    {
        public event EventHandler<BthDeviceConnectEventArgs> BthDeviceConnected = null;
        public event EventHandler<BthDeviceDisconnectEventArgs> BthDeviceDisconnected = null;
        public event EventHandler<BthCharacteristicNotifyEventArgs> BthCharacteristicNotified = null;

        public String device_name = null;
        /// <summary>
        /// Connect reads .Value, so this must be set before connecting; BthDeviceAddress renders it
        /// as 12 uppercase hex digits.
        /// </summary>
        public Nullable<UInt64> device_address = null;
        public Nullable<Int32> device_rssi_dbm = null;

        public BluetoothLEDevice windows_device = null;
        /// <summary>
        /// Filled by Connect; the lookup methods read it under lock(device_services).
        /// </summary>
        public List<BthService_Windows> device_services = new List<BthService_Windows>();

        private BthDrv_Windows m_bth_drv = null;

        /// <summary>
        /// Set to true only after Connect has listed the services; it gates IsConnected,
        /// characteristic notifications and the reconnect handler.
        /// </summary>
        private bool m_is_connected = false;

        public BthDevice_Windows(BthDrv_Windows bth_drv)
        {
            m_bth_drv = bth_drv;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disconnect errors are swallowed so that disposal itself does not throw.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ((IBthDevice)this).Disconnect();
                }
                catch
                {
                }
            }
        }

        // IBthDevice 

        IBthDrv IBthDevice.BthDrv
        {
            get
            {
                return m_bth_drv;
            }
        }

        String IBthDevice.BthDeviceName
        {
            get 
            {
                return device_name; 
            }
        }

        String IBthDevice.BthDeviceAddress
        {
            get 
            {
                // Null when no address is set; otherwise zero-padded, e.g. 0x1A7DDA7113 gives
                // "001A7DDA7113".
                return device_address?.ToString("X12");
            }
        }

        Nullable<Int32> IBthDevice.BthDeviceRssi_dbm
        {
            get 
            {
                return device_rssi_dbm;
            }
        }

        /// <summary>
        /// Compares name, then formatted address, then RSSI, skipping the later checks after the
        /// first mismatch. Because RSSI is included, the same device seen at -60 and at -62 dBm
        /// compares unequal.
        /// </summary>
        Boolean IBthDevice.IsEqual(IBthDevice bth_device)
        {
            bool eq_ok = true;

            if (eq_ok)
            {
                if (device_name != bth_device.BthDeviceName) eq_ok = false;
            }

            if (eq_ok)
            {
                if (((IBthDevice)this).BthDeviceAddress != bth_device.BthDeviceAddress) eq_ok = false;
            }

            if (eq_ok)
            {
                if (device_rssi_dbm != bth_device.BthDeviceRssi_dbm) eq_ok = false;
            }

            return eq_ok;
        }

        void IBthDevice.Connect()
        {
            try
            {
                // A null device_address makes .Value throw InvalidOperationException, which the
                // catch below rethrows unchanged.
                IAsyncOperation<BluetoothLEDevice> taskLEDevice = BluetoothLEDevice.FromBluetoothAddressAsync(device_address.Value);
                taskLEDevice.AsTask().Wait();
                BluetoothLEDevice w_device = taskLEDevice.GetResults();
                // A null result from Windows means no device answered at that address.
                if (w_device == null)
                {
                    throw new Exception(String.Format("Error connecting to '{0}' device. The device was not found; ensure it is switched on and in range, and try again.", device_name));
                }

                // Subscribed before windows_device is stored and before m_is_connected is true;
                // the handler ignores status changes until the flag is set.
                w_device.ConnectionStatusChanged += Windows_device_ConnectionStatusChanged;
                windows_device = w_device;

                IAsyncOperation<GattDeviceServicesResult> taskResult = windows_device.GetGattServicesAsync();
                taskResult.AsTask().Wait();
                GattDeviceServicesResult gattResult = taskResult.GetResults();
                foreach (GattDeviceService service in gattResult.Services)
                {
                    BthService_Windows bth_service = new BthService_Windows(this, service.Uuid, service);
                    bth_service.uuid_service = service.Uuid;
                    bth_service.windows_service = service;
                    device_services.Add(bth_service);
                }

                // Order matters: the flag is set first, then the driver is told, then this
                // device's own event fires, so every handler sees the device as connected.
                m_is_connected = true;

                m_bth_drv.OnBthDeviceConnected(this);

                OnBthDeviceConnected();
            }
            catch (Exception e)
            {
                // E_ELEMENT_NOT_FOUND is checked on the exception itself and one level down,
                // because AsTask().Wait() wraps failures in an AggregateException. A match becomes
                // a message about Bluetooth and pairing; anything else is rethrown by throw, which
                // keeps the original stack.
                bool gatt_exception = false;

                UInt32 E_ELEMENT_NOT_FOUND = 0x80070490;

                if (e.HResult == (Int32)E_ELEMENT_NOT_FOUND)
                {
                    gatt_exception = true;
                }
                else
                {
                    if (e.InnerException != null)
                    {
                        if (e.InnerException.HResult == (Int32)E_ELEMENT_NOT_FOUND)
                        {
                            gatt_exception = true;
                        }
                    }
                }

                if (gatt_exception == true)
                {
                    string exception_msg = String.Format("Error connecting to '{0}' device. Ensure bluetooth is activated, the device is paired using 'Bluetooth devices management console' of Windows, and try again.", device_name);
                    throw new Exception(exception_msg);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// True only when the local flag is set and Windows also reports Connected; if Windows
        /// reports Disconnected while the flag is still true, this returns false.
        /// </summary>
        Boolean IBthDevice.IsConnected()
        {
            bool is_connected = m_is_connected;

            if (is_connected)
            {
                is_connected = ((windows_device.ConnectionStatus == BluetoothConnectionStatus.Connected) ? true : false);
            }

            return is_connected;
        }

        List<IBthService> IBthDevice.GetAllBthServices()
        {
            // A new list is returned so callers can iterate it without holding the lock.
            List<IBthService> bth_services = new List<IBthService>();

            lock (device_services)
            {
                foreach (IBthService bth_service in device_services)
                {
                    bth_services.Add(bth_service);
                }
            }

            return bth_services;
        }

        // Connect lists every service before it returns, so a timeout has nothing to wait for.
        IBthService IBthDevice.GetBthService(Guid uuid_service, double timeout_msec)
        {
            IBthService find_service = null;

            lock (device_services)
            {
                // Find returns null when no service has this uuid.
                find_service = device_services.Find(x => x.uuid_service == uuid_service);
            }

            return find_service;
        }

        // Public methods

        public void OnCharacteristic_ValueChanged(BthCharacteristic_Windows sender, BthCharacteristicNotifyEventArgs e)
        {
            // Notifications are dropped while the device is not marked connected or when no
            // handler is attached.
            if ((m_is_connected == true) && (BthCharacteristicNotified != null))
            {
                BthCharacteristicNotified(sender, e);
            }
        }

        // Private methods

        private void Windows_device_ConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            // Image receved: BluetoothLEDevice with field ConnectionStatus with one of this values: [ Disconnected = 0, Connected = 1 ]

            if (m_is_connected == false)
            {
                // User disconnection
                return;
            }

            // Only a status other than Connected, while the flag is set, reaches the reconnect
            // below.
            if (sender.ConnectionStatus == BluetoothConnectionStatus.Connected)
            {
                // Connection
                return;
            }

            // Connection lost ... reconnect
            Task.Run(() =>
            {
                // Run on the thread pool so the Windows status callback returns without waiting
                // for the reconnect.
                ReconnectAsync();
            });
        }

        private void OnBthDeviceConnected()
        {
            // Event args are built only when a subscriber is attached.
            if (BthDeviceConnected != null)
            {
                BthDeviceConnectEventArgs e = new BthDeviceConnectEventArgs();
                e.BthDevice = this;

                BthDeviceConnected(this, e);
            }
        }

        private void OnBthDeviceDisconnected(Boolean signal_lost)
        {
            if (BthDeviceDisconnected != null)
            {
                BthDeviceDisconnectEventArgs e = new BthDeviceDisconnectEventArgs();
                e.BthDevice = this;
                // signal_lost is passed through unchanged so handlers can tell the two disconnect
                // causes apart.
                e.SignalLost = signal_lost;

                BthDeviceDisconnected(this, e);
            }
        }
    }
}
