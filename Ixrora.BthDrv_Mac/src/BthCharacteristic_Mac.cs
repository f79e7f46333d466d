/*
 * Wraps one CoreBluetooth characteristic behind IBthCharacteristic, and sends reads, writes and
 * subscription changes through the peripheral reached via the owning service and then its device.
 * Results come back asynchronously: the device's delegate callbacks call
 * OnCharacteristic_ValueChanged and OnCharacteristic_ValueWritten, which fill m_last_data and the
 * written flag under lock(this). Callers then poll GetLastData, or WaitForWriteCompleted for
 * writes. Both run the run loop through SleepWithEvents, so those callbacks can be delivered on
 * the same thread. A read is therefore ReadBthCharacteristic followed by GetLastData with a
 * timeout.
 */
using System;
using System.Runtime.InteropServices;
using Foundation;
using CoreBluetooth;

namespace Ixrora.BthDrv_Mac
{
    public class BthCharacteristic_Mac : IDisposable, Ixrora.BthDrv_Interfaces.IBthCharacteristic
    {
        /// <summary>
        /// matched against discovered CoreBluetooth characteristics to find or refresh this
        /// wrapper, and used as the key whenever callbacks map a native characteristic back to it.
        /// </summary>
        public System.Guid uuid_characteristic;
        /// <summary>
        /// set and replaced by the device's characteristic discovery and set to null by Dispose;
        /// every operation below dereferences it.
        /// </summary>
        public CoreBluetooth.CBCharacteristic mac_characteristic;

        private BthService_Mac m_bth_service;

        /// <summary>
        /// latest value from a read or notification, kept under lock(this); null means no value has
        /// arrived since the last clear.
        /// </summary>
        private byte[] m_last_data;
        private bool m_notify_enabled;
        private bool m_indicate_enabled;
        /// <summary>
        /// set together with m_write_error by OnCharacteristic_ValueWritten; a write clears this
        /// flag before sending and reads both after waiting.
        /// </summary>
        private bool m_value_written;
        private NSError m_write_error;

        private bool event_valuechanged_set;


        public BthCharacteristic_Mac(BthService_Mac bth_service)
        {
            m_bth_service = bth_service;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// only the managed path releases the native characteristic, and setting it to null makes a
        /// second Dispose do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mac_characteristic != null)
                {
                    mac_characteristic.Dispose();
                    mac_characteristic = null;
                }
            }
        }



        //
        // IBthCharacteristic implementation
        //


        #region IBthCharacteristic Members

        Ixrora.BthDrv_Interfaces.IBthService Ixrora.BthDrv_Interfaces.IBthCharacteristic.BthService
        {
            get { return m_bth_service; }
        }

        System.Guid Ixrora.BthDrv_Interfaces.IBthCharacteristic.UuidBthCharacteristic
        {
            get{return uuid_characteristic;}
        }

        bool Ixrora.BthDrv_Interfaces.IBthCharacteristic.AllowedBthCharacteristic(Ixrora.BthDrv_Interfaces.CHARACTERISTIC_PROPERTY_TYTPE property_type )
        {

            // each case tests one CoreBluetooth property bit. For example, Properties =
            // Read|Notify passes READ and NOTIFY and fails WRITE. Any other property type falls
            // through to false.
            switch( property_type )
            {
                case Ixrora.BthDrv_Interfaces.CHARACTERISTIC_PROPERTY_TYTPE.READ:
                    if ((mac_characteristic.Properties & CBCharacteristicProperties.Read) == 0)
                    {
                        return false;
                    }
                    return true;

                case Ixrora.BthDrv_Interfaces.CHARACTERISTIC_PROPERTY_TYTPE.WRITE_WITHOUT_RESPONSE:
                    if ((mac_characteristic.Properties & CBCharacteristicProperties.WriteWithoutResponse) == 0)
                    {
                        return false;
                    }
                    return true;

                case Ixrora.BthDrv_Interfaces.CHARACTERISTIC_PROPERTY_TYTPE.WRITE:
                    if ((mac_characteristic.Properties & CBCharacteristicProperties.Write) == 0)
                    {
                        return false;
                    }
                    return true;

                case Ixrora.BthDrv_Interfaces.CHARACTERISTIC_PROPERTY_TYTPE.NOTIFY:
                    if ((mac_characteristic.Properties & CBCharacteristicProperties.Notify) == 0)
                    {
                        return false;
                    }
                    return true;

                case Ixrora.BthDrv_Interfaces.CHARACTERISTIC_PROPERTY_TYTPE.INDICATE:
                    if ((mac_characteristic.Properties & CBCharacteristicProperties.Indicate) == 0)
                    {
                        return false;
                    }
                    return true;
            }

            return false;
        }

