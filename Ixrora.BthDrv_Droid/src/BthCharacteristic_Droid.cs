/*
 * Wraps one Android GATT characteristic behind IBthCharacteristic and turns Android's asynchronous
 * callbacks into blocking or polling calls. Requests go out through the owning device's
 * droid_gatt. Results come back when BthDevice_Droid calls OnCharacteristic_ValueChanged or
 * OnCharacteristic_ValueWritten, and these update shared fields under lock(this). Writes block in
 * WaitForWriteCompleted until the write flag flips. Read results and notifications are picked up
 * by polling GetLastData. BthDevice_Droid sets uuid_characteristic and droid_characteristic during
 * service discovery, before any other member can use them.
 */
using System;

using Ixrora.BthDrv_Interfaces;

using Android.Bluetooth;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Java.Util;
using System.Linq;

namespace Ixrora.BthDrv_Droid
{
	public class BthCharacteristic_Droid : IDisposable, IBthCharacteristic
    {
        /// <summary>
        /// Lookup key used by BthService_Droid.GetBthCharacteristic and by the device's callback
        /// routing.
        /// </summary>
        public Guid uuid_characteristic;
        /// <summary>
        /// Replaced with the fresh Android object on every service discovery, so a wrapper kept
        /// across reconnects talks to the current GATT object.
        /// </summary>
        public BluetoothGattCharacteristic droid_characteristic;
        bool event_valuechanged_set = false;

		BthService_Droid m_bth_service;
        /// <summary>
        /// Latest value from a read response or a notification, guarded by lock(this); null means
        /// nothing has arrived since the last clear.
        /// </summary>
        byte[] m_last_data;
        bool m_notify_enabled = false;
        bool m_indicate_enabled = false;
        /// <summary>
        /// Handshake flag between a writer and the write callback: reset before each write and set
        /// by OnCharacteristic_ValueWritten.
        /// </summary>
        bool m_value_written = false;
        /// <summary>
        /// Meaningful only once m_value_written is true, because both are set together under the
        /// lock.
        /// </summary>
        GattStatus m_write_status = GattStatus.Success;

        public BthCharacteristic_Droid(BthService_Droid bth_service)
        {
            this.m_bth_service = bth_service;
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
                if (droid_characteristic != null)
                {
                    droid_characteristic.Dispose();
                    droid_characteristic = null;
                }
            }
        }

        #region IBthCharacteristic Members

        IBthService IBthCharacteristic.BthService { get { return this.m_bth_service; } }

        Guid IBthCharacteristic.UuidBthCharacteristic
        {
            get
            {
                return uuid_characteristic;
            }
        }

        /// <summary>
        /// Maps the interface property kind to the matching GattProperty bit; unlisted kinds return
        /// false. Example: with Properties = Read|Notify, READ and NOTIFY give true and WRITE gives
        /// false.
        /// </summary>
        bool IBthCharacteristic.AllowedBthCharacteristic(CHARACTERISTIC_PROPERTY_TYTPE property_type)
        {
            switch (property_type)
            {
                case CHARACTERISTIC_PROPERTY_TYTPE.READ: if ((droid_characteristic.Properties & GattProperty.Read) == 0) return false; return true;
                case CHARACTERISTIC_PROPERTY_TYTPE.WRITE: if ((droid_characteristic.Properties & GattProperty.Write) == 0) return false; return true;
                case CHARACTERISTIC_PROPERTY_TYTPE.WRITE_WITHOUT_RESPONSE: if ((droid_characteristic.Properties & GattProperty.WriteNoResponse) == 0) return false; return true;
                case CHARACTERISTIC_PROPERTY_TYTPE.NOTIFY: if ((droid_characteristic.Properties & GattProperty.Notify) == 0) return false; return true;
                case CHARACTERISTIC_PROPERTY_TYTPE.INDICATE: if ((droid_characteristic.Properties & GattProperty.Indicate) == 0) return false; return true;
                default: break;
            }
            return false;
        }

