/*
 * Represents one discovered peripheral and is also the BluetoothGattCallback given to ConnectGatt,
 * so all Android GATT callbacks for its connection arrive here. Connect opens GATT with
 * auto-connect and registers the device with BthDrv_Droid. When Android reports Connected, service
 * discovery starts, and OnServicesDiscovered creates or refreshes BthService_Droid and
 * BthCharacteristic_Droid objects keyed by UUID. Read, notification and write callbacks are routed
 * by service UUID and then characteristic UUID to the matching BthCharacteristic_Droid.
 * m_is_connected records that a connection was requested. While it is true, an unexpected
 * disconnect triggers a reconnect.
 */
using System;
using System.Collections.Generic;

using Ixrora.BthDrv_Interfaces;

using Android.Bluetooth;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;

namespace Ixrora.BthDrv_Droid
{
	public class BthDevice_Droid : BluetoothGattCallback, IDisposable, IBthDevice
    {
        public string device_name;
        /// <summary>
        /// Set by BthDrv_Droid.OnLeScan with the colons removed; together with device_name it is
        /// the identity IsEqual compares.
        /// </summary>
        public string device_address;
        public int? device_rssi_dbm = null;
        public BluetoothDevice droid_bluetooth_device;
        /// <summary>
        /// Guarded by lock on the list itself for lookups and discovery; entries are reused across
        /// reconnects.
        /// </summary>
        public List<BthService_Droid> device_services = new List<BthService_Droid>();
        public BluetoothGatt droid_gatt = null;

        BthDrv_Droid m_bth_drv;
        /// <summary>
        /// Set as soon as Connect is called, before the link is up, and cleared only by Disconnect.
        /// It gates reconnects and notification forwarding.
        /// </summary>
        bool m_is_connected = false;
		/// <summary>
		/// Set once by Dispose; afterwards the discovery, read and write callbacks return without
		/// doing anything.
		/// </summary>
		bool m_disposed = false;

        public event EventHandler<Ixrora.BthDrv_Interfaces.BthDeviceConnectEventArgs> BthDeviceConnected;
        public event EventHandler<Ixrora.BthDrv_Interfaces.BthDeviceDisconnectEventArgs> BthDeviceDisconnected;
        public event EventHandler<Ixrora.BthDrv_Interfaces.BthCharacteristicNotifyEventArgs> BthCharacteristicNotified;

        public BthDevice_Droid(BthDrv_Droid bth_drv, BluetoothDevice droid_bluetooth_device)
        {
            this.m_bth_drv = bth_drv;
            this.droid_bluetooth_device = droid_bluetooth_device;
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
				// Set before Disconnect so that callbacks arriving during teardown are ignored.
				m_disposed = true;
                try { ((IBthDevice)this).Disconnect(); }
                catch { }
            }
        }

#region IBthDevice Members

		IBthDrv IBthDevice.BthDrv { get { return this.m_bth_drv; } }

		string IBthDevice.BthDeviceName { get { return device_name; } }
        string IBthDevice.BthDeviceAddress { get { return device_address; } }
        int? IBthDevice.BthDeviceRssi_dbm { get { return device_rssi_dbm; } }

        /// <summary>
        /// Matches on name and address only, with ordinary string equality; RSSI is not compared,
        /// and two null names count as equal.
        /// </summary>
        bool IBthDevice.IsEqual(IBthDevice bth_device)
        {
            bool match = true;
            if (match && device_name != bth_device.BthDeviceName) match = false;
            if (match && device_address != bth_device.BthDeviceAddress) match = false;
            return match;
        }

		void IBthDevice.Connect()
        {
            // Returns before the link is up, because Android's auto-connect keeps trying in the
            // background. The connected flag and the driver's connected list change at once, and
            // events follow later from OnConnectionStateChange.
            droid_gatt = this.droid_bluetooth_device.ConnectGatt(Application.Context, true, this);
            m_is_connected = true;
            this.m_bth_drv.OnBthDeviceConnected(this);
        }

        void IBthDevice.Disconnect()
        {
            // Services are torn down only on the first call, but the driver is notified on every
            // call.
            if (m_is_connected)
            {
                m_is_connected = false;
                foreach (BthService_Droid bth_service in this.device_services)
                {
                    // Disposing a service also disposes its characteristics and their Android
                    // objects, so old wrappers must not be used after disconnecting.
                    if (bth_service != null) bth_service.Dispose();
                }
                this.device_services.Clear();
                if (droid_gatt != null)
                {
					// Close is left to the Disconnected callback, which then finds m_is_connected
					// false and does not reconnect.
					droid_gatt.Disconnect();
				}
			}
            this.m_bth_drv.OnBthDeviceDisconnected(this);
        }

