// Stands in for Plugin.Geolocator's platform geolocator: while listening it reports one fix of a position source per interval.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public class GeolocatorImplementation : IGeolocator
    {
        readonly Func<Position> m_next_fix;
        Timer m_timer;

        /// <summary>
        /// next_fix gives the next position of the track each time it is called, or null when it
        /// has none.
        /// </summary>
        public GeolocatorImplementation(Func<Position> next_fix)
        {
            m_next_fix = next_fix;
        }

        public event EventHandler<PositionEventArgs> PositionChanged;

        public double DesiredAccuracy { get; set; } = 100;
        public bool IsGeolocationAvailable { get { return true; } }
        public bool IsGeolocationEnabled { get { return true; } }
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
                fix = m_next_fix();
            }
            if (fix != null)
                PositionChanged?.Invoke(this, new PositionEventArgs(fix));
        }
    }
}
