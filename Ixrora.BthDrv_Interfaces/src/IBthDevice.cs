/*
 * Declares a discovered peripheral that links back to its driver and exposes a name, an address
 * and an optional RSSI. It raises connect, disconnect and notification events. It hands out its
 * services either all at once or one at a time by Guid with an optional millisecond timeout.
 */
using System;
using System.Collections.Generic;

namespace Ixrora.BthDrv_Interfaces
{
    public interface IBthDevice
    {
        event EventHandler<BthDeviceConnectEventArgs>           BthDeviceConnected;
        event EventHandler<BthDeviceDisconnectEventArgs>        BthDeviceDisconnected;
        event EventHandler<BthCharacteristicNotifyEventArgs>    BthCharacteristicNotified;
        IBthDrv     BthDrv { get; }
        string      BthDeviceName { get; }
        string      BthDeviceAddress { get; }
        int?        BthDeviceRssi_dbm { get; }
        bool        IsEqual(IBthDevice bth_device);
        void        Connect();
        void        Disconnect();
        bool        IsConnected();
        List<IBthService>   GetAllBthServices();
        IBthService         GetBthService(Guid uuid_service, double timeout_msec = 0);
    }
}
