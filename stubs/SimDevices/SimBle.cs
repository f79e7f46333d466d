// Stand-in for the Bluetooth LE radio of the simulated devices: peripherals and their GATT, the same for every host stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace SimDevices
{
    /// <summary>GATT characteristic properties, with the Bluetooth bit values.</summary>
    [Flags]
    public enum GattProperties
    {
        None = 0,
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20,
    }

    public static class BleUuid
    {
        /// <summary>A 16-bit Bluetooth id on the Bluetooth base UUID.</summary>
        public static Guid FromShort(ushort id)
        {
            return new Guid(string.Format("0000{0:x4}-0000-1000-8000-00805f9b34fb", id));
        }

        public static readonly Guid DeviceInformation = FromShort(0x180A);
        public static readonly Guid ModelNumber = FromShort(0x2A24);
        public static readonly Guid SerialNumber = FromShort(0x2A25);
        public static readonly Guid HeartRate = FromShort(0x180D);
        public static readonly Guid HeartRateMeasurement = FromShort(0x2A37);
        public static readonly Guid CyclingPower = FromShort(0x1818);
        public static readonly Guid MeterService = new Guid("7943a894-e209-47d5-8061-ecf31eedd632");
        /// <summary>ff01: 8-byte pages, notified.</summary>
        public static readonly Guid MeterReceive = new Guid("7943ff01-e209-47d5-8061-ecf31eedd632");
        /// <summary>ff02: 8-byte commands, written with response.</summary>
        public static readonly Guid MeterCommand = new Guid("7943ff02-e209-47d5-8061-ecf31eedd632");
        /// <summary>ff03: 18-byte burst frames, written without response.</summary>
        public static readonly Guid MeterBurst = new Guid("7943ff03-e209-47d5-8061-ecf31eedd632");
        /// <summary>ff04: 20-byte raw-data frames, notified.</summary>
        public static readonly Guid MeterReceiveFast = new Guid("7943ff04-e209-47d5-8061-ecf31eedd632");
    }

    public sealed class SimGattCharacteristic
    {
        internal Func<SimConnection, byte[]> OnRead;
        internal Action<SimConnection, byte[]> OnWrite;

        public SimGattCharacteristic(Guid uuid, GattProperties properties)
        {
            Uuid = uuid;
            Properties = properties;
        }

        public Guid Uuid { get; private set; }
        public GattProperties Properties { get; private set; }
        public SimGattService Service { get; internal set; }
    }

    public sealed class SimGattService
    {
        readonly List<SimGattCharacteristic> characteristics;

        public SimGattService(Guid uuid, params SimGattCharacteristic[] characteristics)
        {
            Uuid = uuid;
            this.characteristics = characteristics.ToList();
            foreach (SimGattCharacteristic characteristic in characteristics)
                characteristic.Service = this;
        }

        /// <summary>Device Information 0x180A: model number 0x2A24 and serial number 0x2A25 as UTF-8 text.</summary>
        internal static SimGattService DeviceInformation(string model, string serial)
        {
            SimGattCharacteristic model_number = new SimGattCharacteristic(BleUuid.ModelNumber, GattProperties.Read) { OnRead = c => Encoding.UTF8.GetBytes(model) };
            SimGattCharacteristic serial_number = new SimGattCharacteristic(BleUuid.SerialNumber, GattProperties.Read) { OnRead = c => Encoding.UTF8.GetBytes(serial) };
            return new SimGattService(BleUuid.DeviceInformation, model_number, serial_number);
        }

        public Guid Uuid { get; private set; }
        public SimPeripheral Peripheral { get; internal set; }
        public IReadOnlyList<SimGattCharacteristic> Characteristics { get { return characteristics; } }

        public SimGattCharacteristic GetCharacteristic(Guid uuid)
        {
            return characteristics.FirstOrDefault(c => c.Uuid == uuid);
        }
    }

    /// <summary>
    /// A Bluetooth LE peripheral. It advertises while its device is on. A host stand-in scans with
    /// Sim.Scan, connects with Connect and works through the SimConnection it gets. A thread of its
    /// own sends the notifications in real time and drops every link when the device goes off.
    /// </summary>
    public sealed class SimPeripheral
    {
        readonly List<SimConnection> connections = new List<SimConnection>();
        readonly List<SimGattService> services;
        readonly Func<SimConnection, object> open_state;
        readonly Func<SimConnection, object, int> pump;

        /// <param name="open_state">Makes the device's state for a new link.</param>
        /// <param name="pump">Sends what a link is due; returns the milliseconds until it is due again.</param>
        internal SimPeripheral(SimDevice device, string name, string address, int rssi, Guid[] advertised_services, SimGattService[] services,
                               Func<SimConnection, object> open_state, Func<SimConnection, object, int> pump)
        {
            Device = device;
            Name = name;
            Address = address;
            AddressValue = Convert.ToUInt64(address.Replace(":", ""), 16);
            Identifier = new Guid("00000000-0000-0000-0000-" + AddressValue.ToString("x12"));
            Rssi = rssi;
            AdvertisedServices = advertised_services;
            this.services = services.ToList();
            foreach (SimGattService service in services)
                service.Peripheral = this;
            this.open_state = open_state;
            this.pump = pump;
            new Thread(Run) { Name = "SimPeripheral " + name, IsBackground = true }.Start();
        }

        public SimDevice Device { get; private set; }
        public string Name { get; private set; }
        /// <summary>"XX:XX:XX:XX:XX:XX".</summary>
        public string Address { get; private set; }
        /// <summary>The address as a 48-bit number.</summary>
        public ulong AddressValue { get; private set; }
        /// <summary>A fixed id for hosts that name peripherals by UUID rather than address.</summary>
        public Guid Identifier { get; private set; }
        /// <summary>Signal strength, dBm.</summary>
        public int Rssi { get; private set; }
        public IReadOnlyList<Guid> AdvertisedServices { get; private set; }
        public IReadOnlyList<SimGattService> Services { get { return services; } }
        public bool IsAdvertising { get { return Device.IsOn; } }

        public SimGattService GetService(Guid uuid)
        {
            return services.FirstOrDefault(s => s.Uuid == uuid);
        }

        /// <summary>Opens a link, or returns null while the device is off.</summary>
        public SimConnection Connect()
        {
            lock (connections)
            {
                if (!Device.IsOn)
                    return null;
                SimConnection connection = new SimConnection(this);
                connection.State = open_state(connection);
                connections.Add(connection);
                return connection;
            }
        }

        internal void Remove(SimConnection connection)
        {
            lock (connections)
                connections.Remove(connection);
        }

        void Run()
        {
            while (true)
            {
                int wait = 100;
                SimConnection[] links;
                lock (connections)
                    links = connections.ToArray();
                foreach (SimConnection link in links)
                {
                    try
                    {
                        if (!Device.IsOn)
                            link.Drop();
                        else
                            wait = Math.Min(wait, pump(link, link.State));
                    }
                    catch (Exception ex)
                    {
                        // A host's handler failed; the device keeps running.
                        Console.Error.WriteLine("SimPeripheral " + Name + ": " + ex);
                    }
                }
                Thread.Sleep(Math.Max(1, wait));
            }
        }
    }

    /// <summary>
    /// One central's link to a peripheral. Notifications of the characteristics it subscribes and
    /// Lost come on the peripheral's thread; a host stand-in passes them on to its own callback
    /// thread. Read and Write run the device at once; on a closed link they throw.
    /// </summary>
    public sealed class SimConnection
    {
        readonly HashSet<SimGattCharacteristic> subscribed = new HashSet<SimGattCharacteristic>();
        volatile bool connected = true;

        internal SimConnection(SimPeripheral peripheral)
        {
            Peripheral = peripheral;
        }

        internal object State;

        public SimPeripheral Peripheral { get; private set; }
        public bool IsConnected { get { return connected; } }

        /// <summary>The link dropped because the device went off (or rebooted). Raised once.</summary>
        public event EventHandler Lost;
        /// <summary>A new value of a subscribed characteristic.</summary>
        public event Action<SimGattCharacteristic, byte[]> Notified;

        public byte[] Read(SimGattCharacteristic characteristic)
        {
            Check(characteristic, GattProperties.Read);
            return characteristic.OnRead(this);
        }

        /// <summary>Writes with or without response alike: the device takes the value at once.</summary>
        public void Write(SimGattCharacteristic characteristic, byte[] value)
        {
            Check(characteristic, GattProperties.Write | GattProperties.WriteWithoutResponse);
            characteristic.OnWrite(this, (byte[])value.Clone());
        }

        /// <summary>Turns notifications (or indications) of the characteristic on or off for this link.</summary>
        public void Subscribe(SimGattCharacteristic characteristic, bool enable)
        {
            Check(characteristic, GattProperties.Notify | GattProperties.Indicate);
            lock (subscribed)
            {
                if (enable)
                    subscribed.Add(characteristic);
                else
                    subscribed.Remove(characteristic);
            }
        }

        public bool IsSubscribed(SimGattCharacteristic characteristic)
        {
            lock (subscribed)
                return subscribed.Contains(characteristic);
        }

        /// <summary>Disconnects on the central's request (no Lost event).</summary>
        public void Close()
        {
            connected = false;
            Peripheral.Remove(this);
        }

        internal void Notify(SimGattCharacteristic characteristic, byte[] value)
        {
            Action<SimGattCharacteristic, byte[]> notified = Notified;
            if (connected && IsSubscribed(characteristic) && notified != null)
                notified(characteristic, value);
        }

        internal void Drop()
        {
            if (!connected)
                return;
            Close();
            EventHandler lost = Lost;
            if (lost != null)
                lost(this, EventArgs.Empty);
        }

        void Check(SimGattCharacteristic characteristic, GattProperties allowed)
        {
            if (!connected)
                throw new InvalidOperationException(Peripheral.Name + " is not connected");
            if (characteristic.Service.Peripheral != Peripheral || (characteristic.Properties & allowed) == 0)
                throw new InvalidOperationException("characteristic " + characteristic.Uuid + " does not allow this");
        }
    }
}
