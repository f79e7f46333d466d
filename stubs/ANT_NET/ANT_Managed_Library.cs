// Stand-in for the ANT managed library (ANT_NET.dll) and its USB stick: a channel receives the simulated power meter of stubs/SimDevices.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using SimDevices;

namespace ANT_Managed_Library
{
    public delegate void dDeviceNotificationHandler(ANT_Device.DeviceNotificationCode notification, object notificationInfo);
    public delegate void dRawChannelResponseHandler(ANT_Device.ANTMessage message, ushort messageSize);
    public delegate void dChannelResponseHandler(ANT_Response response);

    public class ANT_ReferenceLibrary
    {
        public enum ChannelType : byte
        {
            BASE_Slave_Receive_0x00 = 0x00,
        }

        [Flags]
        public enum LibConfigFlags : byte
        {
            MESG_OUT_INC_TIME_STAMP_0x20 = 0x20,
            MESG_OUT_INC_RSSI_0x40 = 0x40,
            MESG_OUT_INC_DEVICE_ID_0x80 = 0x80,
        }

        public enum MessagingReturnCode : byte
        {
            Fail = 0,
            Pass = 1,
            Timeout = 2,
        }

        public enum ANTMessageID : byte
        {
            EVENT_0x01 = 0x01,
            RESPONSE_EVENT_0x40 = 0x40,
            BROADCAST_DATA_0x4E = 0x4E,
        }

        public enum ANTEventID : byte
        {
            NO_EVENT_0x00 = 0x00,
            EVENT_RX_SEARCH_TIMEOUT_0x01 = 0x01,
            EVENT_RX_FAIL_0x02 = 0x02,
            EVENT_TRANSFER_TX_COMPLETED_0x05 = 0x05,
            EVENT_CHANNEL_CLOSED_0x07 = 0x07,
        }
    }

    public class ANT_Response
    {
        public byte responseID;
        public byte[] messageContents;
        public DateTime timeReceived;

        /// <summary>The 8 data bytes of a data message.</summary>
        public byte[] getDataPayload()
        {
            return messageContents.Skip(1).Take(8).ToArray();
        }
    }

    /// <summary>The USB stick: network keys, library settings and its channels.</summary>
    public class ANT_Device : IDisposable
    {
        public delegate void dDeviceResponseHandler(ANT_Response response);
        public delegate void dSerialErrorHandler(ANT_Device sender, serialErrorCode error, bool isCritical);

        public enum DeviceNotificationCode : byte
        {
        }

        public enum serialErrorCode : byte
        {
        }

        public struct ANTMessage
        {
        }

        /// <summary>The stand-in answers configuration calls by their return value, so these stay quiet.</summary>
        public event dDeviceResponseHandler deviceResponse;
        public event dSerialErrorHandler serialError;

        readonly byte[][] network_keys = new byte[8][];
        readonly ANT_Channel[] channels = new ANT_Channel[8];

        /// <summary>
        /// Needs no hardware here and always gives eight channels; the library's constructor opens
        /// the first USB stick, throws when none is found, and has as many channels as the stick
        /// reports.
        /// </summary>
        public ANT_Device()
        {
            for (byte i = 0; i < channels.Length; i++)
                channels[i] = new ANT_Channel(this, i);
        }

        internal ANT_ReferenceLibrary.LibConfigFlags LibConfig { get; private set; }

        internal byte[] NetworkKey(byte network)
        {
            return network < network_keys.Length ? network_keys[network] : null;
        }

        public bool setNetworkKey(byte netNumber, byte[] networkKey, uint responseWaitTime)
        {
            if (netNumber >= network_keys.Length || networkKey == null || networkKey.Length != 8)
                return false;
            network_keys[netNumber] = (byte[])networkKey.Clone();
            return true;
        }

        public ANT_Channel getChannel(int num)
        {
            return channels[num];
        }

        /// <summary>Which extended data (device id, RSSI, time stamp) received messages carry.</summary>
        public void setLibConfig(ANT_ReferenceLibrary.LibConfigFlags libConfigFlags)
        {
            LibConfig = libConfigFlags;
        }

        /// <summary>
        /// Does nothing in this stub, where only setLibConfig decides the extended data; the
        /// library sends this to the stick as a command.
        /// </summary>
        public void enableRxExtendedMessages(bool enable)
        {
        }

        public static void shutdownDeviceInstance(ref ANT_Device deviceToShutdown)
        {
            if (deviceToShutdown != null)
                deviceToShutdown.Dispose();
            deviceToShutdown = null;
        }

        public void Dispose()
        {
            foreach (ANT_Channel channel in channels)
                channel.Close();
        }
    }

