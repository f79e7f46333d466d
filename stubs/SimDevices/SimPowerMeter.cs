// Stand-in for the bike power meter: its pages, its answers to commands and its firmware loader, driven by the ride file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SimDevices
{
    /// <summary>
    /// The power meter ("meter.*" in the ride file: name, model, serial, hw_rev, sw_rev, manufacturer,
    /// address, rssi, crank_length, zero_offset, param.ID=value, raw.ID=quantity*scale,
    /// ant_network_key, ant_transmission_type). Each radio link (an ANT channel, a Bluetooth
    /// connection) gets a SimMeterLink: its own page sequence and its own replies, over one device
    /// state. Pages are the 8-byte ANT pages 0x50, 0x51, 0x52, 0x10, 0x13; replies 0x01, 0x02, 0xF1;
    /// raw data F2 (fast ids 1-2), F3 (slow ids 1-2), F4 (slow ids 3-4). A reset reboots the meter:
    /// it is off for a second.
    /// </summary>
    public sealed class SimPowerMeter : SimDevice
    {
        public const byte AntDeviceType = 11;
        public const byte AntFrequency = 57;
        const int BLE_PAGE_PERIOD_MSEC = 250;
        const int REBOOT_MSEC = 1000;

        readonly object sync = new object();
        readonly Dictionary<int, int> parameters = new Dictionary<int, int>();
        readonly Dictionary<int, KeyValuePair<string, double>> raw_quantities = new Dictionary<int, KeyValuePair<string, double>>();
        readonly double[] revolutions;
        readonly SimGattCharacteristic receive, receive_fast;

        DateTime reboot_until = DateTime.MinValue;
        int boot;
        bool crank_length_set;
        bool raw_mode;
        int raw_start;
        DateTime raw_until;
        int raw_fast = 1, raw_slow = 1;
        readonly byte[] raw_ids = new byte[6];
        bool download_mode;
        int fw_state;
        bool calibration_ready;
        int fw_blocks, fw_next_block, fw_size, fw_new_rev, fw_new_crc;
        readonly List<byte> fw_image = new List<byte>();

        internal SimPowerMeter(SimRide ride)
        {
            Serial = (uint)ride.GetDouble("meter.serial", 12345);
            Name = ride.Get("meter.name", "INpower_" + Serial);
            Model = (int)ride.GetDouble("meter.model", 115);
            Manufacturer = (int)ride.GetDouble("meter.manufacturer", 60);
            HwRevision = (int)ride.GetDouble("meter.hw_rev", 1);
            SwRevision = (int)ride.GetDouble("meter.sw_rev", 100);
            FirmwareCrc = (int)ride.GetDouble("meter.fw_crc", 0);
            CrankLength = ride.GetDouble("meter.crank_length", 172.5);
            ZeroOffset = (int)ride.GetDouble("meter.zero_offset", 0);
            Rssi = (int)ride.GetDouble("meter.rssi", -60);
            AntTransmissionType = (byte)ride.GetDouble("meter.ant_transmission_type", 5);
            string key = ride.Get("meter.ant_network_key", "0000000000000000");
            AntNetworkKey = Enumerable.Range(0, 8).Select(i => Convert.ToByte(key.Substring(2 * i, 2), 16)).ToArray();
            foreach (KeyValuePair<string, string> pair in ride.GetAll("meter.param."))
                parameters[int.Parse(pair.Key.Substring("meter.param.".Length))] = int.Parse(pair.Value);
            foreach (KeyValuePair<string, string> pair in ride.GetAll("meter.raw."))
            {
                string[] quantity = pair.Value.Split('*');
                raw_quantities[int.Parse(pair.Key.Substring("meter.raw.".Length))] = new KeyValuePair<string, double>(quantity[0].Trim(),
                    quantity.Length > 1 ? double.Parse(quantity[1], CultureInfo.InvariantCulture) : 1);
            }

            // Crank revolutions at the start of each second, for the crank angle of the raw data.
            revolutions = new double[ride.Samples.Count + 1];
            for (int i = 0; i < ride.Samples.Count; i++)
                revolutions[i + 1] = revolutions[i] + (ride.Samples[i].Cadence ?? 0) / 60.0;

            receive = new SimGattCharacteristic(BleUuid.MeterReceive, GattProperties.Notify);
            receive_fast = new SimGattCharacteristic(BleUuid.MeterReceiveFast, GattProperties.Notify);
            SimGattCharacteristic command = new SimGattCharacteristic(BleUuid.MeterCommand, GattProperties.Write) { OnWrite = (c, data) => Command((SimMeterLink)c.State, data) };
            SimGattCharacteristic burst = new SimGattCharacteristic(BleUuid.MeterBurst, GattProperties.WriteWithoutResponse) { OnWrite = (c, data) => BurstFrame((SimMeterLink)c.State, data) };
            Peripheral = new SimPeripheral(this, Name, ride.Get("meter.address", "5E:4D:00:00:00:01"), Rssi,
                new[] { BleUuid.CyclingPower },
                new[]
                {
                    SimGattService.DeviceInformation(Model.ToString(CultureInfo.InvariantCulture), Serial.ToString(CultureInfo.InvariantCulture)),
                    new SimGattService(BleUuid.MeterService, receive, command, burst, receive_fast),
                },
                connection => new SimMeterLink(this),
                (connection, link) => Pump(connection, (SimMeterLink)link));
        }

        public string Name { get; private set; }
        /// <summary>114 or 300 INpower, 115 2INpower, 116 INpower DM, 117 INspider.</summary>
        public int Model { get; private set; }
        public int Manufacturer { get; private set; }
        public int HwRevision { get; private set; }
        public uint Serial { get; private set; }
        /// <summary>Firmware revision, major * 100 + minor; a firmware load replaces it.</summary>
        public int SwRevision { get; private set; }
        public int FirmwareCrc { get; private set; }
        public double CrankLength { get; private set; }
        /// <summary>What a manual calibration measures.</summary>
        public int ZeroOffset { get; private set; }
        public int Rssi { get; private set; }
        /// <summary>The ANT device number: the low 16 bits of the serial.</summary>
        public ushort DeviceNumber { get { return (ushort)Serial; } }
        public byte AntTransmissionType { get; private set; }
        public byte[] AntNetworkKey { get; private set; }
        public SimPeripheral Peripheral { get; private set; }

        public override bool IsOn { get { return base.IsOn && DateTime.Now >= reboot_until; } }
        public bool RawMode { get { lock (sync) return RawModeActive(); } }
        public bool DownloadMode { get { lock (sync) return download_mode; } }
        public int FirmwareState { get { lock (sync) return fw_state; } }

        /// <summary>Opens a radio link to the meter (an ANT channel that found it).</summary>
        public SimMeterLink OpenLink()
        {
            return new SimMeterLink(this);
        }

        static bool IsINpower(int model)
        {
            return model == 114 || model == 300;
        }

        // ------------------------------------------------------------------ pages

        internal byte[] NextPage(SimMeterLink link, bool raw_pages)
        {
            lock (sync)
            {
                Sync(link);
                if (link.replies.Count > 0)
                    return link.replies.Dequeue();
                int k = link.sequence++;
                if (download_mode)
                    return (k % 3 == 0) ? FirmwarePage() : (k % 3 == 1) ? ProductPage() : ManufacturerPage();
                if (raw_pages && RawModeActive())
                    return RawPage(link);
                if (k % 16 == 0)
                    return ProductPage();
                if (k % 16 == 1)
                    return ManufacturerPage();
                if (k % 32 == 8)
                    return BatteryPage();
                return (k % 2 == 0) ? PowerPage(link) : TorquePage(link);
            }
        }

        /// <summary>A 20-byte raw-data frame (three records), or null when raw data is off.</summary>
        internal byte[] NextFastFrame(SimMeterLink link)
        {
            lock (sync)
            {
                if (!RawModeActive())
                    return null;
                byte[] frame = new byte[20];
                frame[0] = link.frame_counter++;
                for (int r = 0; r < 3; r++)
                {
                    byte[] page = RawPage(link);
                    frame[1] |= (byte)((page[0] - 0xF2) << (4 - 2 * r));
                    Array.Copy(page, 2, frame, 2 + 6 * r, 6);
                }
                return frame;
            }
        }

        /// <summary>Bluetooth: ff01 pages at 4 Hz, and ff04 frames of three records while raw data is on.</summary>
        int Pump(SimConnection connection, SimMeterLink link)
        {
            int now = Environment.TickCount;
            if (connection.IsSubscribed(receive) && now - link.next_page >= 0)
            {
                connection.Notify(receive, NextPage(link, false));
                link.next_page = now + BLE_PAGE_PERIOD_MSEC;
            }
            int wait = Math.Max(0, link.next_page - now);
            if (connection.IsSubscribed(receive_fast) && RawMode)
            {
                if (now - link.next_frame >= 0)
                {
                    byte[] frame = NextFastFrame(link);
                    if (frame != null)
                        connection.Notify(receive_fast, frame);
                    link.next_frame = now + 3000 / raw_fast;
                }
                wait = Math.Min(wait, Math.Max(0, link.next_frame - now));
            }
            return wait;
        }

        void Sync(SimMeterLink link)
        {
            // After a reboot every link starts again with the identity pages.
            if (link.boot != boot)
            {
                link.boot = boot;
                link.sequence = 0;
                link.replies.Clear();
                link.burst.Clear();
            }
        }

        bool RawModeActive()
        {
            if (raw_mode && DateTime.Now > raw_until)
                raw_mode = false;
            return raw_mode;
        }

        SimSample CurrentSample()
        {
            return Sim.Ride.Now ?? new SimSample(0, new string[0], new string[0]);
        }

        byte[] ProductPage()
        {
            return new byte[] { 0x50, 0xFF, 0xFF, (byte)HwRevision, (byte)Manufacturer, (byte)(Manufacturer >> 8), (byte)Model, (byte)(Model >> 8) };
        }

        byte[] ManufacturerPage()
        {
            return new byte[] { 0x51, 0xFF, (byte)(SwRevision % 100), (byte)(SwRevision / 100), (byte)Serial, (byte)(Serial >> 8), (byte)(Serial >> 16), (byte)(Serial >> 24) };
        }

        byte[] BatteryPage()
        {
            double? volts = CurrentSample().Battery;
            int operating_time = (int)(Sim.Ride.Seconds / 2); // 2-second resolution
            int status = volts == null ? 7 : volts >= 3.8 ? 1 : volts >= 3.6 ? 2 : volts >= 3.4 ? 3 : volts >= 3.2 ? 4 : 5;
            byte fraction = volts == null ? (byte)0xFF : (byte)((volts.Value - Math.Floor(volts.Value)) * 256);
            int whole = volts == null ? 0x0F : (int)Math.Floor(volts.Value) & 0x0F;
            return new byte[] { 0x52, 0xFF, 0xFF, (byte)operating_time, (byte)(operating_time >> 8), (byte)(operating_time >> 16), fraction, (byte)(0x80 | (status << 4) | whole) };
        }

        byte[] PowerPage(SimMeterLink link)
        {
            SimSample sample = CurrentSample();
            int power = (int)Math.Round(sample.Power ?? 0);
            link.event_count++;
            link.accumulated_power += (ushort)power;
            byte balance = sample.Balance == null ? (byte)0xFF : (byte)(0x80 | (int)Clamp(Math.Round(sample.Balance.Value), 0, 100));
            return new byte[] { 0x10, link.event_count, balance, Byte(sample.Cadence, 1), (byte)link.accumulated_power, (byte)(link.accumulated_power >> 8), (byte)power, (byte)(power >> 8) };
        }

        byte[] TorquePage(SimMeterLink link)
        {
            SimSample sample = CurrentSample();
            byte right_smoothness;
            // INpower carries the OCA in byte 5 as 45 + value / 2 degrees (0 = none); the others
            // the right pedal smoothness (0xFE: the left value is the combined one).
            if (IsINpower(Model))
                right_smoothness = sample.Oca == null ? (byte)0 : (byte)Clamp(Math.Round((sample.Oca.Value - 45) * 2), 1, 254);
            else if (sample.PedalSmoothnessRight == null && sample.PedalSmoothnessLeft != null)
                right_smoothness = 0xFE;
            else
                right_smoothness = Byte(sample.PedalSmoothnessRight, 2);
            int oca = sample.Oca == null ? 0xFFFF : (int)Math.Round(sample.Oca.Value * 2);
            return new byte[] { 0x13, link.event_count, Byte(sample.TorqueEffectivenessLeft, 2), Byte(sample.TorqueEffectivenessRight, 2),
                                Byte(sample.PedalSmoothnessLeft, 2), right_smoothness, (byte)oca, (byte)(oca >> 8) };
        }

        byte[] CrankPage()
        {
            return new byte[] { 0x02, 0x01, 0xFF, 0xFF, (byte)Math.Round((CrankLength - 110) * 2), (byte)(crank_length_set ? 0x02 : 0x01), 0x00, 0xFF };
        }

        byte[] FirmwarePage()
        {
            return new byte[] { 0xF1, 0x01, (byte)fw_state, (byte)(SwRevision % 100), (byte)(SwRevision / 100), (byte)FirmwareCrc, (byte)(FirmwareCrc >> 8), 0x00 };
        }

        static byte[] ParameterPage(byte reply, int id, int value)
        {
            return new byte[] { 0x01, reply, (byte)id, (byte)(id >> 8), (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        }

        /// <summary>Raw record i of this raw-data run: F3 and F4 once per slow period, F2 in between.</summary>
        byte[] RawPage(SimMeterLink link)
        {
            if (link.raw_start != raw_start)
            {
                link.raw_start = raw_start;
                link.raw_t0 = Sim.Ride.Seconds;
                link.raw_index = 0;
            }
            long i = link.raw_index++;
            double t = link.raw_t0 + (double)i / raw_fast;
            int ratio = Math.Max(1, raw_fast / raw_slow);
            int pos = (int)(i % ratio);
            byte id = pos == 0 ? ((ratio > 1 || i % 2 == 0) ? (byte)0xF3 : (byte)0xF4) : pos == 1 ? (byte)0xF4 : (byte)0xF2;
            byte id1 = raw_ids[2 * (id - 0xF2)], id2 = raw_ids[2 * (id - 0xF2) + 1];
            ushort value1 = RawValue(id1, t), value2 = RawValue(id2, t);
            return new byte[] { id, (byte)i, id1, (byte)value1, (byte)(value1 >> 8), id2, (byte)value2, (byte)(value2 >> 8) };
        }

        ushort RawValue(byte id, double t)
        {
            KeyValuePair<string, double> quantity;
            if (!raw_quantities.TryGetValue(id, out quantity))
                return 0;
            return unchecked((ushort)(int)Math.Round(Clamp(Quantity(quantity.Key, t) * quantity.Value, short.MinValue, ushort.MaxValue)));
        }

        /// <summary>
        /// angle: crank angle, degrees; torque (torque_left, torque_right): the torque at that angle,
        /// N m, peaking at 90 degrees for the left leg and 270 for the right; any other name: the
        /// ride's column of that name.
        /// </summary>
        double Quantity(string name, double t)
        {
            SimSample sample = Sim.Ride.SampleAt(t) ?? CurrentSample();
            double angle = CrankAngle(t);
            switch (name)
            {
                case "angle":
                    return angle;
                case "torque":
                case "torque_left":
                case "torque_right":
                    double cadence = sample.Cadence ?? 0;
                    if (cadence <= 0)
                        return 0;
                    bool left = angle < 180;
                    if ((name == "torque_left" && !left) || (name == "torque_right" && left))
                        return 0;
                    double right_share = sample.Balance ?? 50;
                    double mean_torque = (sample.Power ?? 0) / (2 * Math.PI * cadence / 60);
                    return mean_torque * (1 - Math.Cos(2 * angle * Math.PI / 180)) * (left ? 100 - right_share : right_share) / 50;
                default:
                    return sample[name] ?? 0;
            }
        }

        double CrankAngle(double t)
        {
            int count = revolutions.Length - 1;
            if (count == 0)
                return 0;
            long second = (long)Math.Floor(t);
            double laps = Math.Floor((double)second / count);
            int index = (int)(second - (long)laps * count);
            double revs = laps * revolutions[count] + revolutions[index] + (Sim.Ride.Samples[index].Cadence ?? 0) / 60.0 * (t - second);
            return (revs - Math.Floor(revs)) * 360;
        }

        static double Clamp(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        static byte Byte(double? value, double scale)
        {
            return value == null ? (byte)0xFF : (byte)Clamp(Math.Round(value.Value * scale), 0, 254);
        }

        // ------------------------------------------------------------------ commands

        /// <summary>An 8-byte command (ANT acknowledged data, Bluetooth ff02).</summary>
        internal void Command(SimMeterLink link, byte[] d)
        {
            if (d == null || d.Length != 8)
                return;
            lock (sync)
            {
                Sync(link);
                if (d[0] == 0xF0)
                {
                    // Addressed to this meter's device number, or to any (0).
                    int serial = d[2] | (d[3] << 8);
                    if (serial != 0 && serial != DeviceNumber)
                        return;
                    switch (d[1])
                    {
                        case 0x01: // reset
                            raw_mode = false;
                            download_mode = false;
                            reboot_until = DateTime.Now.AddMilliseconds(REBOOT_MSEC);
                            boot++;
                            break;
                        case 0x02: // enter firmware download
                            download_mode = true;
                            fw_state = 1;
                            fw_next_block = 0;
                            link.replies.Enqueue(FirmwarePage());
                            break;
                        case 0x03: // start raw data: duration (min), fast and slow rates
                            if (d[5] == 0 || d[6] == 0 || d[5] % d[6] != 0)
                                break;
                            raw_fast = d[5];
                            raw_slow = d[6];
                            raw_until = (d[4] == 0 || d[4] == 0xFF) ? DateTime.MaxValue : DateTime.Now.AddMinutes(d[4]);
                            raw_mode = true;
                            raw_start++;
                            break;
                        case 0x04: // raw data ids: fast 1, fast 2, slow 1, slow 2
                            Array.Copy(d, 4, raw_ids, 0, 4);
                            break;
                        case 0x05: // raw data ids: slow 1 to 4
                            Array.Copy(d, 4, raw_ids, 2, 4);
                            break;
                        case 0x06: // stop raw data
                            raw_mode = false;
                            break;
                        case 0x07: // get id
                            link.replies.Enqueue(ProductPage());
                            link.replies.Enqueue(ManufacturerPage());
                            break;
                    }
                }
                else if (download_mode)
                {
                    // The loader takes only the F0 commands.
                }
                else if (d[0] == 0x01)
                {
                    int id = d[2] | (d[3] << 8);
                    int value;
                    if (d[1] == 0xAA) // manual calibration: the first request readies it (1000), the next one measures
                    {
                        int cal_data = calibration_ready ? ZeroOffset : 1000;
                        if (calibration_ready) // a meter keeps what it measured as its GaugeOffset (parameter 1)
                            parameters[1] = ZeroOffset;
                        calibration_ready = !calibration_ready;
                        link.replies.Enqueue(new byte[] { 0x01, 0xAC, 0xFF, 0xFF, 0xFF, 0xFF, (byte)cal_data, (byte)(cal_data >> 8) });
                    }
                    else if (d[1] == 0xBA) // read parameter
                        link.replies.Enqueue(ParameterPage(0xBB, id, parameters.TryGetValue(id, out value) ? value : 0));
                    else if (d[1] == 0xBC) // write parameter
                    {
                        parameters[id] = BitConverter.ToInt32(d, 4);
                        link.replies.Enqueue(ParameterPage(0xBD, id, parameters[id]));
                    }
                }
                else if (d[0] == 0x46) // request a page
                {
                    if (d[6] == 0x02)
                        link.replies.Enqueue(CrankPage());
                    else if (d[6] == 0x50)
                        link.replies.Enqueue(ProductPage());
                    else if (d[6] == 0x51)
                        link.replies.Enqueue(ManufacturerPage());
                    else if (d[6] == 0x52)
                        link.replies.Enqueue(BatteryPage());
                }
                else if (d[0] == 0x02 && d[1] == 0x01) // set crank length, 0.5 mm steps from 110 mm
                {
                    CrankLength = 110 + d[4] * 0.5;
                    crank_length_set = true;
                }
            }
        }

        /// <summary>
        /// A firmware block (ANT burst): block count, block index (0 = header), length of the whole
        /// block, then the payload, all little-endian. The F1 state answers each block: 3 after a
        /// good header, then 2 and 3 in turn, 0 after the last block when size and CRC-16/CCITT-FALSE
        /// match, 101 bad header, 102 bad image, 103 block out of order.
        /// </summary>
        internal void Burst(SimMeterLink link, byte[] d)
        {
            lock (sync)
            {
                Sync(link);
                if (!download_mode || d.Length < 6)
                    return;
                int total = U16(d, 0), index = U16(d, 2), length = Math.Min(U16(d, 4), d.Length);
                byte[] payload = d.Skip(6).Take(length - 6).ToArray();
                if (index == 0)
                {
                    bool valid = payload.Length >= 20 && U16(payload, 0) == Manufacturer && (U16(payload, 2) == Model || (IsINpower(U16(payload, 2)) && IsINpower(Model)))
                                 && (uint)(U16(payload, 4) | (U16(payload, 6) << 16)) == Serial;
                    fw_blocks = total;
                    fw_next_block = 1;
                    fw_image.Clear();
                    if (valid)
                    {
                        fw_new_rev = payload[9] * 100 + payload[8];
                        fw_new_crc = U16(payload, 10);
                        fw_size = U16(payload, 16) | (U16(payload, 18) << 16);
                    }
                    fw_state = valid ? 3 : 101;
                }
                else if (fw_state >= 100)
                {
                    // stays in error until the next header
                }
                else if (index == fw_next_block)
                {
                    fw_image.AddRange(payload);
                    fw_next_block++;
                    if (index < fw_blocks)
                        fw_state = (fw_state == 2) ? 3 : 2;
                    else if (fw_image.Count == fw_size && Crc16(fw_image) == fw_new_crc)
                    {
                        fw_state = 0;
                        SwRevision = fw_new_rev;
                        FirmwareCrc = fw_new_crc;
                    }
                    else
                        fw_state = 102;
                }
                else if (index == fw_next_block - 1 && fw_state != 0)
                    fw_state = (fw_state == 2) ? 3 : 2; // the same block again
                else
                    fw_state = 103;
                link.replies.Enqueue(FirmwarePage());
            }
        }

        /// <summary>Bluetooth ff03: 18-byte frames [frame count][frame index from 1][16 bytes] that make up one block.</summary>
        internal void BurstFrame(SimMeterLink link, byte[] frame)
        {
            lock (sync)
            {
                if (frame.Length != 18)
                    return;
                if (frame[1] == 1)
                    link.burst.Clear();
                if (frame[1] != link.burst.Count / 16 + 1)
                {
                    link.burst.Clear();
                    return;
                }
                link.burst.AddRange(frame.Skip(2));
                if (frame[1] == frame[0])
                {
                    Burst(link, link.burst.ToArray());
                    link.burst.Clear();
                }
            }
        }

        static int U16(byte[] d, int i)
        {
            return d[i] | (d[i + 1] << 8);
        }

        /// <summary>CRC-16/CCITT-FALSE: polynomial 0x1021, initial 0xFFFF, no reflection, no final XOR.</summary>
        static int Crc16(IEnumerable<byte> data)
        {
            int crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b << 8;
                for (int bit = 0; bit < 8; bit++)
                    crc = ((crc & 0x8000) != 0) ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return crc;
        }
    }

    /// <summary>
    /// One radio link to the meter: its page sequence, event counters and pending replies. A reply
    /// goes out on the link the command came from, before the next regular page.
    /// </summary>
    public sealed class SimMeterLink
    {
        readonly SimPowerMeter meter;
        internal readonly Queue<byte[]> replies = new Queue<byte[]>();
        internal readonly List<byte> burst = new List<byte>();
        internal int boot, sequence, raw_start, next_page, next_frame;
        internal byte event_count, frame_counter;
        internal ushort accumulated_power;
        internal double raw_t0;
        internal long raw_index;

        internal SimMeterLink(SimPowerMeter meter)
        {
            this.meter = meter;
            next_page = next_frame = Environment.TickCount;
        }

        /// <summary>The next 8-byte broadcast page: a pending reply, else the regular sequence (raw data pages while raw data is on).</summary>
        public byte[] NextPage()
        {
            return meter.NextPage(this, true);
        }

        /// <summary>An 8-byte command (acknowledged data).</summary>
        public void Command(byte[] data)
        {
            meter.Command(this, data);
        }

        /// <summary>A burst transfer: one firmware block.</summary>
        public void Burst(byte[] data)
        {
            meter.Burst(this, data);
        }
    }
}
