// Stand-in for the UWP Bluetooth LE API (Windows.Devices.Bluetooth and its Advertisement and GenericAttributeProfile namespaces): a central that reaches the simulated peripherals of stubs/SimDevices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using SimDevices;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothConnectionStatus
    {
        Disconnected = 0,
        Connected = 1,
    }

    public enum BluetoothCacheMode
    {
        Cached = 0,
        Uncached = 1,
    }

    /// <summary>
    /// A peripheral by address. Windows links it when a GATT request needs it and, as for a paired
    /// device, links it again whenever it is back after a loss, until the object is disposed.
    /// Status changes and notified values arrive in order on thread-pool threads.
    /// </summary>
    public sealed class BluetoothLEDevice : IDisposable
    {
        const int LINK_RETRY_MSEC = 100;
        const int CONNECT_TIMEOUT_MSEC = 3000;

        readonly SimPeripheral sim;
        readonly List<GattDeviceService> services;
        readonly object sync = new object();
        readonly object events_sync = new object();
        readonly Timer timer;
        Task events = Task.CompletedTask;
        volatile SimConnection link;
        bool link_wanted;
        bool disposed;

        BluetoothLEDevice(SimPeripheral sim)
        {
            this.sim = sim;
            services = sim.Services.Select(s => new GattDeviceService(this, s)).ToList();
            timer = new Timer(_ => TryLink(), null, LINK_RETRY_MSEC, LINK_RETRY_MSEC);
        }

        /// <summary>The device of a simulated peripheral with this address, or null when there is none.</summary>
        public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
        {
            return new AsyncOperation<BluetoothLEDevice>(() =>
            {
                SimPeripheral peripheral = Sim.Peripherals.FirstOrDefault(p => p.AddressValue == bluetoothAddress);
                return peripheral == null ? null : new BluetoothLEDevice(peripheral);
            });
        }

        public BluetoothConnectionStatus ConnectionStatus
        {
            get
            {
                SimConnection connection = link;
                return connection != null && connection.IsConnected ? BluetoothConnectionStatus.Connected : BluetoothConnectionStatus.Disconnected;
            }
        }

        public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged;

        /// <summary>The services at once (the API before Windows 10 1703); the link comes up shortly after.</summary>
        public IReadOnlyList<GattDeviceService> GattServices
        {
            get
            {
                lock (sync)
                {
                    CheckDisposed();
                    link_wanted = true;
                }
                return services;
            }
        }

        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync()
        {
            return GetGattServicesAsync(BluetoothCacheMode.Cached);
        }

        /// <summary>Links the device first: Unreachable, with no services, when it stays out of reach.</summary>
        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync(BluetoothCacheMode cacheMode)
        {
            // cacheMode is ignored, so the device is always linked first. On Windows, Cached may
            // answer from the services already cached for the device without reaching it.
            return new AsyncOperation<GattDeviceServicesResult>(() => Link() != null
                ? new GattDeviceServicesResult(GattCommunicationStatus.Success, services)
                : new GattDeviceServicesResult(GattCommunicationStatus.Unreachable, new GattDeviceService[0]));
        }

        /// <summary>Closes the link; no more events follow.</summary>
        public void Dispose()
        {
            SimConnection connection;
            lock (sync)
            {
                disposed = true;
                connection = link;
                link = null;
            }
            timer.Dispose();
            if (connection != null)
                connection.Close();
        }

        /// <summary>The link, brought up first if need be; null when the device stays out of reach.</summary>
        internal SimConnection Link()
        {
            lock (sync)
            {
                CheckDisposed();
                link_wanted = true;
            }
            DateTime start = DateTime.Now;
            while (!TryLink())
            {
                if ((DateTime.Now - start).TotalMilliseconds > CONNECT_TIMEOUT_MSEC)
                    return null;
                Thread.Sleep(LINK_RETRY_MSEC);
            }
            return link;
        }

        /// <summary>Brings a wanted link up; true when it is up.</summary>
        bool TryLink()
        {
            lock (sync)
            {
                if (link != null && link.IsConnected)
                    return true;
                if (!link_wanted || disposed)
                    return false;
                SimConnection connection = sim.Connect();
                if (connection == null)
                    return false;
                link = connection;
                connection.Notified += (characteristic, value) => Post(() => OnNotified(connection, characteristic, value));
                connection.Lost += (sender, e) => Post(OnStatusChanged);
            }
            Post(OnStatusChanged);
            return true;
        }

        void OnStatusChanged()
        {
            TypedEventHandler<BluetoothLEDevice, object> handler = ConnectionStatusChanged;
            if (handler != null && !disposed)
                handler(this, null);
        }

        void OnNotified(SimConnection connection, SimGattCharacteristic characteristic, byte[] value)
        {
            if (connection == link)
                services.SelectMany(s => s.Characteristics).First(c => c.sim == characteristic).OnValueChanged(value);
        }

        /// <summary>Runs the event handler on the thread pool after those posted before it.</summary>
        void Post(Action action)
        {
            lock (events_sync)
                events = events.ContinueWith(t =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("BluetoothLEDevice: " + ex);
                    }
                }, TaskScheduler.Default);
        }

        void CheckDisposed()
        {
            if (disposed)
                throw new ObjectDisposedException("BluetoothLEDevice");
        }
    }
}