    /// <summary>
    /// A slave receive channel. Once open it listens once per channel period: while the simulated
    /// meter is on and matches the channel (network key, RF 57, device type 11, device number and
    /// transmission type, 0 = any) it delivers the meter's next page as a 0x4E broadcast. A message
    /// missed after the meter was found is an EVENT_RX_FAIL; 2.5 s without the meter end the search
    /// (EVENT_RX_SEARCH_TIMEOUT, whatever search timeout is set) and close the channel.
    /// </summary>
    public class ANT_Channel
    {
        const double SEARCH_MSEC = 2500;

        public event dDeviceNotificationHandler DeviceNotification;
        /// <summary>
        /// rawChannelResponse and DeviceNotification are never raised in this stub; the library
        /// raises rawChannelResponse for each message the channel gets.
        /// </summary>
        public event dRawChannelResponseHandler rawChannelResponse;
        public event dChannelResponseHandler channelResponse;

        readonly ANT_Device device;
        readonly byte number;
        readonly AutoResetEvent wake = new AutoResetEvent(false);
        bool assigned;
        byte network, device_type, transmission_type, frequency = 66, search_timeout = 10;
        ushort device_number, period = 8192;
        volatile bool open;
        Thread thread;
        volatile SimMeterLink link;

        internal ANT_Channel(ANT_Device device, byte number)
        {
            this.device = device;
            this.number = number;
        }

        /// <summary>
        /// responseWaitTime is ignored by every configuration call here and the result comes at
        /// once, whereas the library waits up to that time for the stick's response.
        /// </summary>
        public bool assignChannel(ANT_ReferenceLibrary.ChannelType channelTypeByte, byte netNumber, uint responseWaitTime)
        {
            if (open || device.NetworkKey(netNumber) == null)
                return false;
            network = netNumber;
            assigned = true;
            return true;
        }

        public bool setChannelSearchTimeout(byte searchTimeout)
        {
            search_timeout = searchTimeout;
            return true;
        }

        public bool setChannelID(ushort deviceNumber, bool pairingEnabled, byte deviceTypeID, byte transmissionTypeID, uint responseWaitTime)
        {
            device_number = deviceNumber;
            device_type = deviceTypeID;
            transmission_type = transmissionTypeID;
            return true;
        }

        public bool setChannelFreq(byte RFFreqOffset, uint responseWaitTime)
        {
            frequency = RFFreqOffset;
            return true;
        }

        /// <summary>The message period in 1/32768 s.</summary>
        public bool setChannelPeriod(ushort messagePeriod, uint responseWaitTime)
        {
            if (messagePeriod == 0)
                return false;
            period = messagePeriod;
            return true;
        }

        public bool openChannel(uint responseWaitTime)
        {
            if (!assigned || open)
                return false;
            open = true;
            link = null;
            thread = new Thread(Run) { Name = "ANT channel " + number, IsBackground = true };
            thread.Start();
            return true;
        }

        /// <summary>
        /// No EVENT_CHANNEL_CLOSED follows this call, because Respond is silent once open is false;
        /// with the library the stick sends that event after a close. Here only a search timeout
        /// sends it.
        /// </summary>
        public bool closeChannel(uint responseWaitTime)
        {
            if (!open)
                return false;
            Close();
            return true;
        }

        /// <summary>Sends 8 bytes to the meter being received; Fail while none is.</summary>
        public ANT_ReferenceLibrary.MessagingReturnCode sendAcknowledgedData(byte[] data, uint ackWaitTime)
        {
            // ackWaitTime is ignored: Pass or Fail comes at once and Timeout never does, whereas
            // the library waits up to that time for the transfer result.
            SimMeterLink meter = link;
            if (!open || meter == null || !Sim.PowerMeter.IsOn || data == null || data.Length != 8)
                return ANT_ReferenceLibrary.MessagingReturnCode.Fail;
            meter.Command(data);
            Respond(Event(ANT_ReferenceLibrary.ANTEventID.EVENT_TRANSFER_TX_COMPLETED_0x05));
            return ANT_ReferenceLibrary.MessagingReturnCode.Pass;
        }

        public ANT_ReferenceLibrary.MessagingReturnCode sendBurstTransfer(byte[] data, uint completeWaitTime)
        {
            // completeWaitTime is ignored as well, and the whole array goes to the meter in one
            // call.
            SimMeterLink meter = link;
            if (!open || meter == null || !Sim.PowerMeter.IsOn || data == null || data.Length == 0)
                return ANT_ReferenceLibrary.MessagingReturnCode.Fail;
            meter.Burst(data);
            Respond(Event(ANT_ReferenceLibrary.ANTEventID.EVENT_TRANSFER_TX_COMPLETED_0x05));
            return ANT_ReferenceLibrary.MessagingReturnCode.Pass;
        }

