/*
 * Wraps one Windows GATT characteristic behind the IBthCharacteristic interface, with the owning
 * service fixed at construction. Reads and writes block on the Windows async calls until they
 * finish. Writes throw on any non-success status, while a failed read leaves the cached value
 * null. The latest value, from a read or from a notify/indicate callback, is kept in m_last_data
 * under lock(this). GetLastData hands out a clone of it and can poll until one arrives. The
 * value-changed handler stores the bytes and then forwards them to the owning device, which raises
 * its notification event.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

using Ixrora.BthDrv_Interfaces;

namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthCharacteristic_Windows : IDisposable, IBthCharacteristic
    {
        public Guid uuid_characteristic = new Guid();
        /// <summary>
        /// Public and assigned by whoever creates the object; the constructor does not set it, so
        /// every interface member that touches windows_characteristic needs it assigned first.
        /// </summary>
        public GattCharacteristic windows_characteristic = null;
        private bool event_valuechanged_set = false;

        private BthService_Windows m_bth_service = null;
        /// <summary>
        /// Most recent value bytes, or null when none has arrived since the last clear or read
        /// start; guarded by lock(this) because the value-changed handler can write it while a
        /// caller is reading it.
        /// </summary>
        private byte[] m_last_data = null;

        /// <summary>
        /// Kept as two separate flags so each setter changes only its own and then calls
        /// SendNotifyIndicate under the same lock.
        /// </summary>
        private bool m_notify_enabled = false;
        private bool m_indicate_enabled = false;

        public BthCharacteristic_Windows(BthService_Windows bth_service)
        {
            m_bth_service = bth_service;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // IBthCharacteristic Interface

        IBthService IBthCharacteristic.BthService
        {
            get
            {
                return m_bth_service;
            }
        }

        Guid IBthCharacteristic.UuidBthCharacteristic
        {
            get
            {
                return uuid_characteristic;
            }
        }

        /// <summary>
        /// Tests one bit of the Windows property flags per type. For example, flags 0x12 give true
        /// for READ (0x02) and NOTIFY (0x10) but false for WRITE (0x08). Any type not listed falls
        /// through to false.
        /// </summary>
        bool IBthCharacteristic.AllowedBthCharacteristic(CHARACTERISTIC_PROPERTY_TYTPE property_type)
        {
            switch (property_type)
            {
                case CHARACTERISTIC_PROPERTY_TYTPE.READ:
                    {
                        return (((int)windows_characteristic.CharacteristicProperties & 0x02) != 0);
                    }
                case CHARACTERISTIC_PROPERTY_TYTPE.WRITE_WITHOUT_RESPONSE:
                    {
                        return (((int)windows_characteristic.CharacteristicProperties & 0x04) != 0);
                    }
                case CHARACTERISTIC_PROPERTY_TYTPE.WRITE:
                    {
                        return (((int)windows_characteristic.CharacteristicProperties & 0x08) != 0);
                    }
                case CHARACTERISTIC_PROPERTY_TYTPE.NOTIFY:
                    {
                        return (((int)windows_characteristic.CharacteristicProperties & 0x10) != 0);
                    }
                case CHARACTERISTIC_PROPERTY_TYTPE.INDICATE:
                    {
                        return (((int)windows_characteristic.CharacteristicProperties & 0x20) != 0);
                    }
            }

            return false;
        }

        void IBthCharacteristic.ReadBthCharacteristic()
        {
            // Cleared first so a caller polling GetLastData cannot pick up a value from before
            // this read; if the read status is not Success, it stays null.
            lock (this)
            {
                m_last_data = null;
            }

            // Uncached asks for the value from the device rather than the Windows cache; Wait
            // blocks the calling thread until the operation completes, and GetResults is read only
            // after that.
            IAsyncOperation<GattReadResult> taskReadResult = windows_characteristic.ReadValueAsync(Windows.Devices.Bluetooth.BluetoothCacheMode.Uncached);
            taskReadResult.AsTask().Wait();
            GattReadResult gattReadResult = taskReadResult.GetResults();
            if (gattReadResult.Status ==  GattCommunicationStatus.Success)
            {
                // The buffer is copied into a managed array outside the lock, then published with
                // a single assignment inside it.
                var data = new byte[gattReadResult.Value.Length];
                DataReader.FromBuffer(gattReadResult.Value).ReadBytes(data);

                lock (this)
                {
                    m_last_data = data;
                }
            }
        }

        void IBthCharacteristic.WriteBthCharacteristic(byte[] data)
        {
            // Waits for the acknowledged write to complete; any status other than Success becomes
            // an InvalidOperationException that names the status.
            GattWriteOption gattWriteOption = GattWriteOption.WriteWithResponse;
            IAsyncOperation<GattCommunicationStatus> taskWrite = windows_characteristic.WriteValueAsync(data.AsBuffer(), gattWriteOption);
            taskWrite.AsTask().Wait();
            GattCommunicationStatus gattCommunicationStatus = taskWrite.GetResults();
            if (gattCommunicationStatus != GattCommunicationStatus.Success)
            {
                throw new InvalidOperationException("Characteristic write failed: " + gattCommunicationStatus);
            }
        }

        void IBthCharacteristic.WriteWithoutReponseBthCharacteristic(byte[] data)
        {
            // Identical to WriteBthCharacteristic except for the write option passed to Windows.
            GattWriteOption gattWriteOption = GattWriteOption.WriteWithoutResponse;
            IAsyncOperation<GattCommunicationStatus> taskWrite = windows_characteristic.WriteValueAsync(data.AsBuffer(), gattWriteOption);
            taskWrite.AsTask().Wait();
            GattCommunicationStatus gattCommunicationStatus = taskWrite.GetResults();
            if (gattCommunicationStatus != GattCommunicationStatus.Success)
            {
                throw new InvalidOperationException("Characteristic write failed: " + gattCommunicationStatus);
            }
        }

        void IBthCharacteristic.NotifyBthCharacteristic(bool enable_notify)
        {
            // The flag change and SendNotifyIndicate run under one lock, so a concurrent indicate
            // change cannot slip in between them.
            lock (this)
            {
                m_notify_enabled = enable_notify;
                SendNotifyIndicate();
            }
        }

        void IBthCharacteristic.IndicateBthCharacteristic(bool enable_indicate)
        {
            lock (this)
            {
                m_indicate_enabled = enable_indicate;
                SendNotifyIndicate();
            }
        }

        void IBthCharacteristic.ClearLastData()
        {
            lock (this)
            {
                m_last_data = null;
            }
        }

        /// <summary>
        /// Takes a clone of the current value without waiting. If there is none, it polls until the
        /// timeout. A timeout of zero or less returns the immediate result, possibly null. For
        /// example, with 500 and no notification, it loops for about 500 ms and returns null.
        /// </summary>
        byte[] IBthCharacteristic.GetLastData(double timeout_msec)
        {
            byte[] last_data = null;

            lock (this)
            {
                if (m_last_data != null)
                {
                    // Cloned so callers cannot alter the stored array.
                    last_data = (byte[])m_last_data.Clone();
                }
            }

            // With a timeout, waits for a notified value until the time is up.
            DateTime time_start = DateTime.Now;
            while (last_data == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
            {
                // Each pass sleeps through the driver's SleepWithEvents and then rechecks with the
                // parameterless GetLastData.
                m_bth_service.BthDevice.BthDrv.SleepWithEvents(1).Wait();
                last_data = ((IBthCharacteristic)this).GetLastData();
            }

            return last_data;
        }

        // Internal methods

        private void OnCharacteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            // Storing the bytes and forwarding them to the device both happen under lock(this), so
            // the device's event subscribers run while this lock is held.
            lock (this)
            {
                // An Indicate or Notify reported that the value has changed.
                BthDevice_Windows bth_device = m_bth_service.BthDevice as BthDevice_Windows;

                var data = new byte[args.CharacteristicValue.Length];
                DataReader.FromBuffer(args.CharacteristicValue).ReadBytes(data);
                m_last_data = data;

                BthCharacteristicNotifyEventArgs bth_characteristic_notify_event_args = new BthCharacteristicNotifyEventArgs();
                bth_characteristic_notify_event_args.BthCharacteristic = this;
                bth_characteristic_notify_event_args.Data = data;
                // Uses the receive time reported by Windows, converted to local time, rather than
                // the time this handler runs.
                bth_characteristic_notify_event_args.TimeReceived = args.Timestamp.LocalDateTime;

                bth_device.OnCharacteristic_ValueChanged(this, bth_characteristic_notify_event_args);
            }
        }
    }
}
