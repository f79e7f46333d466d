// Stands in for Plugin.Geolocator's platform geolocator: while listening it reports the simulated ride's GPS position once per interval.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;
using SimDevices;

namespace Plugin.Geolocator
{
    public class GeolocatorImplementation : IGeolocator
    {
        /// <summary>
        /// The simulated receiver's horizontal and vertical accuracy, metres.
        /// </summary>
        const double ACCURACY_M = 3;
        const double ALTITUDE_ACCURACY_M = 5;

        Timer m_timer;

        public event EventHandler<PositionEventArgs> PositionChanged;

        public double DesiredAccuracy { get; set; } = 100;
        public bool IsGeolocationAvailable { get { return true; } }
        /// <summary>
        /// The simulated GPS is switched on.
        /// </summary>
        public bool IsGeolocationEnabled { get { return Sim.Gps.SwitchedOn; } }
        public bool IsListening { get { return m_timer != null; } }

        /// <summary>
        /// Reports a fix every minTime ms (every second when minTime is 0).
        /// </summary>
        public Task<bool> StartListeningAsync(int minTime, double minDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            lock (this)
            {
                m_timer?.Dispose();
                int period_ms = minTime > 0 ? minTime : 1000;
                m_timer = new Timer(OnTimer, null, period_ms, period_ms);
            }
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            lock (this)
            {
                if (m_timer == null)
                    return Task.FromResult(true);
                m_timer.Dispose();
                m_timer = null;
            }
            return Task.FromResult(true);
        }

        void OnTimer(object state)
        {
            Position fix;
            lock (this)
            {
                if (m_timer == null)
                    return;
                SimPosition position = Sim.Gps.Position;
                fix = position == null ? null : new Position
                {
                    Timestamp = position.Time,
                    Latitude = position.Latitude,
                    Longitude = position.Longitude,
                    Altitude = position.Altitude,
                    Speed = position.Speed,
                    Accuracy = ACCURACY_M,
                    AltitudeAccuracy = ALTITUDE_ACCURACY_M,
                };
            }
            if (fix != null)
                PositionChanged?.Invoke(this, new PositionEventArgs(fix));
        }
    }
}