        void IBthCharacteristic.ReadBthCharacteristic()
        {
            // Cleared before the request so that GetLastData waits for the new response instead of
            // returning an older value.
            lock (this) { this.m_last_data = null; }
            BthDevice_Droid bth_device = ((IBthService)this.m_bth_service).BthDevice as BthDevice_Droid;
            bth_device.droid_gatt.ReadCharacteristic(this.droid_characteristic);
        }

        void IBthCharacteristic.WriteBthCharacteristic(byte[] data)
        {
            BthDevice_Droid bth_device = ((IBthService)this.m_bth_service).BthDevice as BthDevice_Droid;
            // Reset before issuing the write so that WaitForWriteCompleted waits for this write's
            // callback.
            lock (this) { this.m_value_written = false; }
            this.droid_characteristic.SetValue(data);
            this.droid_characteristic.WriteType = GattWriteType.Default;
            // False means Android did not queue the request, so no callback will follow; throwing
            // here avoids a wait that would only time out.
            if (!bth_device.droid_gatt.WriteCharacteristic(this.droid_characteristic))
                throw new InvalidOperationException("Characteristic write rejected");

            WaitForWriteCompleted();
        }

        void IBthCharacteristic.WriteWithoutReponseBthCharacteristic(byte[] data)
        {
            BthDevice_Droid bth_device = ((IBthService)this.m_bth_service).BthDevice as BthDevice_Droid;
            lock (this) { this.m_value_written = false; }
            this.droid_characteristic.SetValue(data);
            // The no-response write type still goes through WaitForWriteCompleted, so it needs the
            // same OnCharacteristicWrite callback as a normal write.
            this.droid_characteristic.WriteType = GattWriteType.NoResponse;
            if (!bth_device.droid_gatt.WriteCharacteristic(this.droid_characteristic))
                throw new InvalidOperationException("Characteristic write rejected");

            WaitForWriteCompleted();
        }

        void IBthCharacteristic.NotifyBthCharacteristic(bool enable_notify)
        {
            // The flag change and the descriptor work run under one lock, so the two 200 ms pauses
            // in SendNotifyIndicate hold this lock. Incoming values for this characteristic wait
            // until they finish.
            lock (this)
            {
                this.m_notify_enabled = enable_notify;
                SendNotifyIndicate();
            }
        }

        void IBthCharacteristic.IndicateBthCharacteristic(bool enable_indicate)
        {
            lock (this)
            {
                this.m_indicate_enabled = enable_indicate;
                SendNotifyIndicate();
            }
        }

        void IBthCharacteristic.ClearLastData()
        {
            lock (this)
            {
                this.m_last_data = null;
            }
        }