namespace Windows.Devices.Bluetooth.Advertisement
{
    public sealed class BluetoothLEAdvertisement
    {
        public string LocalName { get; internal set; }
        public IList<Guid> ServiceUuids { get; internal set; }
    }

    public sealed class BluetoothLEAdvertisementReceivedEventArgs
    {
        public BluetoothLEAdvertisement Advertisement { get; internal set; }
        public ulong BluetoothAddress { get; internal set; }
        public short RawSignalStrengthInDBm { get; internal set; }
    }

    /// <summary>Started, it reports each advertising peripheral four times a second, one at a time, on a thread-pool thread.</summary>
    public sealed class BluetoothLEAdvertisementWatcher
    {
        const int ADVERTISING_INTERVAL_MSEC = 250;

        readonly object sync = new object();
        Timer timer;

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

        /// <summary>
        /// Unlike the real watcher, this one has no Status property and no Stopped event. Stop here
        /// only ends the timer.
        /// </summary>
        public void Start()
        {
            lock (sync)
                if (timer == null)
                    timer = new Timer(_ => Advertise(), null, 0, ADVERTISING_INTERVAL_MSEC);
        }

        public void Stop()
        {
            lock (sync)
            {
                if (timer != null)
                    timer.Dispose();
                timer = null;
            }
        }

