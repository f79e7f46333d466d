using System;

namespace Ixrora.BarometerDrv_Interfaces
{
    /// <summary>
    /// Contract for a barometer driver: availability check plus connection lifecycle.
    /// </summary>
    public interface IBaroMeterDrv
    {
        bool IsBaroMeterAvailable { get; }
        void Connect();
        void Disconnect();
        bool IsConnected();
    }

    
    /// <summary>
    /// Carries no data; subscribers learn only that an altitude notification occurred.
    /// </summary>
    public class AltitudeEventArgs : EventArgs
    {
    }

}
