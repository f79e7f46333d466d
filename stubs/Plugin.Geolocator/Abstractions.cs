// Stands in for Plugin.Geolocator's abstractions (3.x API): the listener contract and the position fix.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public enum ActivityType
    {
        Other,
        AutomotiveNavigation,
        Fitness,
        OtherNavigation
    }

    public class ListenerSettings
    {
        public bool AllowBackgroundUpdates { get; set; }
        public bool PauseLocationUpdatesAutomatically { get; set; } = true;
        public ActivityType ActivityType { get; set; } = ActivityType.Other;
    }

    public class Position
    {
        public Position()
        {
        }

        /// <summary>
        /// Given null, this throws NullReferenceException, where the plugin throws
        /// ArgumentNullException. It also has no Heading to copy.
        /// </summary>
        public Position(Position position)
        {
            Timestamp = position.Timestamp;
            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            Accuracy = position.Accuracy;
            AltitudeAccuracy = position.AltitudeAccuracy;
            Speed = position.Speed;
        }

        public DateTimeOffset Timestamp { get; set; }
        /// <summary>Degrees.</summary>
        public double Latitude { get; set; }
        /// <summary>Degrees.</summary>
        public double Longitude { get; set; }
        /// <summary>Metres.</summary>
        public double Altitude { get; set; }
        /// <summary>Metres.</summary>
        public double Accuracy { get; set; }
        /// <summary>Metres.</summary>
        public double AltitudeAccuracy { get; set; }
        /// <summary>Metres per second.</summary>
        public double Speed { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; private set; }
    }

    /// <summary>
    /// Unlike the plugin's interface, this one has no PositionError event and no GetPositionAsync.
    /// </summary>
    public interface IGeolocator
    {
        event EventHandler<PositionEventArgs> PositionChanged;
        /// <summary>Metres.</summary>
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        bool IsListening { get; }
        Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);
        Task<bool> StopListeningAsync();
    }
}