        void Ixrora.BthDrv_Interfaces.IBthCharacteristic.ReadBthCharacteristic()
        {
            // cleared first so that GetLastData waits for this read's value rather than returning
            // an earlier one; the value arrives later through the device's value callback and
            // OnCharacteristic_ValueChanged.
            lock (this)
            {
                m_last_data = null;
            }
            

            CoreBluetooth.CBPeripheral mac_peripheral = ((m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice as BthDevice_Mac).mac_peripheral;
            mac_peripheral.ReadValue(mac_characteristic);
        }

        void Ixrora.BthDrv_Interfaces.IBthCharacteristic.WriteBthCharacteristic(byte[] data)
        {
            BthDevice_Mac mac_bth_device = (m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice as BthDevice_Mac;

            // cleared before sending so that a confirmation left over from an earlier write cannot
            // end the wait early.
            m_value_written = false;
            mac_bth_device.mac_peripheral.WriteValue(NSData.FromArray(data), mac_characteristic, CBCharacteristicWriteType.WithResponse);
            WaitForWriteCompleted();
            // only a write with response is confirmed, so only here a missing or failed
            // confirmation is raised as an error.
            lock (this)
            {
                if (!m_value_written || m_write_error != null)
                {
                    throw new InvalidOperationException("Characteristic write failed: " + (m_write_error != null ? m_write_error.LocalizedDescription : "not confirmed"));
                }
            }
        }

        void Ixrora.BthDrv_Interfaces.IBthCharacteristic.WriteWithoutReponseBthCharacteristic(byte[] data)
        {
            BthDevice_Mac mac_bth_device = (m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice as BthDevice_Mac;

            // no error is raised here; the method returns once WaitForWriteCompleted does, whether
            // or not the written flag was set.
            m_value_written = false;
            mac_bth_device.mac_peripheral.WriteValue(NSData.FromArray(data), mac_characteristic, CBCharacteristicWriteType.WithoutResponse);
            WaitForWriteCompleted();
        }

        void Ixrora.BthDrv_Interfaces.IBthCharacteristic.NotifyBthCharacteristic(bool enable_notify)
        {
            lock (this)
            {
                // CoreBluetooth has a single subscribe switch for both notify and indicate, so
                // SendNotifyIndicate merges the two flags; the lock keeps the pair consistent
                // while they are combined.
                m_notify_enabled = enable_notify;
                SendNotifyIndicate();
            }
        }

        void Ixrora.BthDrv_Interfaces.IBthCharacteristic.IndicateBthCharacteristic(bool enable_indicate)
        {
            lock (this)
            {
                m_indicate_enabled = enable_indicate;
                SendNotifyIndicate();
            }
        }

        void Ixrora.BthDrv_Interfaces.IBthCharacteristic.ClearLastData()
        {
            lock (this)
            {
                m_last_data = null;
            }
        }


        /// <summary>
        /// returns a copy so callers cannot change the stored buffer. It is null when nothing has
        /// arrived since the last read request or ClearLastData. With a timeout, it waits 1 ms at a
        /// time for a value until the time is up.
        /// </summary>
        byte[] Ixrora.BthDrv_Interfaces.IBthCharacteristic.GetLastData(double timeout_msec)
        {
            byte[] data = null;
            lock (this)
            {
                if (m_last_data != null)
                {
                    data = (byte[])m_last_data.Clone();
                }
            }

            // each retry calls the overload without a timeout, which takes a fresh copy under the
            // lock. With a timeout of 0 or less the loop never runs and the first result is
            // returned.
            DateTime time_start = DateTime.Now;
            while (data == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
            {
                (m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice.BthDrv.SleepWithEvents(1);
                data = (this as Ixrora.BthDrv_Interfaces.IBthCharacteristic).GetLastData();
            }

            return data;
        }

        #endregion


        /// <summary>
        /// read without the lock; these report what was last requested, not what the peripheral
        /// confirmed.
        /// </summary>
        public bool IsNotifyEnabled()
        {
            return m_notify_enabled;
        }

        public bool IsIndicateEnabled()
        {
            return m_indicate_enabled;
        }

        private void SendNotifyIndicate()
        {
            BthDevice_Mac mac_bth_device = (m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice as BthDevice_Mac;

            // for example, if notify and indicate are both on and indicate is then turned off, the
            // subscription stays on because notify is still set. It is turned off only when both
            // flags are off.
            if (m_notify_enabled || m_indicate_enabled)
            {
                mac_bth_device.mac_peripheral.SetNotifyValue(true, mac_characteristic);
            }
            else
            {
                mac_bth_device.mac_peripheral.SetNotifyValue(false, mac_characteristic);
            }
        }


        //
        // events
        //

        public void OnCharacteristic_ValueChanged(byte[] data)
        {
            // the value is stored and the device's event is raised inside the lock. Handlers
            // therefore run while the lock is held, and other threads calling GetLastData or
            // ClearLastData wait until they return. The array is stored as given; GetLastData
            // hands out copies.
            lock(this)
            {
                BthDevice_Mac mac_bth_device = (m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice as BthDevice_Mac;

                m_last_data = data;

                Ixrora.BthDrv_Interfaces.BthCharacteristicNotifyEventArgs bth_event_args = new Ixrora.BthDrv_Interfaces.BthCharacteristicNotifyEventArgs();
                bth_event_args.BthCharacteristic = this;
                bth_event_args.Data = data;
                bth_event_args.TimeReceived = System.DateTime.Now;

                mac_bth_device.OnCharacteristic_ValueChanged(this, bth_event_args);
            }
        }


        /// <summary>
        /// called from the device's write callback. The flag is set even when error is non-null, so
        /// a waiting write stops and then sees the error.
        /// </summary>
        public void OnCharacteristic_ValueWritten(NSError error)
        {
            lock (this)
            {
                m_write_error = error;
                m_value_written = true;
            }
        }



        /// <summary>
        /// polls the written flag while running the run loop, so callbacks delivered through it can
        /// arrive during the wait. With 1 ms steps counting from 1 up to below 100, it gives up
        /// after 99 steps, about 99 ms plus run-loop time. It returns with no error either way; a
        /// write with response checks the flag afterwards.
        /// </summary>
        private void WaitForWriteCompleted()
        {
            Ixrora.BthDrv_Interfaces.IBthDrv bth_drv = (this.m_bth_service as Ixrora.BthDrv_Interfaces.IBthService).BthDevice.BthDrv;

            int max_wait_msecs = 100;
            int msec_sleep = 1;
            // for example, if the callback arrives during the tenth sleep, the next check sees the
            // flag and breaks about 10 ms in.
            for (int cnt = 1; cnt < max_wait_msecs; cnt += msec_sleep)
            {
                lock (this)
                {
                    if (m_value_written)
                    {
                        break;
                    }
                }
                bth_drv.SleepWithEvents(msec_sleep);
            }
        }
    }
}