        internal void Close()
        {
            open = false;
            wake.Set();
            Thread running = thread;
            if (running != null && running != Thread.CurrentThread)
                running.Join(1000);
        }

        bool Receives(SimPowerMeter meter)
        {
            byte[] key = device.NetworkKey(network);
            return meter.IsOn && key != null && key.SequenceEqual(meter.AntNetworkKey) && frequency == SimPowerMeter.AntFrequency
                   && (device_type == 0 || device_type == SimPowerMeter.AntDeviceType)
                   && (device_number == 0 || device_number == meter.DeviceNumber)
                   && (transmission_type == 0 || transmission_type == meter.AntTransmissionType);
        }

        void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last_heard = 0, next = 0;
            while (open)
            {
                next += period * 1000.0 / 32768;
                wake.WaitOne(Math.Max(0, (int)(next - clock.Elapsed.TotalMilliseconds)));
                if (!open)
                    break;
                SimPowerMeter meter = Sim.PowerMeter;
                if (Receives(meter))
                {
                    if (link == null)
                        link = meter.OpenLink();
                    last_heard = clock.Elapsed.TotalMilliseconds;
                    Respond(Broadcast(link.NextPage(), meter));
                }
                else
                {
                    if (link != null)
                        Respond(Event(ANT_ReferenceLibrary.ANTEventID.EVENT_RX_FAIL_0x02));
                    if (clock.Elapsed.TotalMilliseconds - last_heard >= SEARCH_MSEC)
                    {
                        Respond(Event(ANT_ReferenceLibrary.ANTEventID.EVENT_RX_SEARCH_TIMEOUT_0x01));
                        open = false;
                        Respond(Event(ANT_ReferenceLibrary.ANTEventID.EVENT_CHANNEL_CLOSED_0x07), true);
                    }
                }
            }
        }

        /// <summary>
        /// [0] channel, [1..8] page, then with extended data: [9] flags, [10..11] device number,
        /// [12] device type, [13] transmission type, [14] RSSI measurement type, [15] threshold,
        /// [16] RSSI (dBm), [17..18] time stamp (1/32768 s).
        /// </summary>
        ANT_Response Broadcast(byte[] page, SimPowerMeter meter)
        {
            byte[] contents = new byte[] { number }.Concat(page).ToArray();
            ANT_ReferenceLibrary.LibConfigFlags flags = device.LibConfig;
            if (flags != 0)
            {
                contents = contents.Concat(new byte[] { (byte)flags }).ToArray();
                if ((flags & ANT_ReferenceLibrary.LibConfigFlags.MESG_OUT_INC_DEVICE_ID_0x80) != 0)
                    contents = contents.Concat(new byte[] { (byte)meter.DeviceNumber, (byte)(meter.DeviceNumber >> 8), SimPowerMeter.AntDeviceType, meter.AntTransmissionType }).ToArray();
                if ((flags & ANT_ReferenceLibrary.LibConfigFlags.MESG_OUT_INC_RSSI_0x40) != 0)
                    contents = contents.Concat(new byte[] { 0x20, unchecked((byte)(sbyte)-96), unchecked((byte)(sbyte)meter.Rssi) }).ToArray();
                if ((flags & ANT_ReferenceLibrary.LibConfigFlags.MESG_OUT_INC_TIME_STAMP_0x20) != 0)
                {
                    // The time stamp comes from the PC clock at delivery, not from the stick's
                    // receive clock as with the library.
                    ushort stamp = (ushort)(DateTime.Now.Ticks * 32768 / TimeSpan.TicksPerSecond);
                    contents = contents.Concat(new byte[] { (byte)stamp, (byte)(stamp >> 8) }).ToArray();
                }
            }
            return new ANT_Response { responseID = (byte)ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E, messageContents = contents, timeReceived = DateTime.Now };
        }

        ANT_Response Event(ANT_ReferenceLibrary.ANTEventID event_id)
        {
            return new ANT_Response
            {
                responseID = (byte)ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40,
                messageContents = new byte[] { number, (byte)ANT_ReferenceLibrary.ANTMessageID.EVENT_0x01, (byte)event_id },
                timeReceived = DateTime.Now,
            };
        }

        void Respond(ANT_Response response, bool closing = false)
        {
            dChannelResponseHandler handler = channelResponse;
            if ((open || closing) && handler != null)
                handler(response);
        }
    }
}
