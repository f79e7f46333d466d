// Stand-in for Xamarin.Mac's CoreBluetooth: a Bluetooth LE central that reaches the simulated peripherals of stubs/SimDevices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreFoundation;
using Foundation;
using SimDevices;

namespace CoreBluetooth
{
    public enum CBCentralManagerState
    {
        Unknown = 0,
        Resetting = 1,
        Unsupported = 2,
        Unauthorized = 3,
        PoweredOff = 4,
        PoweredOn = 5,
    }

    [Flags]
    public enum CBCharacteristicProperties
    {
        Broadcast = 0x01,
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20,
    }

    public enum CBCharacteristicWriteType
    {
        WithResponse = 0,
        WithoutResponse = 1,
    }

    public class PeripheralConnectionOptions
    {
        public bool? NotifyOnDisconnection { get; set; }
    }

    public class CBUUID : NSObject
    {
        const string BASE_SUFFIX = "-0000-1000-8000-00805f9b34fb";

        CBUUID(Guid uuid)
        {
            Uuid = uuid;
        }

        internal Guid Uuid { get; private set; }

        /// <summary>Takes 4 hex digits (a 16-bit id on the Bluetooth base UUID) or a full UUID.</summary>
        public static CBUUID FromString(string theString)
        {
            // Only a 4-digit string is read as a short id here. An 8-digit 32-bit id, which
            // CoreBluetooth accepts, goes to the Guid constructor and throws a FormatException.
            return new CBUUID(theString.Length == 4 ? new Guid("0000" + theString + BASE_SUFFIX) : new Guid(theString));
        }

        internal static CBUUID FromGuid(Guid uuid)
        {
            return new CBUUID(uuid);
        }

        /// <summary>4 hex digits for a 16-bit id on the Bluetooth base UUID, else the full UUID.</summary>
        public override string ToString()
        {
            string text = Uuid.ToString();
            if (text.StartsWith("0000") && text.EndsWith(BASE_SUFFIX))
                return text.Substring(4, 4).ToUpperInvariant();
            return text.ToUpperInvariant();
        }
    }

    public abstract class CBCentralManagerDelegate : NSObject
    {
        public virtual void ConnectedPeripheral(CBCentralManager central, CBPeripheral peripheral)
        {
        }

        public virtual void DisconnectedPeripheral(CBCentralManager central, CBPeripheral peripheral, NSError error)
        {
        }

        public virtual void DiscoveredPeripheral(CBCentralManager central, CBPeripheral peripheral, NSDictionary advertisementData, NSNumber RSSI)
        {
        }

        public abstract void UpdatedState(CBCentralManager central);
    }

    public abstract class CBPeripheralDelegate : NSObject
    {
        public virtual void DiscoveredService(CBPeripheral peripheral, NSError error)
        {
        }

        public virtual void DiscoveredCharacteristic(CBPeripheral peripheral, CBService service, NSError error)
        {
        }

        public virtual void UpdatedCharacterteristicValue(CBPeripheral peripheral, CBCharacteristic characteristic, NSError error)
        {
        }

        public virtual void WroteCharacteristicValue(CBPeripheral peripheral, CBCharacteristic characteristic, NSError error)
        {
        }
    }

    /// <summary>
    /// The central. Every callback runs on its queue (the main queue when none is given). A scan
    /// reports the advertising peripherals every 250 ms; a connection request stays pending until
    /// the peripheral is on; a lost link is reported through DisconnectedPeripheral.
    /// </summary>
    public class CBCentralManager : NSObject
    {
        const int TICK_MSEC = 250;

        readonly CBCentralManagerDelegate central_delegate;
        readonly DispatchQueue queue;
        readonly Dictionary<SimPeripheral, CBPeripheral> peripherals = new Dictionary<SimPeripheral, CBPeripheral>();
        readonly Timer timer;
        Guid[] scan_services;

        public CBCentralManager(CBCentralManagerDelegate centralDelegate, DispatchQueue queue)
        {
            central_delegate = centralDelegate;
            this.queue = queue ?? DispatchQueue.MainQueue;
            this.queue.DispatchAsync(() =>
            {
                State = CBCentralManagerState.PoweredOn;
                central_delegate.UpdatedState(this);
            });
            timer = new Timer(_ => this.queue.DispatchAsync(Tick), null, TICK_MSEC, TICK_MSEC);
        }

        public CBCentralManagerState State { get; private set; }

        internal DispatchQueue Queue { get { return queue; } }

        public void ScanForPeripherals(CBUUID[] peripheralUuids)
        {
            scan_services = (peripheralUuids ?? new CBUUID[0]).Select(u => u.Uuid).ToArray();
        }

        public void StopScan()
        {
            scan_services = null;
        }

        public CBPeripheral[] RetrievePeripheralsWithIdentifiers(params NSUuid[] identifiers)
        {
            return Sim.Peripherals.Select(Get).Where(p => identifiers.Contains(p.Identifier)).ToArray();
        }

