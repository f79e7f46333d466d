/*
 * Wraps one GATT service and holds its characteristic wrappers, which
 * BthDevice_Droid.OnServicesDiscovered fills and refreshes by UUID. It offers lookup with an
 * optional polling timeout and disposes its characteristics along with itself.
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
	public class BthService_Droid : IDisposable, IBthService
    {
        /// <summary>
        /// Filled by discovery while holding lock on the list; lookups below take the same lock.
        /// </summary>
        public List<BthCharacteristic_Droid> service_characteristics = new List<BthCharacteristic_Droid>();
        public Guid uuid_service;
        public BluetoothGattService droid_service;
        BthDevice_Droid m_bth_device;

        public BthService_Droid(BthDevice_Droid bth_device)
        {
            m_bth_device = bth_device;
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
                // Characteristics are disposed only while droid_service is set. Nulling it makes a
                // second Dispose do nothing.
                if (droid_service != null)
                {
                    foreach (BthCharacteristic_Droid bth_characteristic in this.service_characteristics)
                    {
                        if (bth_characteristic != null) bth_characteristic.Dispose();
                    }
                    droid_service.Dispose();
                    droid_service = null;
                }
            }
        }

        #region IBthService Members

        IBthDevice IBthService.BthDevice { get { return m_bth_device; } }
        Guid IBthService.UuidBthService
        {
            get
            {
                return this.uuid_service;
            }
        }

        List<IBthCharacteristic> IBthService.GetAllBthCharacteristics()
        {
            // Returns a new list, so callers cannot change the internal one.
            List<IBthCharacteristic> bth_characteristics = new List<IBthCharacteristic>();
            foreach (IBthCharacteristic bth_characteristic in this.service_characteristics)
            {
                bth_characteristics.Add(bth_characteristic);
            }
            return bth_characteristics;
        }

        /// <summary>
        /// With a timeout of 0 it checks once. Otherwise it polls about every millisecond. Example:
        /// called before discovery with 2000, it keeps looking for about 2 s and returns null if
        /// nothing appears.
        /// </summary>
        IBthCharacteristic IBthService.GetBthCharacteristic(System.Guid uuid_characteristic, double timeout_msec)
        {
            IBthCharacteristic bth_characteristic = null;
            if (timeout_msec == 0)
            {
                lock (this.service_characteristics)
                {
                    bth_characteristic = this.service_characteristics.Find(x => ((IBthCharacteristic)x).UuidBthCharacteristic == uuid_characteristic);
                }
            }
            else
            {
                IBthDrv bth_drv = ((IBthDevice)this.m_bth_device).BthDrv;
                DateTime time_start = DateTime.Now;
                while (bth_characteristic == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
                {
                    lock (this.service_characteristics)
                    {
                        bth_characteristic = this.service_characteristics.Find(x => ((IBthCharacteristic)x).UuidBthCharacteristic == uuid_characteristic);
                    }
                    bth_drv.SleepWithEvents(1).Wait();
                }
            }
            return bth_characteristic;
        }

        #endregion
    }
}
