/*
 * Driver entry point: it takes the system Bluetooth adapter and runs a legacy LE scan filtered by
 * one service UUID. Each advertising device becomes a BthDevice_Droid in the discovered list,
 * matched by name and address. A separate connected list is kept up to date by BthDevice_Droid's
 * Connect and Disconnect calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Ixrora.BthDrv_Interfaces;

using Android.Bluetooth;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Java.Util;

namespace Ixrora.BthDrv_Droid
{
	public class BthDrv_Droid : Java.Lang.Object, IDisposable, IBthDrv, BluetoothAdapter.ILeScanCallback
    {
		bool m_disposed = false;

        /// <summary>
        /// Checked in OnLeScan so that results delivered after StopScanningForDevices are ignored.
        /// </summary>
        bool m_is_scanning = false;
        Guid m_scanning_uuid_service;
        protected BluetoothManager m_manager;
        protected BluetoothAdapter m_adapter;

        /// <summary>
        /// Emptied at the start of each scan and guarded by lock on itself; the connected list
        /// below is guarded by lock(this).
        /// </summary>
        List<BthDevice_Droid> m_bth_devices_discovered = new List<BthDevice_Droid>();
        List<BthDevice_Droid> m_bth_devices_connected = new List<BthDevice_Droid>();
        List<BthDevice_Droid> m_bth_devices = new List<BthDevice_Droid>();

        #region IBthDrv Members

        public BthDrv_Droid()
        {
            var context = Android.App.Application.Context;
            this.m_manager = (BluetoothManager)context.GetSystemService(Context.BluetoothService);
            this.m_adapter = this.m_manager.Adapter;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
        }

        bool IBthDrv.IsBluetoothEnabled()
        {
            return this.m_adapter.IsEnabled;
        }

        void IBthDrv.StartScanningForDevices(Guid uuid_service)
        {
            this.m_scanning_uuid_service = uuid_service;
            this.m_is_scanning = true;
            lock (this.m_bth_devices_discovered)
            {
                // A new scan creates new wrapper objects even for hardware seen before. Wrappers a
                // caller already holds are not affected.
                this.m_bth_devices_discovered.Clear();
            }
            // Any earlier scan using this callback is stopped first, so only one scan runs at a
            // time.
            this.m_adapter.StopLeScan(this);
            
			// Guid.ToString gives the hyphenated form that UUID.FromString parses. Only devices
			// advertising this service UUID are reported.
			var serviceUuids = new UUID[]{UUID.FromString(this.m_scanning_uuid_service.ToString())};

            this.m_adapter.StartLeScan(serviceUuids, this);
        }

        void IBthDrv.StopScanningForDevices()
        {
            this.m_is_scanning = false;
            this.m_adapter.StopLeScan(this);
        }

        bool IBthDrv.IsScanning() { return this.m_is_scanning; }

        List<IBthDevice> IBthDrv.GetDiscoveredBthDevices()
        {
            List<IBthDevice> bth_devices = new List<IBthDevice>();
            lock (this.m_bth_devices_discovered)
            {
                foreach (var bth_device in this.m_bth_devices_discovered)
                {
                    bth_devices.Add(bth_device);
                }
            }
            return bth_devices;
        }

        /// <summary>
        /// A plain delay that callers block on with Wait(); it pumps no events.
        /// </summary>
        Task IBthDrv.SleepWithEvents(int milliseconds)
        {
			return Task.Delay(milliseconds);
        }
		#endregion

        /// <summary>
        /// Skips a device that IsEqual already matches, so repeated Connect calls leave one entry.
        /// </summary>
        public void OnBthDeviceConnected(BthDevice_Droid bth_dev)
        {
            lock (this)
            {
                bool found = false;
                for (int i = 0; i < this.m_bth_devices_connected.Count; i++)
                {
                    if (((IBthDevice)this.m_bth_devices_connected[i]).IsEqual(bth_dev))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    this.m_bth_devices_connected.Add(bth_dev);
                }
            }
        }

        /// <summary>
        /// Removes the first matching entry only; with no match nothing changes.
        /// </summary>
        public void OnBthDeviceDisconnected(BthDevice_Droid bth_dev)
        {
            lock (this)
            {
                int index = 0;
                bool found = false;
                for (index = 0; index < this.m_bth_devices_connected.Count; index++)
                {
                    if (((IBthDevice)this.m_bth_devices_connected[index]).IsEqual(bth_dev))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    this.m_bth_devices_connected.RemoveAt(index);
                }
            }
        }

        #region BluetoothAdapter ILeScanCallback Members

        public void OnLeScan(BluetoothDevice ble_device, int rssi, byte[] scanRecord)
        {
            if (!this.m_is_scanning)
                return;

            string device_name = ble_device.Name;
            // A colon-separated MAC address becomes 12 hex characters, which
            // BthDevice_Droid.IsEqual compares.
            string device_address = ble_device.Address.Replace(":", "");
            int device_rssi_dbm = rssi;
            BthDevice_Droid bth_device;
            lock (this.m_bth_devices_discovered)
            {
                bth_device = this.m_bth_devices_discovered
                    .Find(x => x.device_name == device_name && x.device_address == device_address);

                if (bth_device == null)
                {
                    bth_device = new BthDevice_Droid(this, ble_device);
                    bth_device.device_name = device_name;
                    bth_device.device_address = device_address;
                    bth_device.device_rssi_dbm = device_rssi_dbm;
                    this.m_bth_devices_discovered.Add(bth_device);
                }
            }

            // Refreshes the RSSI of an existing entry on every advertisement; a new entry already
            // received it above.
            bth_device.device_rssi_dbm = device_rssi_dbm;
        }

		#endregion
	}
}