        bool IBthDevice.IsConnected()
        {
            return this.m_is_connected;
        }

        List<IBthService> IBthDevice.GetAllBthServices()
        {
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

        /// <summary>
        /// With a timeout of 0 it checks once, which is how the callbacks below use it so they
        /// never wait. Otherwise it polls about every millisecond until the service appears or the
        /// time runs out, then returns null.
        /// </summary>
        IBthService IBthDevice.GetBthService(System.Guid uuid_service, double timeout_msec)
        {
            IBthService bth_service = null;
            if (timeout_msec == 0)
            {
                lock (device_services)
                {
                    bth_service = this.device_services.Find(x => x.uuid_service == uuid_service);
                }
            }
            else
            {
                IBthDrv bth_drv = this.m_bth_drv;
                DateTime time_start = DateTime.Now;
                while (bth_service == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
                {
                    lock (device_services)
                    {
                        bth_service = this.device_services.Find(x => x.uuid_service == uuid_service);
                    }
                    bth_drv.SleepWithEvents(1).Wait();
                }
            }
            return bth_service;
        }

        #endregion

        // Called by BthCharacteristic_Droid
        public void OnCharacteristic_ValueChanged(BthCharacteristic_Droid sender, BthCharacteristicNotifyEventArgs e)
        {
            // Notifications that arrive while the device is not marked connected are dropped.
            if (m_is_connected)
            {
                if (this.BthCharacteristicNotified != null) this.BthCharacteristicNotified(sender, e);
            }
        }

        public void OnBthDeviceConnected()
        {
            if (this.BthDeviceConnected != null)
            {
                var e = new BthDeviceConnectEventArgs();
                e.BthDevice = this;
                this.BthDeviceConnected(this, e);
            }
        }

        public void OnBthDeviceDisconnected(bool signal_lost)
        {
            if (this.BthDeviceDisconnected != null)
            {
                var e = new BthDeviceDisconnectEventArgs();
                e.BthDevice = this;
				e.SignalLost = signal_lost;
				this.BthDeviceDisconnected(this, e);
            }
        }

        #region BluetoothGattCallback Members

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            base.OnConnectionStateChange(gatt, status, newState);
			Console.WriteLine("OnConnectionStateChange: ");

			try
			{ 
				switch (newState)
				{
					case ProfileState.Disconnected:
                        // The old GATT client is released here, and a reconnect creates a new one.
                        this.droid_gatt?.Close();
                        this.droid_gatt = null;

                        // Reconnects only when the link dropped without a Disconnect call.
                        if (this.m_is_connected)
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                try
                                {
                                    // After the 500 ms pause the flag is checked again, so a
                                    // Disconnect in that window cancels the reconnect.
                                    System.Threading.Tasks.Task.Delay(500).Wait();
                                    if (!this.m_is_connected) return;

                                    this.droid_gatt = this.droid_bluetooth_device.ConnectGatt(Application.Context, true, this);
                                }
                                catch (Exception) { }
                            });
                        }

						Console.WriteLine("disconnected");
						bool signal_lost = false;

						// Raised for every Disconnected state, whether the user asked for it or
						// the link dropped.
						OnBthDeviceDisconnected(signal_lost);
						break;

					case ProfileState.Connecting: Console.WriteLine("Connecting"); break;

					case ProfileState.Connected:
						Console.WriteLine("Connected");
						// Blocks the callback thread for one second on each side of the discovery
						// request. BthDeviceConnected is raised here and again from
						// OnServicesDiscovered, so subscribers can see it twice for one
						// connection.
						System.Threading.Tasks.Task.Delay(1000).Wait();
						droid_gatt.DiscoverServices();
						System.Threading.Tasks.Task.Delay(1000).Wait();
						OnBthDeviceConnected();
						break;

					case ProfileState.Disconnecting: Console.WriteLine("Disconnecting"); break;
				}
			}
			catch (Exception)
			{
			}
		}

		public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            // After disposal or a failed discovery the service list stays as it was.
            if (m_disposed) return;
            if (status != GattStatus.Success) return;

			try
			{ 
				BthService_Droid bth_service = null;
				foreach (BluetoothGattService droid_service in gatt.Services)
				{
					Guid uuid_service = DroidConversions.JavaUUIDToUuid(droid_service.Uuid);

					lock (this.device_services)
					{
						// Existing wrappers are reused by UUID and only given the new Android
						// object, so references callers hold stay valid across reconnects.
						bth_service = this.device_services.Find(x => x.uuid_service == uuid_service);
						if (bth_service == null)
						{
							bth_service = new BthService_Droid(this);
							bth_service.uuid_service = uuid_service;
							bth_service.droid_service = droid_service;
							this.device_services.Add(bth_service);
						}
						else
						{
							bth_service.droid_service = droid_service;
						}
					}

					foreach (BluetoothGattCharacteristic droid_characteristic in droid_service.Characteristics)
					{
						Guid uuid_characteristic = DroidConversions.JavaUUIDToUuid(droid_characteristic.Uuid);
						// Each service's characteristic list is locked separately, matching the
						// lock BthService_Droid.GetBthCharacteristic takes.
						lock (bth_service.service_characteristics)
						{
							BthCharacteristic_Droid bth_characteristic 
								= bth_service.service_characteristics.Find(x => x.uuid_characteristic == uuid_characteristic);
							if (bth_characteristic == null)
							{
								bth_characteristic = new BthCharacteristic_Droid(bth_service);
								bth_characteristic.uuid_characteristic = uuid_characteristic;
								bth_characteristic.droid_characteristic = droid_characteristic;
								bth_service.service_characteristics.Add(bth_characteristic);
							}
							else
							{
								bth_characteristic.droid_characteristic = droid_characteristic;
							}
						}
					}
				}
				// Raised only after every service and characteristic has been registered, so
				// handlers can look them up with a timeout of 0.
				OnBthDeviceConnected();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Routes a write completion to the BthCharacteristic_Droid blocked in
		/// WaitForWriteCompleted. If the service or characteristic is not found, the callback is
		/// dropped and that wait times out.
		/// </summary>
		public override void OnCharacteristicWrite(BluetoothGatt gatt, 
													BluetoothGattCharacteristic characteristic, 
													GattStatus status)
		{
			if (m_disposed) return;
			try
			{ 
                Guid service_uuid = DroidConversions.JavaUUIDToUuid(characteristic.Service.Uuid);
                IBthService bth_service = ((IBthDevice)this).GetBthService(service_uuid, 0);
                if (bth_service == null)
                    return;

                Guid characteristic_uuid = DroidConversions.JavaUUIDToUuid(characteristic.Uuid);
                var bth_characteristic = bth_service.GetBthCharacteristic(characteristic_uuid, 0);
                if (bth_characteristic == null)
                    return;
                (bth_characteristic as BthCharacteristic_Droid).OnCharacteristic_ValueWritten(status);
            }
            catch (Exception)
            {
            }
        }

		public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
		{
			base.OnCharacteristicRead(gatt, characteristic, status);
			try
			{ 
				// Read responses go to the same handler as notifications, so subscribers cannot
				// tell them apart.
				this.EventCharacteristicRead(gatt, characteristic, status);
			}
			catch
			{ 
			}
		}

		public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
		{
			base.OnCharacteristicChanged(gatt, characteristic);
			try
			{
				// Notifications carry no status and are passed on as successful.
				this.EventCharacteristicRead(gatt, characteristic, GattStatus.Success);
			}
			catch
			{
			}
		}

		void EventCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
		{
			if (m_disposed) return;
			// Failed reads and null values are dropped, so a GetLastData poll keeps waiting.
			if (status != GattStatus.Success || characteristic.GetValue() == null)
				return;

			Guid service_uuid = DroidConversions.JavaUUIDToUuid(characteristic.Service.Uuid);
			IBthService bth_service = ((IBthDevice)this).GetBthService(service_uuid, 0);
			if (bth_service == null)
				return;

			Guid characteristic_uuid = DroidConversions.JavaUUIDToUuid(characteristic.Uuid);
			var bth_characteristic_base = bth_service.GetBthCharacteristic(characteristic_uuid, 0);
			if (bth_characteristic_base == null)
				return;

			var data = characteristic.GetValue();
			(bth_characteristic_base as BthCharacteristic_Droid).OnCharacteristic_ValueChanged(data);
		}
        #endregion
    }

}
