// Stand-in for Mono.Android's Android.Bluetooth: a Bluetooth LE central that reaches the simulated peripherals of stubs/SimDevices.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Content;
using Java.Util;
using SimDevices;

namespace Android.Bluetooth
{
    /// <summary>The named statuses; a lost link reports 8 (supervision timeout) and a failed connect 133 (GATT_ERROR).</summary>
    public enum GattStatus
    {
        /// <summary>
        /// Only Success and Failure are named in this stub. The Mono.Android enum also names other
        /// statuses, such as read or write not permitted, which here appear only as cast numbers
        /// like 8 and 133.
        /// </summary>
        Success = 0,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    [Flags]
    public enum GattProperty
    {
        Broadcast = 0x01,
        Read = 0x02,
        WriteNoResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20,
    }

    public enum GattWriteType
    {
        NoResponse = 1,
        Default = 2,
    }

    public sealed class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager()
        {
            Adapter = new BluetoothAdapter();
        }

        public BluetoothAdapter Adapter { get; private set; }
    }

    /// <summary>The radio. An LE scan reports every advertising peripheral every 250 ms on a scan thread of its own.</summary>
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        const int ADVERTISING_INTERVAL_MSEC = 250;

        readonly Dictionary<SimPeripheral, BluetoothDevice> devices = new Dictionary<SimPeripheral, BluetoothDevice>();
        readonly Dictionary<ILeScanCallback, CancellationTokenSource> scans = new Dictionary<ILeScanCallback, CancellationTokenSource>();

