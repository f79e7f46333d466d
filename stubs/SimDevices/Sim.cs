// Stand-in for the sensors of a ride: one shared power meter, heart-rate strap, GPS and barometer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimDevices
{
    /// <summary>
    /// The simulated devices of the ride file, created on first use and shared by every host
    /// stand-in in the process.
    /// </summary>
    public static class Sim
    {
        static readonly object sync = new object();
        static SimPowerMeter power_meter;
        static SimHeartRateStrap heart_rate_strap;
        static SimGps gps;
        static SimBarometer barometer;
        static List<SimPeripheral> peripherals;

        static void Create()
        {
            lock (sync)
            {
                if (peripherals != null)
                    return;
                SimRide ride = SimRide.Current;
                power_meter = new SimPowerMeter(ride);
                heart_rate_strap = new SimHeartRateStrap(ride);
                gps = new SimGps();
                barometer = new SimBarometer();
                peripherals = new List<SimPeripheral> { power_meter.Peripheral, heart_rate_strap.Peripheral };
            }
        }

        public static SimRide Ride { get { return SimRide.Current; } }
        public static SimPowerMeter PowerMeter { get { Create(); return power_meter; } }
        public static SimHeartRateStrap HeartRateStrap { get { Create(); return heart_rate_strap; } }
        public static SimGps Gps { get { Create(); return gps; } }
        public static SimBarometer Barometer { get { Create(); return barometer; } }

        /// <summary>Every Bluetooth LE peripheral of the ride, advertising or not.</summary>
        public static IReadOnlyList<SimPeripheral> Peripherals { get { Create(); return peripherals; } }

        /// <summary>
        /// The peripherals a scan finds now: those advertising and naming one of the services (any
        /// peripheral advertising when no service is given).
        /// </summary>
        public static List<SimPeripheral> Scan(params Guid[] services)
        {
            return Peripherals.Where(p => p.IsAdvertising && (services == null || services.Length == 0 || services.Any(p.AdvertisedServices.Contains))).ToList();
        }
    }

    /// <summary>
    /// A device of the ride. It is on while switched on and the ride has not ended. Switching it off
    /// makes it go silent: Bluetooth links drop, ANT channels lose it.
    /// </summary>
    public abstract class SimDevice
    {
        volatile bool switched_on = true;

        public bool SwitchedOn { get { return switched_on; } set { switched_on = value; } }
        public virtual bool IsOn { get { return switched_on && !Sim.Ride.Ended; } }

        /// <summary>The ride's sample of this second, or null while the device is off.</summary>
        public SimSample Sample { get { return IsOn ? Sim.Ride.Now : null; } }
    }

    /// <summary>The GPS receiver: the ride's track.</summary>
    public sealed class SimGps : SimDevice
    {
        /// <summary>The position of this second, or null while off or where the ride has no fix.</summary>
        public SimPosition Position
        {
            get
            {
                SimSample sample = Sample;
                if (sample == null || sample.Latitude == null || sample.Longitude == null)
                    return null;
                return new SimPosition
                {
                    Latitude = sample.Latitude.Value,
                    Longitude = sample.Longitude.Value,
                    Altitude = sample.Altitude ?? 0,
                    Speed = sample.Speed ?? 0,
                    Time = DateTimeOffset.Now,
                };
            }
        }
    }

    public sealed class SimPosition
    {
        public double Latitude;
        public double Longitude;
        /// <summary>Metres.</summary>
        public double Altitude;
        /// <summary>Metres per second.</summary>
        public double Speed;
        public DateTimeOffset Time;
    }

    /// <summary>The barometer: the ride's pressure (or the pressure at its altitude).</summary>
    public sealed class SimBarometer : SimDevice
    {
        /// <summary>Hectopascals, or null while off.</summary>
        public double? Pressure { get { SimSample sample = Sample; return sample == null ? null : sample.Pressure; } }
    }

    /// <summary>
    /// The heart-rate strap ("hr.*" in the ride file). Over Bluetooth LE it offers the heart-rate
    /// service 0x180D, whose measurement 0x2A37 it notifies once a second, and Device Information.
    /// </summary>
    public sealed class SimHeartRateStrap : SimDevice
    {
        internal SimHeartRateStrap(SimRide ride)
        {
            Name = ride.Get("hr.name", "HRM");
            Model = ride.Get("hr.model", "HRM");
            Serial = ride.Get("hr.serial", "1");
            SimGattCharacteristic measurement = new SimGattCharacteristic(BleUuid.HeartRateMeasurement, GattProperties.Notify);
            Peripheral = new SimPeripheral(this, Name, ride.Get("hr.address", "5E:4D:00:00:00:02"), (int)ride.GetDouble("hr.rssi", -70),
                new[] { BleUuid.HeartRate },
                new[]
                {
                    SimGattService.DeviceInformation(Model, Serial),
                    new SimGattService(BleUuid.HeartRate, measurement),
                },
                connection => null,
                (connection, state) =>
                {
                    byte[] value = Measurement();
                    if (value != null)
                        connection.Notify(measurement, value);
                    return 1000;
                });
        }

        public string Name { get; private set; }
        public string Model { get; private set; }
        public string Serial { get; private set; }
        public SimPeripheral Peripheral { get; private set; }

        /// <summary>A standard heart-rate measurement (flags, then bpm as 8 or 16 bits), or null without a value.</summary>
        public byte[] Measurement()
        {
            SimSample sample = Sample;
            if (sample == null || sample.HeartRate == null)
                return null;
            int bpm = (int)Math.Round(sample.HeartRate.Value);
            return bpm <= 255 ? new byte[] { 0x00, (byte)bpm } : new byte[] { 0x01, (byte)bpm, (byte)(bpm >> 8) };
        }
    }
}
