/*
 * Wraps one CoreBluetooth service and holds the characteristic wrappers that the device's
 * discovery callbacks add to service_characteristics. Lookups go by characteristic UUID and can
 * wait through SleepWithEvents while discovery is still running. Disposing a service disposes its
 * characteristics and its native service.
 */
using System;
using System.Collections.Generic;
using Foundation;
using CoreBluetooth;


namespace Ixrora.BthDrv_Mac
{
    public class BthService_Mac : IDisposable, Ixrora.BthDrv_Interfaces.IBthService
    {
        public System.Guid uuid_service;
        public CoreBluetooth.CBService mac_service;
        /// <summary>
        /// filled by BthDevice_Mac.OnDiscoveredCharacteristic; every lookup here searches it by
        /// UUID.
        /// </summary>
        public List<BthCharacteristic_Mac> service_characteristics = new List<BthCharacteristic_Mac>();

        private BthDevice_Mac m_bth_device;


        public BthService_Mac(BthDevice_Mac bth_device)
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
                // the mac_service check makes a second Dispose do nothing; the list itself is left
                // in place.
                if (mac_service != null)
                {
                    foreach (var bth_characteristic in service_characteristics)
                    {
                        if (bth_characteristic != null)
                        {
                            bth_characteristic.Dispose();
                        }
                    }
                    mac_service.Dispose();
                    mac_service = null;
                }
            }
        }


        //
        // IBthService implementation
        //

        #region IBthService Members

        Ixrora.BthDrv_Interfaces.IBthDevice Ixrora.BthDrv_Interfaces.IBthService.BthDevice
        {
            get { return m_bth_device; }
        }

        System.Guid Ixrora.BthDrv_Interfaces.IBthService.UuidBthService
        {
            get { return uuid_service; }
        }



        List<Ixrora.BthDrv_Interfaces.IBthCharacteristic> Ixrora.BthDrv_Interfaces.IBthService.GetAllBthCharacteristics()
        {
            List<Ixrora.BthDrv_Interfaces.IBthCharacteristic> characteristics = new List<Ixrora.BthDrv_Interfaces.IBthCharacteristic>();

            // reads the native service UUID, so this needs mac_service, which Dispose sets to
            // null.
            byte[] uuid_bytes = new System.Guid(MacConversions.CBUUIDToString(mac_service.UUID)).ToByteArray();
            // tries all 65535 values of a 16-bit id. Bytes 0 and 1 of the service UUID's byte
            // array are replaced with the id's high and low byte; for example, id 0x2A37 writes
            // 0x2A and 0x37. Each resulting UUID is then looked up. Only characteristics whose
            // UUID equals the service UUID outside those two bytes can be found, and they are
            // returned in id order.
            for (long id = 1; id <= 0xFFFF; id++)
            {
                uuid_bytes[0] = (byte)((id >> 8) & 0xFF);
                uuid_bytes[1] = (byte)((id >> 0) & 0xFF);

                System.Guid uuid_characteristic = new System.Guid(uuid_bytes);

                Ixrora.BthDrv_Interfaces.IBthCharacteristic bth_char = (this as Ixrora.BthDrv_Interfaces.IBthService).GetBthCharacteristic(uuid_characteristic);

                if (bth_char != null)
                {
                    characteristics.Add(bth_char);
                }
            }

            return characteristics;
        }


        Ixrora.BthDrv_Interfaces.IBthCharacteristic Ixrora.BthDrv_Interfaces.IBthService.GetBthCharacteristic(System.Guid uuid_characteristic, double timeout_msec)
        {
            // with a timeout, waits 1 ms at a time until characteristic discovery has added it or
            // the time is up.
            DateTime time_start = DateTime.Now;
            while (service_characteristics.Find(x => (x as Ixrora.BthDrv_Interfaces.IBthCharacteristic).UuidBthCharacteristic == uuid_characteristic) == null && (DateTime.Now - time_start).TotalMilliseconds < timeout_msec)
            {
                (m_bth_device as Ixrora.BthDrv_Interfaces.IBthDevice).BthDrv.SleepWithEvents(1);
            }

            // one more lookup after the loop returns a characteristic added during the last sleep.
            // With a timeout of 0 the loop never runs and this is the only lookup.
            return service_characteristics.Find(x => (x as Ixrora.BthDrv_Interfaces.IBthCharacteristic).UuidBthCharacteristic == uuid_characteristic);
        }

        #endregion

    }
}