        public void ConnectPeripheral(CBPeripheral peripheral, PeripheralConnectionOptions options = null)
        {
            // The options are ignored in this stub, whereas CoreBluetooth uses
            // NotifyOnDisconnection to have the system alert the user when the peripheral
            // disconnects.
            peripheral.connect_pending = true;
            queue.DispatchAsync(() => TryConnect(peripheral));
        }

        public void CancelPeripheralConnection(CBPeripheral peripheral)
        {
            peripheral.connect_pending = false;
            SimConnection connection = peripheral.connection;
            peripheral.connection = null;
            if (connection == null)
                return;
            connection.Close();
            queue.DispatchAsync(() => central_delegate.DisconnectedPeripheral(this, peripheral, null));
        }

        /// <summary>The one CBPeripheral of a simulated peripheral, until it is disposed.</summary>
        internal CBPeripheral Get(SimPeripheral sim)
        {
            lock (peripherals)
            {
                CBPeripheral peripheral;
                if (!peripherals.TryGetValue(sim, out peripheral) || peripheral.disposed)
                    peripherals[sim] = peripheral = new CBPeripheral(this, sim);
                return peripheral;
            }
        }

        void Tick()
        {
            Guid[] services = scan_services;
            // Every tick reports each matching peripheral again, with empty advertisement data. By
            // default, CoreBluetooth reports a peripheral only once during a scan and passes the
            // advertisement data it received.
            if (services != null)
                foreach (SimPeripheral sim in Sim.Scan(services))
                    central_delegate.DiscoveredPeripheral(this, Get(sim), new NSDictionary(), new NSNumber(sim.Rssi));
            CBPeripheral[] known;
            lock (peripherals)
                known = peripherals.Values.ToArray();
            foreach (CBPeripheral peripheral in known)
                TryConnect(peripheral);
        }

        void TryConnect(CBPeripheral peripheral)
        {
            if (!peripheral.connect_pending || peripheral.connection != null)
                return;
            SimConnection connection = peripheral.sim.Connect();
            if (connection == null)
                return;
            peripheral.connect_pending = false;
            peripheral.connection = connection;
            connection.Notified += (characteristic, value) => queue.DispatchAsync(() => peripheral.OnNotified(connection, characteristic, value));
            connection.Lost += (sender, e) => queue.DispatchAsync(() =>
            {
                if (peripheral.connection != connection)
                    return;
                peripheral.connection = null;
                central_delegate.DisconnectedPeripheral(this, peripheral, new NSError("CBErrorDomain", 6, "The connection has timed out unexpectedly."));
            });
            central_delegate.ConnectedPeripheral(this, peripheral);
        }

        protected override void Dispose(bool disposing)
        {
            timer.Dispose();
            scan_services = null;
            lock (peripherals)
                foreach (CBPeripheral peripheral in peripherals.Values)
                {
                    peripheral.connect_pending = false;
                    if (peripheral.connection != null)
                        peripheral.connection.Close();
                    peripheral.connection = null;
                }
        }
    }

    public class CBPeripheral : NSObject
    {
        static readonly Dictionary<SimPeripheral, NSUuid> identifiers = new Dictionary<SimPeripheral, NSUuid>();

        internal readonly SimPeripheral sim;
        readonly CBCentralManager manager;
        internal volatile SimConnection connection;
        internal volatile bool connect_pending;
        internal bool disposed;

        internal CBPeripheral(CBCentralManager manager, SimPeripheral sim)
        {
            this.manager = manager;
            this.sim = sim;
            lock (identifiers)
            {
                NSUuid identifier;
                if (!identifiers.TryGetValue(sim, out identifier))
                    identifiers[sim] = identifier = new NSUuid(sim.Identifier);
                Identifier = identifier;
            }
            Services = new CBService[0];
        }

        public string Name { get { return sim.Name; } }
        /// <summary>The same NSUuid object every time for one device.</summary>
        public NSUuid Identifier { get; private set; }
        public CBPeripheralDelegate Delegate { get; set; }
        public CBService[] Services { get; private set; }

        /// <summary>Ignored unless connected, as CoreBluetooth does.</summary>
        public void DiscoverServices()
        {
            SimConnection link = connection;
            if (link == null)
                return;
            manager.Queue.DispatchAsync(() =>
            {
                if (connection != link)
                    return;
                Services = sim.Services.Select(s => new CBService(this, s)).ToArray();
                if (Delegate != null)
                    Delegate.DiscoveredService(this, null);
            });
        }

        public void DiscoverCharacteristics(CBService forService)
        {
            Perform(link =>
            {
                forService.Characteristics = forService.sim.Characteristics.Select(c => new CBCharacteristic(forService, c)).ToArray();
            }, error =>
            {
                if (Delegate != null)
                    Delegate.DiscoveredCharacteristic(this, forService, error);
            });
        }