        /// <summary>
        /// Returns a copy of the stored value, or null if none arrived in time. With a timeout of 0
        /// it checks once; otherwise it polls about every millisecond until data appears or the
        /// time elapses. The value is not consumed, so later calls keep returning it until
        /// ClearLastData or ReadBthCharacteristic clears it.
        /// </summary>
        byte[] IBthCharacteristic.GetLastData(double timeout_msec)
        {
            byte[] data = null;
            if (timeout_msec == 0)
            {
                lock (this)
                {
                    if (m_last_data != null)
                    {
                        // The copy keeps callers from changing the stored buffer.
                        data = m_last_data.Clone() as byte[];
                    }
                }
            }
            else
            {
                IBthDrv bth_drv = ((IBthService)this.m_bth_service).BthDevice.BthDrv;
                DateTime time_start = DateTime.Now;
                while (data == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
                {
                    lock (this)
                    {
                        if (m_last_data != null)
                        {
                            data = m_last_data.Clone() as byte[];
                        }
                    }
                    bth_drv.SleepWithEvents(1).Wait();
                }
            }
            return data;
        }

        /// <summary>
        /// Reports the requested state, not a confirmation from the peripheral.
        /// </summary>
        public bool IsNotifyEnabled()
        {
            return this.m_notify_enabled;
        }

        public bool IsIndicateEnabled()
        {
            return this.m_indicate_enabled;
        }

        /// <summary>
        /// Called with lock(this) held. It registers local delivery and then writes only the client
        /// configuration descriptor. If notify and indicate are both enabled and allowed, the indication value is
        /// set second and is the one written.
        /// </summary>
        private void SendNotifyIndicate()
        {
            BthDevice_Droid bth_device = ((IBthService)this.m_bth_service).BthDevice as BthDevice_Droid;
            if (m_notify_enabled || m_indicate_enabled)
            {
                // Enables local delivery of OnCharacteristicChanged callbacks; the descriptor
                // write below asks the peripheral to send them.
                bth_device.droid_gatt.SetCharacteristicNotification(this.droid_characteristic, true);
                // BthDevice_Droid does not override OnDescriptorWrite, so these fixed 200 ms
                // pauses are the only pacing around the descriptor write.
                System.Threading.Thread.Sleep(200);

                if (this.droid_characteristic.Descriptors.Count > 0)
                {
                    // Prefers the descriptor with this UUID and falls back to the characteristic's
                    // first descriptor when it is absent.
                    var descriptor = this.droid_characteristic.GetDescriptor(UUID.FromString("00002902-0000-1000-8000-00805f9b34fb")) ?? this.droid_characteristic.Descriptors[0];
                    if (m_notify_enabled && ((IBthCharacteristic)this).AllowedBthCharacteristic(CHARACTERISTIC_PROPERTY_TYTPE.NOTIFY))
                    {
                        descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                    }
                    if (m_indicate_enabled && ((IBthCharacteristic)this).AllowedBthCharacteristic(CHARACTERISTIC_PROPERTY_TYTPE.INDICATE))
                    {
                        descriptor.SetValue(BluetoothGattDescriptor.EnableIndicationValue.ToArray());
                    }
                    // Written whenever either flag is set. If neither allowed branch changed the
                    // value, the descriptor's current value is what gets written.
                    bth_device.droid_gatt.WriteDescriptor(descriptor);
                    System.Threading.Thread.Sleep(200);
                }
                else
                {
                    Console.WriteLine("RequestValue, FAILED: _nativeCharacteristic.Descriptors was empty, not sure why");
                }
            }
            else
            {
                // Turning both off only stops local delivery; this branch writes no descriptor.
                bth_device.droid_gatt.SetCharacteristicNotification(this.droid_characteristic, false);
            }
        }

        // Called by BthDevice_Droid
        public void OnCharacteristic_ValueChanged(byte[] data)
        {
            // Reached from BthDevice_Droid.EventCharacteristicRead for both read responses and
            // notifications. The device event is raised while lock(this) is held.
            lock (this)
            {
                BthDevice_Droid bth_device = ((IBthService)this.m_bth_service).BthDevice as BthDevice_Droid;
                // Stores the array it is given; GetLastData hands out copies of it.
                this.m_last_data = data;
                BthCharacteristicNotifyEventArgs e = new BthCharacteristicNotifyEventArgs();
                e.BthCharacteristic = this;
                e.Data = data;
                e.TimeReceived = DateTime.Now;
                // The device forwards the event only while it is marked connected.
                bth_device.OnCharacteristic_ValueChanged(this, e);
            }
        }

        // Called by BthDevice_Droid
        public void OnCharacteristic_ValueWritten(GattStatus status)
        {
			lock (this)
            {
                // The status is stored in the same locked block as the flag, so a waiter that sees
                // the flag also sees this write's status.
                this.m_write_status = status;
                this.m_value_written = true;
            }
        }

        /// <summary>
        /// Makes at most 99 one-millisecond waits, so roughly 99 ms or more. A completion callback
        /// that has not arrived by then, or one with a failed status, is raised as an error.
        /// </summary>
        void WaitForWriteCompleted()
        {
            IBthDrv bth_drv = ((IBthService)this.m_bth_service).BthDevice.BthDrv;
            for (int i = 1; i < 100; i++)
            {
                // Checked before each sleep, so a callback that has already arrived ends the wait
                // at once.
                lock (this) { if (this.m_value_written) { break; } }
                bth_drv.SleepWithEvents(1).Wait();
            }
            // The final check also catches a callback that arrived during the last sleep.
            lock (this)
            {
                if (!this.m_value_written)
                    throw new InvalidOperationException("Characteristic write not completed");
                if (this.m_write_status != GattStatus.Success)
                    throw new InvalidOperationException("Characteristic write failed: " + this.m_write_status);
            }
        }

        #endregion
    }
}
