/*
 * Top of the object chain: reports adapter state, scans using a service Guid, lists the devices
 * found, and offers an awaitable SleepWithEvents delay in milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixrora.BthDrv_Interfaces
{
    public interface IBthDrv
    {
        bool        IsBluetoothEnabled();   
        void        StartScanningForDevices(Guid uuid_service);
        void        StopScanningForDevices();
        bool        IsScanning();
        List<IBthDevice>    GetDiscoveredBthDevices();
        Task                SleepWithEvents(int milliseconds);
    }
}
