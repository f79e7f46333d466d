// Stand-in for a real ride: the simulated devices' identities and their per-second samples, read from the ride file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace SimDevices
{
    /// <summary>
    /// The ride file is plain text. '#' starts a comment line. First come "key=value" lines (the
    /// devices' identities, e.g. meter.serial=12345), then a CSV table: a header row of column names
    /// (second, power, cadence, balance, te_left, te_right, ps_left, ps_right, oca, battery, hr, lat,
    /// lon, alt, speed, pressure; any subset, any order) and one row per second. An empty cell is a
    /// value the device does not send. The ride's clock starts when the file is loaded; with
    /// ride.loop=1 it starts over at the end, otherwise every device goes silent there.
    /// </summary>
    public sealed class SimRide
    {
        public const string EnvironmentVariable = "USERSOFTWARE_SIM_RIDE";
        public const string DefaultFileName = "sim_ride.csv";

        static readonly object sync = new object();
        static SimRide current;

        readonly Dictionary<string, string> header = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly List<SimSample> samples = new List<SimSample>();
        readonly Stopwatch clock = new Stopwatch();

        /// <summary>
        /// The ride every stand-in shares: the file named by USERSOFTWARE_SIM_RIDE, else sim_ride.csv
        /// beside the program or beside this assembly. Loaded on first use.
        /// </summary>
        public static SimRide Current
        {
            get
            {
                lock (sync)
                {
                    if (current == null)
                        current = new SimRide(FindFile());
                    return current;
                }
            }
        }

        static string FindFile()
        {
            string file = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (!string.IsNullOrEmpty(file))
                return Path.GetFullPath(file);
            string beside_program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultFileName);
            if (File.Exists(beside_program))
                return beside_program;
            return Path.Combine(Path.GetDirectoryName(typeof(SimRide).Assembly.Location), DefaultFileName);
        }

        public SimRide(string file_name)
        {
            FileName = file_name;
            string[] columns = null;
            foreach (string raw_line in File.ReadAllLines(file_name))
            {
                string line = raw_line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                int eq = line.IndexOf('=');
                if (columns == null && eq > 0)
                    header[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                else if (columns == null)
                    columns = line.Split(',');
                else
                    samples.Add(new SimSample(samples.Count, columns, line.Split(',')));
            }
            clock.Start();
        }

        public string FileName { get; private set; }
        public IReadOnlyList<SimSample> Samples { get { return samples; } }
        public bool Loop { get { return GetDouble("ride.loop", 0) != 0; } }
        /// <summary>Seconds since the ride started.</summary>
        public double Seconds { get { return clock.Elapsed.TotalSeconds; } }
        public bool Ended { get { return !Loop && Seconds >= samples.Count; } }
        /// <summary>The sample of this second, or null once the ride has ended.</summary>
        public SimSample Now { get { return SampleAt(Seconds); } }

        public SimSample SampleAt(double seconds)
        {
            if (samples.Count == 0 || seconds < 0)
                return null;
            long index = (long)Math.Floor(seconds);
            if (Loop)
                index %= samples.Count;
            return index < samples.Count ? samples[(int)index] : null;
        }

        public string Get(string key, string default_value = null)
        {
            string value;
            return header.TryGetValue(key, out value) ? value : default_value;
        }

        public double GetDouble(string key, double default_value)
        {
            string value = Get(key);
            return value == null ? default_value : double.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The header keys that start with prefix, e.g. "meter.param.".</summary>
        public IEnumerable<KeyValuePair<string, string>> GetAll(string prefix)
        {
            foreach (KeyValuePair<string, string> pair in header)
                if (pair.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    yield return pair;
        }
    }

    /// <summary>One second of the ride. Values are null where the file leaves the cell empty.</summary>
    public sealed class SimSample
    {
        readonly Dictionary<string, double> values = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        internal SimSample(int second, string[] columns, string[] cells)
        {
            Second = second;
            for (int i = 0; i < columns.Length && i < cells.Length; i++)
                if (cells[i].Trim().Length > 0)
                    values[columns[i].Trim()] = double.Parse(cells[i], CultureInfo.InvariantCulture);
        }

        public int Second { get; private set; }

        public double? this[string column]
        {
            get
            {
                double value;
                return values.TryGetValue(column, out value) ? value : (double?)null;
            }
        }

        /// <summary>Watts.</summary>
        public double? Power { get { return this["power"]; } }
        /// <summary>Revolutions per minute.</summary>
        public double? Cadence { get { return this["cadence"]; } }
        /// <summary>Right leg's share of the power, percent.</summary>
        public double? Balance { get { return this["balance"]; } }
        public double? TorqueEffectivenessLeft { get { return this["te_left"]; } }
        public double? TorqueEffectivenessRight { get { return this["te_right"]; } }
        public double? PedalSmoothnessLeft { get { return this["ps_left"]; } }
        public double? PedalSmoothnessRight { get { return this["ps_right"]; } }
        /// <summary>Degrees.</summary>
        public double? Oca { get { return this["oca"]; } }
        /// <summary>The meter's battery, volts.</summary>
        public double? Battery { get { return this["battery"]; } }
        /// <summary>Beats per minute.</summary>
        public double? HeartRate { get { return this["hr"]; } }
        /// <summary>Degrees.</summary>
        public double? Latitude { get { return this["lat"]; } }
        public double? Longitude { get { return this["lon"]; } }
        /// <summary>Metres above sea level.</summary>
        public double? Altitude { get { return this["alt"]; } }
        /// <summary>Metres per second.</summary>
        public double? Speed { get { return this["speed"]; } }

        /// <summary>Hectopascals: the "pressure" column, else the standard atmosphere at "alt".</summary>
        public double? Pressure
        {
            get
            {
                double? pressure = this["pressure"];
                if (pressure == null && Altitude != null)
                    pressure = 1013.25 * Math.Pow(1 - Altitude.Value / 44330.0, 5.255);
                return pressure;
            }
        }
    }
}
