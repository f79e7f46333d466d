/*
 * Wraps one Windows GATT characteristic behind IBthCharacteristic, with reads and writes that
 * block until Windows answers. Values from a read or from a notification are kept in m_last_data.
 * Every method touches that field only under lock(this), and GetLastData polls it until a value
 * arrives or its timeout ends. Notifications reach OnCharacteristic_ValueChanged, which stores the
 * bytes and passes them to the owning BthDevice_Windows, reached through the service given to the
 * constructor.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Ixrora.BthDrv_Interfaces;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace Ixrora.BthDrv_Windows_win10
{
    public partial class BthCharacteristic_Windows : IDisposable, IBthCharacteristic
    {
        // characteristic
        public Guid uuid_characteristic;
        /// <summary>
        /// Set by the service after construction. Every operation below dereferences it, so it must
        /// be assigned before use.
        /// </summary>
        public GattCharacteristic windows_characteristic;
        bool event_valuechanged_set;

        // created by bthservice
        BthService_Windows m_bth_service;

        /// <summary>
        /// Latest value from a read or a notification; null means no value yet.
        /// </summary>
        byte[] m_last_data;

        /// <summary>
        /// Requested notify and indicate states, passed together to SendNotifyIndicate.
        /// </summary>
        bool m_notify_enabled;
        bool m_indicate_enabled;


        public BthCharacteristic_Windows(BthService_Windows bth_service)
        {
            // constructor usually done inside GetBthCharacteristic()

            m_bth_service = bth_service;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }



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


        bool IBthCharacteristic.AllowedBthCharacteristic(CHARACTERISTIC_PROPERTY_TYTPE property_type)
        {
            // Each case masks the Windows property flags with one bit. For example, a
            // characteristic with Read|Notify gives true for READ and NOTIFY and false for WRITE.
            // Types not listed return false.
            switch (property_type)
            {
                case CHARACTERISTIC_PROPERTY_TYTPE.READ:
                    if ((windows_characteristic.CharacteristicProperties & GattCharacteristicProperties.Read) == GattCharacteristicProperties.None)
                    {
                        return false;
                    }
                    return true;

                case CHARACTERISTIC_PROPERTY_TYTPE.WRITE:
                    if ((windows_characteristic.CharacteristicProperties & GattCharacteristicProperties.Write) == GattCharacteristicProperties.None)
                    {
                        return false;
                    }
                    return true;

                case CHARACTERISTIC_PROPERTY_TYTPE.WRITE_WITHOUT_RESPONSE:
                    if ((windows_characteristic.CharacteristicProperties & GattCharacteristicProperties.WriteWithoutResponse) == GattCharacteristicProperties.None)
                    {
                        return false;
                    }
                    return true;

                case CHARACTERISTIC_PROPERTY_TYTPE.NOTIFY:
                    if ((windows_characteristic.CharacteristicProperties & GattCharacteristicProperties.Notify) == GattCharacteristicProperties.None)
                    {
                        return false;
                    }
                    return true;

                case CHARACTERISTIC_PROPERTY_TYTPE.INDICATE:
                    if ((windows_characteristic.CharacteristicProperties & GattCharacteristicProperties.Indicate) == GattCharacteristicProperties.None)
                    {
                        return false;
                    }
                    return true;

                default:
                    return false;
            }
        }


        void IBthCharacteristic.ReadBthCharacteristic()
        {
            lock (this)
            {
                // Cleared first so that a failed read leaves no stale value for GetLastData to
                // return.
                m_last_data = null;
            }

            // Uncached forces a fresh read from the device instead of the Windows cache, and Wait
            // blocks the calling thread until the read ends.
            var task = windows_characteristic.ReadValueAsync(BluetoothCacheMode.Uncached).AsTask();
            task.Wait();
            var resultValue = task.Result;
            if (resultValue.Status == GattCommunicationStatus.Success)
            {
                // Only a successful read stores bytes; any other status leaves m_last_data null.
                byte[] output = new byte[resultValue.Value.Length];
                DataReader.FromBuffer(resultValue.Value).ReadBytes(output);
                
                lock (this)
                {
                    m_last_data = output;
                }
            }
        }


        void IBthCharacteristic.WriteBthCharacteristic(byte[] data)
        {
            GattWriteOption option = GattWriteOption.WriteWithResponse;
            // A status other than Success raises an exception here, as does an exception from the
            // task.
            var task = windows_characteristic.WriteValueAsync(data.AsBuffer(), option).AsTask();
            task.Wait();
            GattCommunicationStatus status = task.Result;
            if (status != GattCommunicationStatus.Success)
                throw new InvalidOperationException("Characteristic write failed: " + status);
        }


        void IBthCharacteristic.WriteWithoutReponseBthCharacteristic(byte[] data)
        {
            // Works like the write above, but the device sends no acknowledgement; a status other
            // than Success still throws.
            GattWriteOption option = GattWriteOption.WriteWithoutResponse;
            var task = windows_characteristic.WriteValueAsync(data.AsBuffer(), option).AsTask();
            task.Wait();
            GattCommunicationStatus status = task.Result;
            if (status != GattCommunicationStatus.Success)
                throw new InvalidOperationException("Characteristic write failed: " + status);
        }


        void IBthCharacteristic.NotifyBthCharacteristic(bool enable_notify)
        {
            lock (this)
            {
                // The flag is set and sent under the same lock, so notify and indicate changes
                // from two threads reach SendNotifyIndicate one at a time.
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


        byte[] IBthCharacteristic.GetLastData(double timeout_msec)
        {
            byte[] data_chunk = null;

            lock (this)
            {
                if (m_last_data != null)
                    data_chunk = (byte[])m_last_data.Clone();
            }

            // With a timeout, waits for a notified value until the time is up.
            DateTime time_start = DateTime.Now;
            // With a timeout of 0 or less the loop never runs, and null comes back when no value
            // is stored. Otherwise it sleeps 1 ms through the driver between checks.
            while (data_chunk == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
            {
                m_bth_service.BthDevice.BthDrv.SleepWithEvents(1).Wait();
                // Re-reads the stored value through the parameterless GetLastData overload.
                data_chunk = (this as IBthCharacteristic).GetLastData();
            }

            return data_chunk;
        }


        private void OnCharacteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            // Handlers of the device event run while this lock is held, so they must not wait on
            // another thread that calls into this characteristic.
            lock (this)
            {
                BthDevice_Windows BthDeviceWindows = (m_bth_service as IBthService).BthDevice as BthDevice_Windows;
                
                byte[] data = new byte[args.CharacteristicValue.Length];
                DataReader.FromBuffer(args.CharacteristicValue).ReadBytes(data);

                m_last_data = data;
                
                BthCharacteristicNotifyEventArgs e = new BthCharacteristicNotifyEventArgs();
                e.BthCharacteristic = this;
                e.Data = data;
                // The Windows timestamp is converted to local time for the event.
                e.TimeReceived = args.Timestamp.LocalDateTime;

                // The device raises its event only while it counts itself connected.
                BthDeviceWindows.OnCharacteristic_ValueChanged(this, e);
            }
        }
    }
}
