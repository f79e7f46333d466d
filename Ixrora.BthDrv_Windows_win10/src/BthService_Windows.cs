/*
 * Wraps one Windows GATT service and creates BthCharacteristic_Windows objects for it on demand.
 * GetBthCharacteristic looks in service_characteristics first and otherwise asks Windows, caching
 * what it finds, so later requests for the same UUID return the same object.
 * GetAllBthCharacteristics builds candidate UUIDs and feeds each one through that lookup. Dispose
 * disposes the cached characteristics and then the Windows service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrora.BthDrv_Interfaces;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Ixrora.BthDrv_Windows_win10
{
    public class BthService_Windows : IDisposable, IBthService
    {
        // service
        public Guid uuid_service;
        /// <summary>
        /// Must be set before any characteristic lookup, either directly or through the
        /// three-argument constructor.
        /// </summary>
        public GattDeviceService windows_service;

        // created by bthdev
        BthDevice_Windows m_bth_device;

        // service characteristics
        public List<BthCharacteristic_Windows> service_characteristics = new List<BthCharacteristic_Windows>();


        public BthService_Windows(BthDevice_Windows bth_device)
        {
            // constructor usually done inside GetBthService()

            m_bth_device = bth_device;
        }


        public BthService_Windows(BthDevice_Windows bth_device, Guid uuid_service, GattDeviceService windows_service) : this(bth_device)
        {
            this.uuid_service = uuid_service;
            this.windows_service = windows_service;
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
                // The null check and the null assignment below make a second Dispose do nothing.
                if (windows_service != null)
                {
                    foreach (var serv_ch in service_characteristics)
                    {
                        if (serv_ch != null)
                            serv_ch.Dispose();
                    }

                    windows_service.Dispose();
                    windows_service = null;
                }
            }
        }


        public IBthDevice BthDevice
        {
            get
            {
                return m_bth_device;
            }
        }


        Guid IBthService.UuidBthService
        {
            get
            {
                return uuid_service;
            }
        }


        List<IBthCharacteristic> IBthService.GetAllBthCharacteristics()
        {
            var characteristics = new List<IBthCharacteristic>();

            // 0x0000 is not permitted so start from 1
            for (Int64 i = 1; i <= 0xFFFF; i ++)
            {
                // Each candidate starts from the service UUID with its first two array bytes
                // replaced by i. Guid.ToByteArray stores the first field little-endian, so i =
                // 0x0102 puts 01 and 02 in the two lowest-order bytes of that field, and the first
                // group of the text form ends in 0201.
                byte[] guid_bytes = windows_service.Uuid.ToByteArray();
                guid_bytes[0] = (byte)((i >> 8) & 0xFF);
                guid_bytes[1] = (byte)(i & 0xFF);
                Guid uuid_characteristic = new Guid(guid_bytes);

                // This makes up to 65535 lookups, and each UUID not yet cached goes to Windows, so
                // the call can be slow.
                IBthCharacteristic bth_characteristic = (this as IBthService).GetBthCharacteristic(uuid_characteristic);
                if (bth_characteristic != null)
                {
                    characteristics.Add(bth_characteristic);
                }
            }

            return characteristics;
        }


        // Windows is asked at once, so a timeout has nothing to wait for.
        IBthCharacteristic IBthService.GetBthCharacteristic(Guid uuid_characteristic, double timeout_msec)
        {
            // The cache is checked first, so a characteristic object is created only once per
            // UUID.
            BthCharacteristic_Windows BthCharWindows = service_characteristics.Find(
                x => (x as IBthCharacteristic).UuidBthCharacteristic == uuid_characteristic);

            if (BthCharWindows == null)
            {
                var characteristics_found = windows_service.GetCharacteristics(uuid_characteristic).ToList();
                if (characteristics_found.Count == 0)
                {
                    return null;
                }
                // If Windows returns several characteristics with this UUID, only the first is
                // used.
                GattCharacteristic characteristic = characteristics_found[0];

                BthCharWindows = new BthCharacteristic_Windows(this);
                BthCharWindows.uuid_characteristic = uuid_characteristic;
                BthCharWindows.windows_characteristic = characteristic;

                service_characteristics.Add(BthCharWindows);
            }

            return BthCharWindows;
        }
    }
}
