/*
 * Middle link between a device and its characteristics, returning all of them or one looked up by
 * Guid with an optional millisecond timeout.
 */
using System;
using System.Collections.Generic;

namespace Ixrora.BthDrv_Interfaces
{
    public interface IBthService
    {
        IBthDevice  BthDevice { get; }
        Guid        UuidBthService { get; }
        List<IBthCharacteristic> GetAllBthCharacteristics();
        IBthCharacteristic       GetBthCharacteristic(Guid uuid_characteristic, double timeout_msec = 0);
    }
}
