/*
 * Declares what can be done with one characteristic. Each characteristic links back to its owning
 * service and reports which GATT property bits it supports. It offers read, write, notification
 * and indication control, plus a buffer of the last data received.
 */
using System;

namespace Ixrora.BthDrv_Interfaces
{
    /// <summary>
    /// Each value is a single-bit GATT characteristic property mask, passed one at a time to
    /// AllowedBthCharacteristic.
    /// </summary>
    public enum CHARACTERISTIC_PROPERTY_TYTPE
    {
        READ = 0x02,
        WRITE_WITHOUT_RESPONSE = 0x04,
        WRITE = 0x08,
        NOTIFY = 0x10,
        INDICATE = 0x20,
    }
    public interface IBthCharacteristic
    {
        IBthService BthService { get; }
        Guid        UuidBthCharacteristic { get; }
        bool        AllowedBthCharacteristic(CHARACTERISTIC_PROPERTY_TYTPE property_type);
        void        ReadBthCharacteristic();
        void        WriteBthCharacteristic(byte[] data);
        void        WriteWithoutReponseBthCharacteristic(byte[] data);        
        void        NotifyBthCharacteristic(bool enable_notify);
        void        IndicateBthCharacteristic(bool enable_indicate);
        void        ClearLastData();
        byte []     GetLastData(double timeout_msec = 0); 
    }
}
