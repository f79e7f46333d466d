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
        event EventHandler<AltitudeEventArgs> AltitudeChanged;
    }

    
    /// <summary>
    /// Carries the altitude computed from the pressure and the time the reading arrived.
    /// </summary>
    public class AltitudeEventArgs : EventArgs
    {
        public double BaroMeterAltitude { get; set; }
        public DateTime MsgTimeReceived { get; set; }
    }

}