        void Advertise()
        {
            lock (sync)
            {
                TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> handler = Received;
                if (timer == null || handler == null)
                    return;
                // No advertisement or signal-strength filter exists in this stub, so every
                // peripheral that Sim.Scan gives is reported, as if every received advertisement
                // reached the handler.
                foreach (SimPeripheral peripheral in Sim.Scan())
                    handler(this, new BluetoothLEAdvertisementReceivedEventArgs
                    {
                        Advertisement = new BluetoothLEAdvertisement { LocalName = peripheral.Name, ServiceUuids = peripheral.AdvertisedServices.ToList() },
                        BluetoothAddress = peripheral.AddressValue,
                        RawSignalStrengthInDBm = (short)peripheral.Rssi,
                    });
            }
        }
    }
}

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    [Flags]
    public enum GattCharacteristicProperties
    {
        /// <summary>
        /// This enum carries only some of the real flags. Broadcast (0x01),
        /// AuthenticatedSignedWrites (0x40), ExtendedProperties (0x80), ReliableWrites (0x100) and
        /// WritableAuxiliaries (0x200) are absent, so such bits in a simulated characteristic's
        /// properties come through the cast as unnamed values.
        /// </summary>
        None = 0,
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20,
    }

    public enum GattCommunicationStatus
    {
        Success = 0,
        Unreachable = 1,
        /// <summary>
        /// AccessDenied, which the real enum has as 3, does not exist here, so no request in this
        /// stub can report it.
        /// </summary>
        ProtocolError = 2,
    }

    public enum GattWriteOption
    {
        WriteWithResponse = 0,
        WriteWithoutResponse = 1,
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None = 0,
        Notify = 1,
        Indicate = 2,
    }

    /// <summary>
    /// Like GattReadResult below, this lacks the ProtocolError byte that the real class carries
    /// beside Status.
    /// </summary>
    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
        {
            Status = status;
            Services = services;
        }

        public GattCommunicationStatus Status { get; private set; }
        public IReadOnlyList<GattDeviceService> Services { get; private set; }
    }

    public sealed class GattReadResult
    {
        internal GattReadResult(GattCommunicationStatus status, IBuffer value)
        {
            Status = status;
            Value = value;
        }

        public GattCommunicationStatus Status { get; private set; }
        /// <summary>Null unless the read succeeded.</summary>
        public IBuffer Value { get; private set; }
    }

    public sealed class GattValueChangedEventArgs
    {
        internal GattValueChangedEventArgs(IBuffer characteristicValue, DateTimeOffset timestamp)
        {
            CharacteristicValue = characteristicValue;
            Timestamp = timestamp;
        }

        public IBuffer CharacteristicValue { get; private set; }
        public DateTimeOffset Timestamp { get; private set; }
    }

    /// <summary>A service of the device; once disposed, it and its characteristics take no more requests.</summary>
    public sealed class GattDeviceService : IDisposable
    {
        internal GattDeviceService(Bluetooth.BluetoothLEDevice device, SimGattService sim)
        {
            Device = device;
            Uuid = sim.Uuid;
            Characteristics = sim.Characteristics.Select(c => new GattCharacteristic(this, c)).ToList();
        }

        internal Bluetooth.BluetoothLEDevice Device { get; private set; }
        internal IReadOnlyList<GattCharacteristic> Characteristics { get; private set; }
        internal bool Disposed { get; private set; }

        public Guid Uuid { get; private set; }

        /// <summary>The service's characteristics with this UUID (the API before Windows 10 1703, still there after it).</summary>
        public IReadOnlyList<GattCharacteristic> GetCharacteristics(Guid characteristicUuid)
        {
            CheckDisposed();
            return Characteristics.Where(c => c.Uuid == characteristicUuid).ToList();
        }

        public void Dispose()
        {
            Disposed = true;
        }

        internal void CheckDisposed()
        {
            if (Disposed)
                throw new ObjectDisposedException("GattDeviceService");
        }
    }

    /// <summary>
    /// A characteristic. Each request links the device first if need be: Unreachable when it stays
    /// out of reach, ProtocolError when the characteristic does not allow the request.
    /// </summary>
    public sealed class GattCharacteristic
    {
        internal readonly SimGattCharacteristic sim;
        readonly GattDeviceService service;

        internal GattCharacteristic(GattDeviceService service, SimGattCharacteristic sim)
        {
            this.service = service;
            this.sim = sim;
        }

        public Guid Uuid { get { return sim.Uuid; } }
        public GattCharacteristicProperties CharacteristicProperties { get { return (GattCharacteristicProperties)sim.Properties; } }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        /// <summary>Reads the device in either cache mode.</summary>
        public IAsyncOperation<GattReadResult> ReadValueAsync(Bluetooth.BluetoothCacheMode cacheMode)
        {
            return Request(link => new GattReadResult(GattCommunicationStatus.Success, link.Read(sim).AsBuffer()), status => new GattReadResult(status, null));
        }

        /// <summary>The device takes the value at once with either option.</summary>
        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value, GattWriteOption writeOption)
        {
            byte[] bytes = new byte[value.Length];
            DataReader.FromBuffer(value).ReadBytes(bytes);
            return Request(link =>
            {
                link.Write(sim, bytes);
                return GattCommunicationStatus.Success;
            }, status => status);
        }

        /// <summary>Notify or Indicate subscribes the device's link to the characteristic, None ends that.</summary>
        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            return Request(link =>
            {
                link.Subscribe(sim, clientCharacteristicConfigurationDescriptorValue != GattClientCharacteristicConfigurationDescriptorValue.None);
                return GattCommunicationStatus.Success;
            }, status => status);
        }

        internal void OnValueChanged(byte[] value)
        {
            TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> handler = ValueChanged;
            if (handler != null)
                handler(this, new GattValueChangedEventArgs(value.AsBuffer(), DateTimeOffset.Now));
        }

        IAsyncOperation<T> Request<T>(Func<SimConnection, T> request, Func<GattCommunicationStatus, T> failed)
        {
            service.CheckDisposed();
            return new AsyncOperation<T>(() =>
            {
                SimConnection link = service.Device.Link();
                if (link == null)
                    return failed(GattCommunicationStatus.Unreachable);
                try
                {
                    return request(link);
                }
                catch (InvalidOperationException)
                {
                    return failed(link.IsConnected ? GattCommunicationStatus.ProtocolError : GattCommunicationStatus.Unreachable);
                }
            });
        }
    }
}

namespace Windows.Devices.Enumeration
{
    // Named by a using directive only.
    internal static class NamespaceMarker
    {
    }
}
