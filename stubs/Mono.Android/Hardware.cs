// Stand-in for Mono.Android's Android.Hardware sensors: a pressure sensor that reads the simulated ride's barometer.
using System;
using System.Collections.Generic;
using System.Threading;
using SimDevices;

namespace Android.Hardware
{
    public enum SensorType
    {
        Pressure = 6,
    }

    /// <summary>The rate a listener asks for: as fast as it can, 20, 66 and 200 ms between events.</summary>
    public enum SensorDelay
    {
        Fastest = 0,
        Game = 1,
        Ui = 2,
        Normal = 3,
    }

    public enum SensorStatus
    {
        Unreliable = 0,
        AccuracyLow = 1,
        AccuracyMedium = 2,
        AccuracyHigh = 3,
    }

    public interface ISensorEventListener
    {
        void OnSensorChanged(SensorEvent e);
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
    }

    public sealed class Sensor : Java.Lang.Object
    {
        internal Sensor(SensorType type)
        {
            Type = type;
        }

        public SensorType Type { get; private set; }
    }

    public sealed class SensorEvent : Java.Lang.Object
    {
        internal SensorEvent(Sensor sensor, params float[] values)
        {
            Sensor = sensor;
            Values = values;
        }

        public Sensor Sensor { get; private set; }
        /// <summary>For the pressure sensor, Values[0] is the pressure in hPa.</summary>
        public IList<float> Values { get; private set; }
    }

    /// <summary>
    /// The device's sensors: one pressure sensor. A registered listener gets an event at its rate
    /// while the barometer has a reading, on a sensor thread of its own (the host has no main looper).
    /// </summary>
    public sealed class SensorManager : Java.Lang.Object
    {
        readonly Sensor pressure = new Sensor(SensorType.Pressure);
        readonly List<Registration> registrations = new List<Registration>();

        sealed class Registration
        {
            public ISensorEventListener Listener;
            public Sensor Sensor;
            public volatile bool Active = true;
        }

        internal SensorManager()
        {
        }

        public IList<Sensor> GetSensorList(SensorType type)
        {
            return type == SensorType.Pressure ? new List<Sensor> { pressure } : new List<Sensor>();
        }

        /// <summary>False for no sensor or one already registered for this listener.</summary>
        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriod)
        {
            if (listener == null || sensor == null)
                return false;
            Registration registration = new Registration { Listener = listener, Sensor = sensor };
            lock (registrations)
            {
                if (registrations.Exists(r => r.Listener == listener && r.Sensor == sensor))
                    return false;
                registrations.Add(registration);
            }
            int period_msec = new[] { 1, 20, 66, 200 }[(int)samplingPeriod];
            new Thread(() => Deliver(registration, period_msec)) { Name = "SensorManager", IsBackground = true }.Start();
            return true;
        }

        /// <summary>Unregisters the listener from every sensor.</summary>
        public void UnregisterListener(ISensorEventListener listener)
        {
            lock (registrations)
                foreach (Registration registration in registrations.FindAll(r => r.Listener == listener))
                {
                    registration.Active = false;
                    registrations.Remove(registration);
                }
        }

        void Deliver(Registration registration, int period_msec)
        {
            while (registration.Active)
            {
                double? hpa = Sim.Barometer.Pressure;
                if (hpa != null)
                {
                    try
                    {
                        registration.Listener.OnSensorChanged(new SensorEvent(registration.Sensor, (float)hpa.Value));
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("SensorManager: " + ex);
                    }
                }
                Thread.Sleep(period_msec);
            }
        }

        /// <summary>Metres above the level where the pressure is p0, by the standard atmosphere (both in hPa).</summary>
        public static float GetAltitude(float p0, float p)
        {
            return 44330.0f * (1.0f - (float)Math.Pow(p / p0, 1.0 / 5.255));
        }
    }
}