        public void ReadValue(CBCharacteristic characteristic)
        {
            Perform(link => characteristic.Value = NSData.FromArray(link.Read(characteristic.sim)), error =>
            {
                if (Delegate != null)
                    Delegate.UpdatedCharacterteristicValue(this, characteristic, error);
            });
        }

        /// <summary>WroteCharacteristicValue follows a write with response only.</summary>
        public void WriteValue(NSData data, CBCharacteristic characteristic, CBCharacteristicWriteType type)
        {
            byte[] value = data.ToArray();
            Perform(link => link.Write(characteristic.sim, value), error =>
            {
                if (type == CBCharacteristicWriteType.WithResponse && Delegate != null)
                    Delegate.WroteCharacteristicValue(this, characteristic, error);
            });
        }

        public void SetNotifyValue(bool enabled, CBCharacteristic characteristic)
        {
            // No delegate call follows here. CoreBluetooth reports the new notification state
            // through a delegate callback of its own, which this stub's delegate lacks.
            Perform(link => link.Subscribe(characteristic.sim, enabled), error => { });
        }

        /// <summary>Runs the operation on the manager's queue, then its callback with an error if it failed.</summary>
        void Perform(Action<SimConnection> operation, Action<NSError> callback)
        {
            manager.Queue.DispatchAsync(() =>
            {
                NSError error = null;
                try
                {
                    SimConnection link = connection;
                    // Here a read, write or characteristic discovery on an unconnected peripheral
                    // reaches the delegate with a CBATTErrorDomain error of code 14. CoreBluetooth
                    // ignores such calls and only logs an API misuse warning.
                    if (link == null)
                        throw new InvalidOperationException("The peripheral is not connected.");
                    operation(link);
                }
                catch (InvalidOperationException ex)
                {
                    error = new NSError("CBATTErrorDomain", 14, ex.Message);
                }
                callback(error);
            });
        }

        internal void OnNotified(SimConnection link, SimGattCharacteristic sim_characteristic, byte[] value)
        {
            if (connection != link)
                return;
            foreach (CBService service in Services)
                foreach (CBCharacteristic characteristic in service.Characteristics)
                    if (characteristic.sim == sim_characteristic)
                    {
                        characteristic.Value = NSData.FromArray(value);
                        if (Delegate != null)
                            Delegate.UpdatedCharacterteristicValue(this, characteristic, null);
                    }
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
        }
    }

    public class CBService : NSObject
    {
        internal readonly SimGattService sim;

        internal CBService(CBPeripheral peripheral, SimGattService sim)
        {
            this.sim = sim;
            Peripheral = peripheral;
            UUID = CBUUID.FromGuid(sim.Uuid);
            Characteristics = new CBCharacteristic[0];
        }

        public CBPeripheral Peripheral { get; private set; }
        public CBUUID UUID { get; private set; }
        public CBCharacteristic[] Characteristics { get; internal set; }
    }

    public class CBCharacteristic : NSObject
    {
        internal readonly SimGattCharacteristic sim;

        internal CBCharacteristic(CBService service, SimGattCharacteristic sim)
        {
            this.sim = sim;
            Service = service;
            UUID = CBUUID.FromGuid(sim.Uuid);
            Properties = (CBCharacteristicProperties)sim.Properties;
        }

        public CBService Service { get; private set; }
        public CBUUID UUID { get; private set; }
        public CBCharacteristicProperties Properties { get; private set; }
        public NSData Value { get; internal set; }
    }

    public class CBDiscoveredPeripheralEventArgs : EventArgs
    {
        public CBDiscoveredPeripheralEventArgs(CBPeripheral peripheral, NSDictionary advertisementData, NSNumber rssi)
        {
            Peripheral = peripheral;
            AdvertisementData = advertisementData;
            RSSI = rssi;
        }

        public CBPeripheral Peripheral { get; private set; }
        public NSDictionary AdvertisementData { get; private set; }
        public NSNumber RSSI { get; private set; }
    }

    public class CBPeripheralEventArgs : EventArgs
    {
        public CBPeripheralEventArgs(CBPeripheral peripheral)
        {
            Peripheral = peripheral;
        }

        public CBPeripheral Peripheral { get; private set; }
    }

    public class CBPeripheralErrorEventArgs : EventArgs
    {
        public CBPeripheralErrorEventArgs(CBPeripheral peripheral, NSError error)
        {
            Peripheral = peripheral;
            Error = error;
        }

        public CBPeripheral Peripheral { get; private set; }
        public NSError Error { get; private set; }
    }

    public class CBServiceEventArgs : EventArgs
    {
        public CBServiceEventArgs(CBService service, NSError error)
        {
            Service = service;
            Error = error;
        }

        public CBService Service { get; private set; }
        public NSError Error { get; private set; }
    }

    public class CBCharacteristicEventArgs : EventArgs
    {
        public CBCharacteristicEventArgs(CBCharacteristic characteristic, NSError error)
        {
            Characteristic = characteristic;
            Error = error;
        }

        public CBCharacteristic Characteristic { get; private set; }
        public NSError Error { get; private set; }
    }
}