        public interface ILeScanCallback
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }

        internal BluetoothAdapter()
        {
        }

        /// <summary>
        /// This is always true in this stub. On Android it is false while the Bluetooth radio is
        /// switched off.
        /// </summary>
        public bool IsEnabled { get { return true; } }

        /// <summary>Scans for peripherals advertising one of the services (any, for none); false while this callback already scans.</summary>
        public bool StartLeScan(UUID[] serviceUuids, ILeScanCallback callback)
        {
            Guid[] services = (serviceUuids ?? new UUID[0]).Select(u => u.Guid).ToArray();
            CancellationTokenSource scan = new CancellationTokenSource();
            lock (scans)
            {
                if (scans.ContainsKey(callback))
                    return false;
                scans[callback] = scan;
            }
            new Thread(() =>
            {
                while (!scan.IsCancellationRequested)
                {
                    foreach (SimPeripheral sim in Sim.Scan(services))
                    {
                        if (scan.IsCancellationRequested)
                            break;
                        try
                        {
                            callback.OnLeScan(GetDevice(sim), sim.Rssi, ScanRecord(sim));
                        }
                        catch (Exception ex)
                        {
                            Console.Error.WriteLine("BluetoothAdapter: " + ex);
                        }
                    }
                    scan.Token.WaitHandle.WaitOne(ADVERTISING_INTERVAL_MSEC);
                }
            }) { Name = "BluetoothAdapter LE scan", IsBackground = true }.Start();
            return true;
        }

        public void StopLeScan(ILeScanCallback callback)
        {
            lock (scans)
            {
                CancellationTokenSource scan;
                if (scans.TryGetValue(callback, out scan))
                {
                    scan.Cancel();
                    scans.Remove(callback);
                }
            }
        }

        /// <summary>The one BluetoothDevice of a simulated peripheral.</summary>
        BluetoothDevice GetDevice(SimPeripheral sim)
        {
            lock (devices)
            {
                BluetoothDevice device;
                if (!devices.TryGetValue(sim, out device))
                    devices[sim] = device = new BluetoothDevice(sim);
                return device;
            }
        }

        /// <summary>The advertising data: flags, the advertised service UUIDs (16-bit where they can be) and the complete local name.</summary>
        static byte[] ScanRecord(SimPeripheral sim)
        {
            List<byte> record = new List<byte> { 2, 0x01, 0x06 };
            foreach (Guid service in sim.AdvertisedServices)
            {
                string hex = service.ToString("N");
                bool is_short = hex.StartsWith("0000") && hex.EndsWith("00001000800000805f9b34fb");
                record.Add((byte)((is_short ? 2 : 16) + 1));
                record.Add((byte)(is_short ? 0x03 : 0x07));
                for (int i = 0; i < (is_short ? 2 : 16); i++)
                    record.Add(Convert.ToByte(hex.Substring((is_short ? 8 : 32) - 2 * i - 2, 2), 16));
            }
            byte[] name = Encoding.UTF8.GetBytes(sim.Name);
            record.Add((byte)(name.Length + 1));
            record.Add(0x09);
            record.AddRange(name);
            return record.ToArray();
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal readonly SimPeripheral sim;

        internal BluetoothDevice(SimPeripheral sim)
        {
            this.sim = sim;
        }

        public string Name { get { return sim.Name; } }
        /// <summary>"XX:XX:XX:XX:XX:XX".</summary>
        public string Address { get { return sim.Address; } }

        /// <summary>A new GATT client. With autoConnect it connects whenever the device is on, else it fails at once while the device is off.</summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            return new BluetoothGatt(this, autoConnect, callback);
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }

        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
        }

        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
        }
    }

    /// <summary>
    /// A GATT client. Its callbacks run one at a time on a thread of its own, as Android's binder
    /// thread runs them; the operations return at once and report through the callback. A lost
    /// link is reported as Disconnected with status 8; with autoConnect the client then waits for
    /// the device again until it is closed.
    /// </summary>
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        const int RETRY_MSEC = 250;
        const GattStatus GATT_CONN_TIMEOUT = (GattStatus)8;
        const GattStatus GATT_ERROR = (GattStatus)133;

        readonly object sync = new object();
        readonly BluetoothDevice device;
        readonly bool auto_connect;
        readonly BluetoothGattCallback callback;
        readonly BlockingCollection<Action> callbacks = new BlockingCollection<Action>();
        readonly HashSet<SimGattCharacteristic> notifying = new HashSet<SimGattCharacteristic>();
        volatile SimConnection connection;
        volatile bool connect_pending = true;
        volatile bool closed;
        volatile BluetoothGattService[] services = new BluetoothGattService[0];

        internal BluetoothGatt(BluetoothDevice device, bool auto_connect, BluetoothGattCallback callback)
        {
            this.device = device;
            this.auto_connect = auto_connect;
            this.callback = callback;
            new Thread(Run) { Name = "BluetoothGatt " + device.Name, IsBackground = true }.Start();
        }

        /// <summary>The services of the last discovery.</summary>
        public IList<BluetoothGattService> Services { get { return services; } }

        public bool DiscoverServices()
        {
            SimConnection link = connection;
            if (link == null)
                return false;
            Post(() =>
            {
                if (connection != link)
                    return;
                services = link.Peripheral.Services.Select(s => new BluetoothGattService(s)).ToArray();
                callback.OnServicesDiscovered(this, GattStatus.Success);
            });
            return true;
        }

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if ((characteristic.Properties & GattProperty.Read) == 0)
                return false;
            return Perform(link => characteristic.SetValue(link.Read(characteristic.sim)),
                           status => callback.OnCharacteristicRead(this, characteristic, status));
        }

        /// <summary>Writes the characteristic's value; OnCharacteristicWrite follows either write type.</summary>
        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            byte[] value = characteristic.GetValue();
            if ((characteristic.Properties & (GattProperty.Write | GattProperty.WriteNoResponse)) == 0 || value == null)
                return false;
            value = (byte[])value.Clone();
            // The characteristic's WriteType is never looked at here, so both write types take the
            // same path. On Android the write type decides whether the peripheral is asked for a
            // response.
            return Perform(link => link.Write(characteristic.sim, value),
                           status => callback.OnCharacteristicWrite(this, characteristic, status));
        }

        /// <summary>Turns the delivery of the characteristic's notifications to this client on or off.</summary>
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (notifying)
            {
                if (enable)
                    notifying.Add(characteristic.sim);
                else
                    notifying.Remove(characteristic.sim);
            }
            // This always returns true in this stub. Android returns false when the client is not
            // registered with the Bluetooth service.
            return true;
        }

        /// <summary>Writing the configuration descriptor turns the peripheral's notifications or indications on or off.</summary>
        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            byte[] value = descriptor.value;
            if (value == null || value.Length == 0)
                return false;
            bool enable = (value[0] & 0x03) != 0;
            // No callback follows a descriptor write here, since the stub's callback class has no
            // OnDescriptorWrite. Android reports onDescriptorWrite with the status of the write.
            return Perform(link => link.Subscribe(descriptor.Characteristic.sim, enable), status => { });
        }

        /// <summary>Drops the link (reported as Disconnected) or gives up a pending connect.</summary>
        public void Disconnect()
        {
            SimConnection link;
            lock (sync)
            {
                connect_pending = false;
                link = connection;
                connection = null;
            }
            if (link == null)
                return;
            link.Close();
            Post(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));
        }

        /// <summary>Releases the client: no more callbacks.</summary>
        public void Close()
        {
            SimConnection link;
            lock (sync)
            {
                closed = true;
                connect_pending = false;
                link = connection;
                connection = null;
            }
            if (link != null)
                link.Close();
        }

        void Post(Action action)
        {
            if (!closed)
                callbacks.Add(action);
        }

        /// <summary>Runs the operation on the callback thread, then its callback with its status.</summary>
        bool Perform(Action<SimConnection> operation, Action<GattStatus> done)
        {
            // Operations queue here, so a second one may start before the first reports. Android's
            // client refuses a new read or write, returning false, while one is still outstanding.
            SimConnection link = connection;
            if (link == null)
                return false;
            Post(() =>
            {
                GattStatus status = GattStatus.Success;
                try
                {
                    if (connection != link)
                        throw new InvalidOperationException("not connected");
                    operation(link);
                }
                catch (InvalidOperationException)
                {
                    status = GattStatus.Failure;
                }
                done(status);
            });
            return true;
        }

        void Run()
        {
            while (!closed)
            {
                Action action;
                if (callbacks.TryTake(out action, RETRY_MSEC) && !closed)
                    Invoke(action);
                if (connect_pending && !closed)
                    Invoke(TryConnect);
            }
        }

        static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("BluetoothGatt: " + ex);
            }
        }

        void TryConnect()
        {
            SimConnection link = device.sim.Connect();
            lock (sync)
            {
                if (!connect_pending || closed)
                {
                    if (link != null)
                        link.Close();
                    return;
                }
                connect_pending = auto_connect && link == null;
                connection = link;
            }
            if (link == null)
            {
                // Without autoConnect, a connect fails at once here when the peripheral is off. On
                // Android a direct connect keeps trying until a timeout before it reports 133.
                if (!auto_connect)
                    callback.OnConnectionStateChange(this, GATT_ERROR, ProfileState.Disconnected);
                return;
            }
            link.Notified += (characteristic, value) => Post(() => OnNotified(link, characteristic, value));
            link.Lost += (sender, e) => Post(() =>
            {
                lock (sync)
                {
                    if (connection != link)
                        return;
                    connection = null;
                    connect_pending = auto_connect;
                }
                callback.OnConnectionStateChange(this, GATT_CONN_TIMEOUT, ProfileState.Disconnected);
            });
            callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected);
        }

        void OnNotified(SimConnection link, SimGattCharacteristic sim_characteristic, byte[] value)
        {
            if (connection != link)
                return;
            lock (notifying)
                if (!notifying.Contains(sim_characteristic))
                    return;
            foreach (BluetoothGattService service in services)
                foreach (BluetoothGattCharacteristic characteristic in service.Characteristics)
                    if (characteristic.sim == sim_characteristic)
                    {
                        characteristic.SetValue(value);
                        callback.OnCharacteristicChanged(this, characteristic);
                    }
        }
    }

    public sealed class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(SimGattService sim)
        {
            Uuid = new UUID(sim.Uuid);
            Characteristics = sim.Characteristics.Select(c => new BluetoothGattCharacteristic(this, c)).ToArray();
        }

        public UUID Uuid { get; private set; }
        public IList<BluetoothGattCharacteristic> Characteristics { get; private set; }
    }

    public sealed class BluetoothGattCharacteristic : Java.Lang.Object
    {
        internal readonly SimGattCharacteristic sim;
        volatile byte[] value;

        internal BluetoothGattCharacteristic(BluetoothGattService service, SimGattCharacteristic sim)
        {
            this.sim = sim;
            Service = service;
            Uuid = new UUID(sim.Uuid);
            Properties = (GattProperty)sim.Properties;
            WriteType = (Properties & GattProperty.Write) == 0 && (Properties & GattProperty.WriteNoResponse) != 0 ? GattWriteType.NoResponse : GattWriteType.Default;
            Descriptors = (Properties & (GattProperty.Notify | GattProperty.Indicate)) != 0
                ? new[] { new BluetoothGattDescriptor(this) }
                : new BluetoothGattDescriptor[0];
        }

        public BluetoothGattService Service { get; private set; }
        public UUID Uuid { get; private set; }
        public GattProperty Properties { get; private set; }
        public GattWriteType WriteType { get; set; }
        public IList<BluetoothGattDescriptor> Descriptors { get; private set; }

        /// <summary>The descriptor with this UUID, or null; the one descriptor here is the client configuration (0x2902).</summary>
        public BluetoothGattDescriptor GetDescriptor(UUID uuid)
        {
            return uuid.Guid == new Guid("00002902-0000-1000-8000-00805f9b34fb") && Descriptors.Count > 0 ? Descriptors[0] : null;
        }

        /// <summary>The last value read, notified or set.</summary>
        public byte[] GetValue()
        {
            return value;
        }

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }

    /// <summary>The Client Characteristic Configuration descriptor (0x2902), the one descriptor of a notifying characteristic.</summary>
    public sealed class BluetoothGattDescriptor : Java.Lang.Object
    {
        internal volatile byte[] value;

        internal BluetoothGattDescriptor(BluetoothGattCharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        internal BluetoothGattCharacteristic Characteristic { get; private set; }

        public static IList<byte> EnableNotificationValue { get { return new byte[] { 0x01, 0x00 }; } }
        public static IList<byte> EnableIndicationValue { get { return new byte[] { 0x02, 0x00 }; } }

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }
}
