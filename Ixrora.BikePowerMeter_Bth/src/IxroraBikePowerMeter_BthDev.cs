/*
 * Drives a Bluetooth LE bike power meter through one custom GATT service. Outgoing 8-byte command
 * frames are written to one characteristic, firmware images go out as 18-byte burst frames on
 * another, and notifications from two receive characteristics are decoded into typed messages.
 * Incoming bytes pass through Bth_device_BthCharacteristicNotified, which splits each 20-byte fast
 * packet into three timestamped payloads, dispatches every payload by its first byte into a
 * per-type last-message cache, updates the receive statistics and raises ev_ant_msg. Command and
 * calibration methods clear one cache slot, send, then poll that slot until a reply appears or a
 * timeout passes, so they rely on notifications arriving on another thread while they sleep. The
 * instance lock guards the caches and counters both sides share, and Connect must succeed first
 * because every send and every sleep goes through the connected device object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BthDrv_Interfaces;


namespace Ixrora.BikePowerMeter_Bth
{
    public class IxroraBikePowerMeter_BthDev : IDisposable, IIxroraBikePowerMeter
    {
        /// <summary>
        /// Zero is the sentinel for the default period: WorkingFrequency reports 0 while the period
        /// equals DEF_WORKING_PERIOD, and setting 0 selects that period.
        /// </summary>
        public const ushort DEF_WORKING_FREQ = 0;
        /// <summary>
        /// Evaluates to 8182. WorkingFrequency compares the stored period against it, and CmdReset
        /// passes it to SetWorkingPeriod_ after every reset frame is sent.
        /// </summary>
        private const ushort DEF_WORKING_PERIOD = 4*2048 - 10;

        /// <summary>
        /// Expected manufacturer id. IsValidManufacturer compares msg50_manufacturer_id with it,
        /// and FW_HW_MAN_ID reuses it as the id that a firmware file header must carry.
        /// </summary>
        public const long HW_MAN_ID_ROTOR = 0x3C;

        //------------------------- FW FILE --------------------------
        public const long FW_FILE_ID = 0x4657;
        /// <summary>
        /// FwLoadFile rejects any file whose header FILE_MODEL field differs from this value.
        /// </summary>
        public const long FW_FILE_MODEL = 1;
        /// <summary>
        /// Besides being one of the two accepted FILE_REV values, this 100 is the factor that packs
        /// and unpacks a two-byte firmware revision (rev2 * 100 + rev1). It is also the bound at or
        /// above which an F1_1 fw_state ends the burst and final waits as a failure rather than as
        /// progress.
        /// </summary>
        public const long FW_FILE_REV_INPOWER = 100;
        /// <summary>
        /// Files at or above this revision carry the extra file count and file-length list in their
        /// header, both when FwLoadFile_ReadHeader parses it and when FwLoadFile rebuilds block 0.
        /// </summary>
        public const long FW_FILE_REV_2INPOWER = 110;

        /// <summary>
        /// A file header's HW_MAN_ID must equal this value, or FwLoadFile rejects the file before
        /// anything is sent to the device.
        /// </summary>
        public const long FW_HW_MAN_ID = HW_MAN_ID_ROTOR;
        /// <summary>
        /// Model numbers as reported in msg50_model_number and in file headers. GetPowerModel(long)
        /// maps 114 and 300 to INPOWER, 115 to TURBOTRAINER, 116 to INPOWERDM and 117 to INSPIDER.
        /// FwLoadFile requires the file's model to match the connected device's family.
        /// </summary>
        public const long FW_HW_MODEL_INPOWER = 114;
        /// <summary>
        /// Second model number accepted as INPOWER; GetPowerModel reaches it through the case 300 -
        /// 114 = 186.
        /// </summary>
        public const long FW_HW_MODEL_INPOWER_2 = 300;
        public const long FW_HW_MODEL_2INPOWER = 115;
        public const long FW_HW_MODEL_INPOWERDM = 116;
        public const long FW_HW_MODEL_INSPIDER = 117;



        // BTLE
        
        System.Guid BTH_SERVICE_IXRORA_CUSTOM_ANT       = new Guid("{7943a894-e209-47d5-8061-ecf31eedd632}");
        /// <summary>
        /// The service GUID above and these characteristic GUIDs are compared by value.
        /// RECEIVE_DATA and RECEIVE_DATA_FAST are subscribed in the connect handler and told apart
        /// in the notification handler. SEND_COMMANDS takes acknowledged writes and SEND_BURST_DATA
        /// takes writes without response.
        /// </summary>
        System.Guid BTH_CHARACTERISTIC_RECEIVE_DATA    = new Guid("{7943ff01-e209-47d5-8061-ecf31eedd632}");
        System.Guid BTH_CHARACTERISTIC_SEND_COMMANDS   = new Guid("{7943ff02-e209-47d5-8061-ecf31eedd632}");
        System.Guid BTH_CHARACTERISTIC_SEND_BURST_DATA = new Guid("{7943ff03-e209-47d5-8061-ecf31eedd632}");
        System.Guid BTH_CHARACTERISTIC_RECEIVE_DATA_FAST    = new Guid("{7943ff04-e209-47d5-8061-ecf31eedd632}");



        /// <summary>
        /// Substituted whenever a command method gets a null serial, so bytes 2-3 of the frame are
        /// always filled and the two-byte length check that follows passes.
        /// </summary>
        private static readonly byte[] SERIAL_NUMBER_NO_CHECK = new byte[2]; // NB: { 0x00, 0x00 }

        /// <summary>
        /// Set by OpenConnection and set to null by ShutdownConnection. Every send, characteristic
        /// lookup and _Sleep call dereferences it, so commands and waits need an open connection.
        /// </summary>
        private IBthDevice       m_bth_device;
        /// <summary>
        /// Read only by the WorkingFrequency getter; it starts at the default period.
        /// </summary>
        private ushort           m_ant_device_period = DEF_WORKING_PERIOD;
        /// <summary>
        /// Set true by CmdReset once the reset frame has been sent, and back to false by the
        /// connect handler when a connect event arrives.
        /// </summary>
        private bool             m_disconnect_after_reset;
        /// <summary>
        /// Volatile because it is written under the lock but read without it by IsConnected,
        /// Connect and Dispose, possibly from other threads.
        /// </summary>
        private volatile bool    m_device_is_connected = false;
        private double           m_connect_num_ticks = 0;
        /// <summary>
        /// Sliding window of the most recent receipts, trimmed to MAX_MSG_PARTIAL by the
        /// notification handler. GetStatics derives the recent count, error count and message rate
        /// from it. It is cleared on connect, reset, download start and raw-data start.
        /// </summary>
        private List<PARTIAL_RES_DATA> m_rx_msg_partial_res = new List<PARTIAL_RES_DATA>(MAX_MSG_PARTIAL);
        /// <summary>
        /// Lifetime receive counters, reset by OpenConnection and CmdStartRawData; GetStatics adds
        /// the two for its total.
        /// </summary>
        private long             m_rx_msg_total_without_error = 0;
        private long             m_rx_msg_total_with_error = 0;

        /// <summary>
        /// Caps the statistics window. GetBthService and GetBthCharacteristic also use it as the
        /// 100 ms pause between lookup attempts.
        /// </summary>
        private const int MAX_MSG_PARTIAL = 100;

        /// <summary>
        /// Most recent decoded message of each kind, written by the notification handler under the
        /// lock. m_last_msg holds whichever message was decoded last, and the others are per type.
        /// The polling methods set one slot to null before sending, so a non-null value afterward
        /// means a fresh reply.
        /// </summary>
        private ANT_MSG                m_last_msg;
        private ANT_MSG_10             m_last_msg10;
        private ANT_MSG_13             m_last_msg13;
        private ANT_MSG_50             m_last_msg50;
        private ANT_MSG_51             m_last_msg51;
        private ANT_MSG_52             m_last_msg52;
        private ANT_MSG_F1_1           m_last_msgf1_1;
        private ANT_MSG_01             m_last_msg01;
        private ANT_MSG_02_1           m_last_msg02_1;

        /// <summary>
        /// -1 stands for no reading; OpenConnection resets it to -1 whenever it clears the cached
        /// state.
        /// </summary>
        private int              m_rssi = -1;

        /// <summary>
        /// ACK_MSG_RETRIES bounds both the write attempts in SendAcknowledgedMsg and the whole
        /// firmware-load attempts in FwLoadFile. ACK_BLOCK_RETRIES bounds the full resends of one
        /// burst in SendBurstTransfer.
        /// </summary>
        private const int ACK_MSG_RETRIES            = 5;
        private const int ACK_BLOCK_RETRIES          = 5;
        /// <summary>
        /// Base for the firmware-load waits: two thirds of it (10 s) for the download state, all 15
        /// s for device identification, one third (5 s) after block 0 and four fifths (12 s) after
        /// the last block.
        /// </summary>
        private const int FW_LOAD_TOUT_MSEC          = 15000;
        /// <summary>
        /// Each calibration or crank-length attempt polls for its reply for at most 2 s, for up to
        /// CAL_MSG_RETRIES attempts, so a silent device costs about 10 s plus send time.
        /// </summary>
        private const int CAL_RESP_TOUT_MSEC         = 2000;
        private const int CAL_MSG_RETRIES            = 5;
        /// <summary>
        /// A calibration parameter travels as a 2-byte id followed by a 4-byte value, filling bytes
        /// 2-7 of the 8-byte frame after the two header bytes.
        /// </summary>
        private const int CAL_PARAM_ID_SIZE          = 2;
        private const int CAL_PARAM_VALUE_SIZE       = 4;

        // ------------------------------------------------------------------------------------------------------------
        // private struct PARTIAL_RES_DATA
        private struct PARTIAL_RES_DATA
        {
            /// <summary>
            /// res decides whether GetStatics counts the entry as an error (false), and date gives
            /// the time span used for the message rate.
            /// </summary>
            public bool res;
            public DateTime date;
        }
        



        /* decode fastdata
*  0 	0x82 to 0x85 	Channel COUNT: Incrementing, loops from 0x82 to 0x85, sets bits 0 and 2, which in our device are identifiers of column in each packet.
*  1 	0x00   to 0xFF   Data set COUNT: Counts up by 3 every packet, roll over to 0 after 255. This count is increased every third location (1 fast data record per 100Hz) Sets bits D1:0 to the column.
*  2 .. 7 	             Data #
*  8 .. 13	             Data #
*  14 .. 19	             Data #
*/

        private int m_fast_timetag_init = 0;
        /// <summary>
        /// State for timestamping fast packets: the counter and clock captured while
        /// m_fast_first_msg is true, the unwrapped counter of the latest packet, and the fast
        /// sample rate set by CmdStartRawData (1 until then).
        /// </summary>
        private int m_fast_timetag_curr = 0;
        private byte m_rate_fastdata_samplespersec = 1;
        private bool m_fast_first_msg = true;
        private DateTime m_fast_datetime_init = DateTime.Now;



        //-------------------------------------------------------------------------------------------------------------
        // Evnets

        public event dLog ev_log;
        /// <summary>
        /// These are raised synchronously on whichever thread runs the Bluetooth notification or
        /// the connect and disconnect calls. ev_ant_msg is raised while the instance lock is held,
        /// so a handler that blocks also blocks every property and method here that takes the lock.
        /// </summary>
        public event dAntMsg ev_ant_msg;
        public event dConnect ev_connect;
        public event dDisconnect ev_disconnect;

        //-------------------------------------------------------------------------------------------------------------
        // Dispose
        //-------------------------------------------------------------------------------------------------------------

        public IxroraBikePowerMeter_BthDev()
        {
        }

        //-------------------------------------------------------------------------------------------------------------
        // Engine
        //-------------------------------------------------------------------------------------------------------------
        // is general Dispose requested ?
        public void Dispose()
        {
            // Public half of the dispose pattern. The protected overload disconnects a live
            // connection, and SuppressFinalize tells the runtime that no finalizer run is needed
            // afterward.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // -- Dispose Engine
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit-dispose path does any work. It shuts the link down if it is still
            // open, and Disconnect logs library errors instead of throwing them.
            if (!disposing) {
            }
            else {
                if (m_device_is_connected) {
                    Disconnect();
                }
            }
        }



        // -- Connect BOOL
        public void Connect(IBthDevice bth_device)
        {
            // A second Connect on a live instance first tears the old link down, then opens the
            // new one. Only IxroraBikePowerMeterException is caught here, logged and turned into a
            // disconnected state. Other exception types, such as those the Bluetooth layer may
            // throw from OpenConnection, reach the caller.
            const string function_name = "Connect";

            try {
                Log(function_name + " to " + bth_device.BthDeviceName + " ...");

                if (m_device_is_connected) {
                    ShutdownConnection();
                }

                OpenConnection(bth_device);

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());

                m_device_is_connected = false;
            }
        }

        // -- Disconnect BOOL
        public void Disconnect()
        {
            // Calling this while not connected only writes the two log lines. Library exceptions
            // thrown during shutdown are logged and swallowed.
            const string function_name = "Disconnect";

            try {
                Log(function_name + " ...");

                if (m_device_is_connected) {
                    ShutdownConnection();
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
            }
        }

        // -- is Connected BOOL
        public bool IsConnected()
        {
            return m_device_is_connected;
        }

        // -- get serial number
        public long? Serial_Number {
            get {

                // Prefers the serial from the latest 0x51 message and falls back to whatever
                // message was decoded last, so it is null until any message has arrived.
                // Serial_Number_Long below has no such fallback.
                if (LastMsg51 != null)
                    return LastMsg51.msg51_serial_number;

                if (LastMsg != null)
                    return LastMsg.MsgSerialNumber_Long;

                return null;
            }
        }

        public long? Serial_Number_Long {
            get {
                if (LastMsg51 != null)
                    return LastMsg51.msg51_serial_number;

                return null;
            }
        }


        // -- Stop&Reset Device INT
        public void CmdReset(byte[] hw_serial_number=null, bool initialize_state = true)
        {
            const string function_name = "CmdReset";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                if (hw_serial_number == null)
                {
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                }
                // A serial of any length other than two is rejected before anything is sent.
                if (hw_serial_number.Length != 2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                }

                // Frame layout shared by the command methods: byte 0 is 0xF0, byte 1 selects the
                // command, bytes 2-3 carry the two serial bytes, and bytes 4-7 carry arguments or
                // 0xFF filler.
                send_bytes[0] = 0xF0;
                send_bytes[1] = 0x01;

                Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                send_bytes[4] = 0xFF;
                send_bytes[5] = 0xFF;
                send_bytes[6] = 0xFF;
                send_bytes[7] = 0xFF;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                // Reached only after the frame was written. If SendAcknowledgedMsg throws, the
                // cached state below stays as it was.
                SetWorkingPeriod_(DEF_WORKING_PERIOD);

                // Clears the statistics window and, when initialize_state is true, every cached
                // message but not the lifetime counters, so later waits see only messages that
                // arrive after the reset. Callers that pass false, CmdStopRawData and FwLoadFile,
                // keep the cached model and serial.
                lock (this) {
                    m_rx_msg_partial_res.Clear();

                    if (initialize_state) {
                        m_last_msg = null;
                        m_last_msg10 = null;
                        m_last_msg13 = null;
                        m_last_msg50 = null;
                        m_last_msg51 = null;
                        m_last_msg52 = null;
                        m_last_msgf1_1 = null;
                        m_last_msg01 = null;
                        m_last_msg02_1 = null;

                        m_fast_first_msg = true;
                    }
                    m_disconnect_after_reset = true;
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                // Rethrows after logging, unlike Connect and Disconnect, so callers see the
                // failure.
                throw;
            }
        }

        // -- [BlinkyDM/InSpider/2InPower only] Start Firmware Update INT
        public void CmdStartDownload(byte[] hw_serial_number=null, bool initialize_state = true)
        {
            // Same frame as CmdReset with command byte 0x02. Unlike CmdReset it neither sets
            // m_disconnect_after_reset nor calls SetWorkingPeriod_. FwLoadFile calls it with the
            // default arguments, so each load attempt starts from empty message caches.
            const string function_name = "CmdStartDownload";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                if (hw_serial_number == null) {
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                }
                if (hw_serial_number.Length != 2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                }

                send_bytes[0] = 0xF0;
                send_bytes[1] = 0x02;

                Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                send_bytes[4] = 0xFF;
                send_bytes[5] = 0xFF;
                send_bytes[6] = 0xFF;
                send_bytes[7] = 0xFF;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                lock (this) {
                    m_rx_msg_partial_res.Clear();

                    if (initialize_state) {
                        m_last_msg = null;
                        m_last_msg10 = null;
                        m_last_msg13 = null;
                        m_last_msg50 = null;
                        m_last_msg51 = null;
                        m_last_msg52 = null;
                        m_last_msgf1_1 = null;
                        m_last_msg01 = null;
                        m_last_msg02_1 = null;

                        m_fast_first_msg = true;
                    }
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- Enter into RawData mode INT
        public void CmdStartRawData(byte[] hw_serial_number, byte transmission_duration_min, byte rate_fastdata_samplespersec, byte rate_slowdata_samplespersec, bool initialize_state = true)
        {
            const string function_name = "CmdStartRawData";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                if (hw_serial_number == null) {
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                }
                if (hw_serial_number.Length != 2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                }

                // *** Must be a Multiple
                if (rate_fastdata_samplespersec % rate_slowdata_samplespersec != 0) {
                    // The rate check runs before anything is sent: fast 100 and slow 20 pass (100
                    // % 20 = 0), fast 100 and slow 30 end here. A slow rate of 0 makes the modulo
                    // throw DivideByZeroException, which the catch of this method does not handle.
                    throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Fast_rate_is_not_a_multiple_of_Slow_rate);
                }

                send_bytes[0] = 0xF0;
                send_bytes[1] = 0x03;

                Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                send_bytes[4] = transmission_duration_min;
                send_bytes[5] = rate_fastdata_samplespersec;
                send_bytes[6] = rate_slowdata_samplespersec;
                send_bytes[7] = 0xFF;


                // Stored before sending, so fast-packet timestamps use this rate even if the send
                // then throws. The notification handler divides by it when spacing the three
                // samples of each packet.
                m_rate_fastdata_samplespersec = rate_fastdata_samplespersec;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                // Restarts the lifetime counters and the statistics window so GetStatics reports
                // only the raw-data session. The message caches are left as they are.
                lock (this) {
                    m_connect_num_ticks = Environment.TickCount;
                    m_rx_msg_total_without_error = 0;
                    m_rx_msg_total_with_error = 0;
                    m_rx_msg_partial_res.Clear();
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- FastData INT
        public void CmdSetupRawData1(byte[] hw_serial_number, byte fastdata1, byte fastdata2, byte slowdata1, byte slowdata2)
        {
            // Command 0x04 copies the four caller bytes unchanged into bytes 4-7; no range checks
            // are made on them.
            const string function_name = "CmdSetupRawData1";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                if (hw_serial_number == null) {
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                }
                if (hw_serial_number.Length != 2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                }

                send_bytes[0] = 0xF0;
                send_bytes[1] = 0x04;

                Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                send_bytes[4] = fastdata1;
                send_bytes[5] = fastdata2;
                send_bytes[6] = slowdata1;
                send_bytes[7] = slowdata2;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- SlowData INT
        public void CmdSetupRawData2(byte[] hw_serial_number, byte slowdata1, byte slowdata2, byte slowdata3, byte slowdata4)
        {
            // Command 0x05 copies the four caller bytes unchanged into bytes 4-7, with the same
            // serial handling as the other commands.
            const string function_name = "CmdSetupRawData2";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                if (hw_serial_number == null) {
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                }
                if (hw_serial_number.Length != 2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                }

                send_bytes[0] = 0xF0;
                send_bytes[1] = 0x05;

                Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                send_bytes[4] = slowdata1;
                send_bytes[5] = slowdata2;
                send_bytes[6] = slowdata3;
                send_bytes[7] = slowdata4;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- Stop RawData INT
        public void CmdStopRawData(byte[] hw_serial_number)
        {
            const string function_name = "CmdStopRawData";

            try {
                Log(function_name + " ...");

                // The model comes from the cached 0x50 message. With no 0x50 cached (INVALID) or
                // with an INPOWER device, the method takes the reset branch.
                POWER_MODEL power_model = GetPowerModel();

                if (power_model == POWER_MODEL.TURBOTRAINER || power_model == POWER_MODEL.INPOWERDM || power_model == POWER_MODEL.INSPIDER) {
                    // Comando valido per BlinkyDM/Tg1/InSpider

                    // prepare message
                    byte[] send_bytes = new byte[8];

                    if (hw_serial_number == null) {
                        hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                    }
                    if (hw_serial_number.Length != 2) {
                        throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                    }

                    send_bytes[0] = 0xF0;
                    send_bytes[1] = 0x06;

                    Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                    send_bytes[4] = 0xFF;
                    send_bytes[5] = 0xFF;
                    send_bytes[6] = 0xFF;
                    send_bytes[7] = 0xFF;

                    // send it
                    SendAcknowledgedMsg(send_bytes, 500);
                }
                else {
                    // Comando non valido per PowerMeter 2InPower
                    // ma il DLL WF lo usa prima dell'upload --> Sostituisco con Reset

                    CmdReset(hw_serial_number, false);
                    // Returns without the ok log line because CmdReset logs its own outcome. Its
                    // exceptions pass through this method's catch, which logs again and rethrows.
                    return;
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- Device Requests INT ?
        public void CmdGetId(byte[] hw_serial_number = null)
        {
            // Command 0x07 only sends the request. Any reply goes through the notification handler
            // into the message caches and is not returned here.
            const string function_name = "CmdGetId";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                if (hw_serial_number == null) {
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;
                }
                if (hw_serial_number.Length != 2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                }

                send_bytes[0] = 0xF0;
                send_bytes[1] = 0x07;

                Array.Copy(hw_serial_number, 0, send_bytes, 2, 2);

                send_bytes[4] = 0xFF;
                send_bytes[5] = 0xFF;
                send_bytes[6] = 0xFF;
                send_bytes[7] = 0xFF;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- send Manual Calibration BOOL
        public bool SendManualCalibration(out ANT_MSG_01_AC_AF msg_res)
        {
            const string function_name = "SendManualCalibration";

            try {
                Log(function_name + " ...");

                // Each attempt clears m_last_msg01, sends 0x01 0xAA with 0xFF filler and polls
                // every 10 ms for up to 2 s. An 0xAC or 0xAF reply is handed back in msg_res, but
                // only 0xAC ends the loop with true. After five attempts without 0xAC it returns
                // false, with msg_res holding the last such reply or null.
                bool retio = false;
                msg_res = null;

                for (int retry = 0; retry < CAL_MSG_RETRIES && !retio; retry++) {

                    // prepare message
                    byte[] send_bytes = new byte[8];

                    send_bytes[0] = 0x01;
                    send_bytes[1] = 0xAA;

                    send_bytes[2] = 0xFF;
                    send_bytes[3] = 0xFF;
                    send_bytes[4] = 0xFF;
                    send_bytes[5] = 0xFF;
                    send_bytes[6] = 0xFF;
                    send_bytes[7] = 0xFF;

                    lock (this) {
                        m_last_msg01 = null;
                    }

                    // send it
                    SendAcknowledgedMsg(send_bytes, 500);

                    // receive it
                    DateTime time_start = DateTime.Now;
                    while (DateTime.Now.Subtract(time_start).TotalMilliseconds < CAL_RESP_TOUT_MSEC) {
                        if (m_last_msg01 != null) {
                            break;
                        }

                        _Sleep(10);
                    }

                    // check message from device
                    if (m_last_msg01 != null && m_last_msg01 is ANT_MSG_01_AC_AF) {
                        ANT_MSG_01_AC_AF msg_01_ac_af = m_last_msg01 as ANT_MSG_01_AC_AF;

                        msg_res = msg_01_ac_af;

                        if (msg_01_ac_af.msg01_cal_id == 0xAC) {
                            retio = true;
                        }
                    }
                }

                Log(function_name + " ok");

                return retio;
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- send Calibration Request BOOL
        public bool SendCalibrationRequest(int calibration_id, out byte[] calibration_data, out ANT_MSG_01_BB_BD response)
        {
            const string function_name = "SendCalibrationRequest";

            try {
                Log(function_name + "(" + calibration_id + ") ...");

                // response and calibration_data stay null unless a matching reply arrives, so
                // callers must check the returned flag before using them.
                bool retio = false;
                response = null;
                calibration_data = null;

                for (int retry = 0; retry < CAL_MSG_RETRIES && !retio; retry++) {

                    // prepare message
                    byte[] send_bytes = new byte[8];

                    // Frame: 0x01 0xBA, the low two bytes of calibration_id in host byte order,
                    // then zeros in bytes 4-7 because the array is freshly allocated. On a
                    // little-endian host, id 0x0102 gives 01 BA 02 01 00 00 00 00.
                    send_bytes[0] = 0x01;
                    send_bytes[1] = 0xBA;
                    byte[] calibration_id_bytes = LongToByteArray(calibration_id, CAL_PARAM_ID_SIZE);
                    Array.Copy(calibration_id_bytes, 0, send_bytes, 2, CAL_PARAM_ID_SIZE);

                    lock (this) {
                        m_last_msg01 = null;
                    }

                    // send it
                    SendAcknowledgedMsg(send_bytes, 500);

                    // receive it
                    DateTime time_start = DateTime.Now;
                    while (DateTime.Now.Subtract(time_start).TotalMilliseconds < CAL_RESP_TOUT_MSEC) {
                        if (m_last_msg01 != null) {
                            break;
                        }

                        _Sleep(10);
                    }

                    // check message from device
                    if (m_last_msg01 != null && m_last_msg01 is ANT_MSG_01_BB_BD) {
                        ANT_MSG_01_BB_BD msg_01_bb_bd = m_last_msg01 as ANT_MSG_01_BB_BD;

                        // A 0xBB reply counts only if its first two manufacturer-specific bytes
                        // echo the requested id, and the next four bytes become calibration_data.
                        // A mismatched id or a 0xBD reply leaves retio false, so the loop sends
                        // again. response may then hold a 0xBB reply whose id did not match.
                        if (msg_01_bb_bd.msg01_cal_id == 0xBB) {
                            response = msg_01_bb_bd;

                            // check response is for the Calibration ID
                            byte[] calibration_id_read = new byte[CAL_PARAM_ID_SIZE];
                            Array.Copy(msg_01_bb_bd.msg01_bb_bd_man_specific, 0, calibration_id_read, 0, CAL_PARAM_ID_SIZE);
                            if (calibration_id_read.SequenceEqual(calibration_id_bytes)) {
                                calibration_data = new byte[CAL_PARAM_VALUE_SIZE];
                                Array.Copy(msg_01_bb_bd.msg01_bb_bd_man_specific, CAL_PARAM_ID_SIZE, calibration_data, 0, CAL_PARAM_VALUE_SIZE);
                                retio = true;
                            }
                        }
                    }
                }

                Log(function_name + "(" + calibration_id + ") ok");

                return retio;
            } catch (IxroraBikePowerMeterException) {
                Log(function_name + "(" + calibration_id + ") failed");
                throw;
            }
        }

        // -- send Calibration Request BOOL
        public bool SendCalibrationRequest(int calibration_id, out long calibration_data)
        {
            ANT_MSG_01_BB_BD response;
            byte[] calib;

            bool retio = SendCalibrationRequest(calibration_id, out calib, out response);

            // calib holds four little-endian bytes. When bit 31 is set the value is negated in
            // 32-bit two's complement: bytes FE FF FF FF read as 0xFFFFFFFE, ~x + 1 masked to 32
            // bits gives 2, and the result is -2. Values without bit 31 pass through, so bytes E8
            // 03 00 00 stay 1000.
            calibration_data = 0;

            if (retio) {
                calibration_data = ByteArrayToLong(calib);
                if ((calibration_data & 0x80000000) != 0) {
                    calibration_data = (~calibration_data + 1) & 0xFFFFFFFF;
                    calibration_data = -1 * calibration_data;
                }
            }
            return retio;
        }

        // -- send Calibration Update BOOL
        public bool SendCalibrationUpdate(int calibration_id, byte[] calibration_data)
        {
            // Waits for the device's 0xBD acknowledgement; the overload taking
            // ignore_calibration_reponse can skip that wait.
            return SendCalibrationUpdate(calibration_id, calibration_data, false);
        }

        // -- send Calibration Update BOOL
        public bool SendCalibrationUpdate(int calibration_id, byte[] calibration_data, bool ignore_calibration_reponse)
        {
            // Frame: 0x01 0xBC, two id bytes, four value bytes. The value length is checked inside
            // the loop, after the id is copied but before any write, so a wrong length throws on
            // the first attempt without sending anything.
            const string function_name = "SendCalibrationUpdate";

            try {
                Log(function_name + "(" + calibration_id + ") ...");

                bool retio = false;

                for (int retry = 0; retry < CAL_MSG_RETRIES && !retio; retry++) {

                    // prepare message
                    byte[] send_bytes = new byte[8];

                    send_bytes[0] = 0x01;
                    send_bytes[1] = 0xBC;
                    Array.Copy(LongToByteArray(calibration_id, CAL_PARAM_ID_SIZE), 0, send_bytes, 2, CAL_PARAM_ID_SIZE);
                    if (calibration_data.Length != CAL_PARAM_VALUE_SIZE) {
                        throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " calibration_data");
                    }
                    Array.Copy(calibration_data, 0, send_bytes, 4, CAL_PARAM_VALUE_SIZE);

                    lock (this) {
                        m_last_msg01 = null;
                    }

                    // send it
                    SendAcknowledgedMsg(send_bytes, 500);

                    // With ignore_calibration_reponse set, the first successful write counts as
                    // success and no reply is awaited. Otherwise only a 0x01 message with cal id
                    // 0xBD within 2 s counts; a 0xBB reply does not.
                    if (ignore_calibration_reponse) {
                        retio = true;
                    }
                    else {
                        // receive it
                        DateTime time_start = DateTime.Now;
                        while (DateTime.Now.Subtract(time_start).TotalMilliseconds < CAL_RESP_TOUT_MSEC) {
                            if (m_last_msg01 != null) {
                                break;
                            }

                            _Sleep(10);
                        }

                        // check message from device
                        if (m_last_msg01 != null && m_last_msg01 is ANT_MSG_01_BB_BD) {
                            ANT_MSG_01_BB_BD msg_01_bb_bd = m_last_msg01 as ANT_MSG_01_BB_BD;
                            if (msg_01_bb_bd.msg01_cal_id == 0xBD) {
                                retio = true;
                            }
                        }
                    }
                }

                Log(function_name + "(" + calibration_id + ") ok");

                return retio;
            } catch (IxroraBikePowerMeterException) {
                Log(function_name + "(" + calibration_id + ") failed");
                throw;
            }
        }

        // -- send Calibration Update BOOL
        public bool SendCalibrationUpdate(int calibration_id, long calibration_data)
        {
            return SendCalibrationUpdate(calibration_id, calibration_data, false);
        }

        // -- send Calibration Update BOOL
        public bool SendCalibrationUpdate(int calibration_id, long calibration_data, bool ignore_calibration_reponse)
        {
            // Takes the low four bytes of the two's-complement long on a little-endian host, so -2
            // becomes FE FF FF FF and reads back as -2 through the signed decoding in
            // SendCalibrationRequest.
            byte[] calibration_data_bytes = LongToByteArray(calibration_data, CAL_PARAM_VALUE_SIZE);

            return SendCalibrationUpdate(calibration_id, calibration_data_bytes, ignore_calibration_reponse);
        }

        // -- send Crank Length Request NO_RESP
        public bool SendCrankLengthRequest(out ANT_MSG_02_1 response)
        {
            const string function_name = "SendCrankLengthRequest";

            try {
                Log(function_name + " ...");

                bool retio = false;
                response = null;

                // The same fixed frame is sent on each attempt. Any 0x02 message with second byte
                // 0x01 that arrives within 2 s is taken as the answer, with no check of its
                // contents.
                for (int retry = 0; retry < CAL_MSG_RETRIES && !retio; retry++) {

                    // prepare message
                    byte[] send_bytes = new byte[8];

                    send_bytes[0] = 0x46;
                    send_bytes[1] = 0xFF;
                    send_bytes[2] = 0xFF;
                    send_bytes[3] = 0x01;
                    send_bytes[4] = 0xFF;
                    send_bytes[5] = 0x01;
                    send_bytes[6] = 0x02;
                    send_bytes[7] = 0x01;

                    lock (this) {
                        m_last_msg02_1 = null;
                    }

                    // send it
                    SendAcknowledgedMsg(send_bytes, 500);

                    // receive it
                    DateTime time_start = DateTime.Now;
                    while (DateTime.Now.Subtract(time_start).TotalMilliseconds < CAL_RESP_TOUT_MSEC) {
                        if (m_last_msg02_1 != null) {
                            break;
                        }

                        _Sleep(10);
                    }

                    // check message from device
                    if (m_last_msg02_1 != null) {
                        response = m_last_msg02_1;
                        retio = true;
                    }
                }

                Log(function_name + " ok");

                return retio;
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- send Crank Length Update BOOL
        public void SendCrankLengthUpdate(double crank_length_value_mm)
        {
            const string function_name = "SendCrankLengthUpdate";

            try {
                Log(function_name + " ...");

                // prepare message
                byte[] send_bytes = new byte[8];

                // The accepted range is 110 to 236.5 mm inclusive. The value is sent as
                // half-millimetre steps above 110 and truncated by the byte cast: 172.5 mm gives
                // (172.5 - 110) / 0.5 = 125, 172.7 gives 125.4 and is sent as 125, and 236.5 gives
                // 253.
                if (crank_length_value_mm < (110) || crank_length_value_mm > (236.5)) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " crank_length_value");
                }
                // No reply is awaited; the method returns as soon as the acknowledged write
                // succeeds.
                send_bytes[0] = 0x02;
                send_bytes[1] = 0x01;
                send_bytes[2] = 0xFF;
                send_bytes[3] = 0xFF;
                send_bytes[4] = (byte)((crank_length_value_mm - 110) / 0.5);
                send_bytes[5] = 0x00;
                send_bytes[6] = 0x00;
                send_bytes[7] = 0xFF;

                // send it
                SendAcknowledgedMsg(send_bytes, 500);

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Takes a snapshot under the lock. last_rx_msg is the window size (at most 100),
        /// last_rx_msg_with_error counts entries whose res is false, and msg_per_sec divides the
        /// window size by the span from its oldest to its newest entry.
        /// </summary>
        public void GetStatics(out long total_rx_msg, out long total_rx_msg_with_error, out long last_rx_msg, out long last_rx_msg_with_error, out double msg_per_sec)
        {
            lock (this) {
                total_rx_msg = m_rx_msg_total_without_error + m_rx_msg_total_with_error;
                total_rx_msg_with_error = m_rx_msg_total_with_error;

                last_rx_msg = m_rx_msg_partial_res.Count;

                last_rx_msg_with_error = 0;
                foreach (var i in m_rx_msg_partial_res) {
                    if (!i.res) {
                        last_rx_msg_with_error++;
                    }
                }

                // Needs more than two entries. The tick difference is cut to whole milliseconds
                // before conversion, so 100 entries spread over 2000 ms give 100 / 2.0 = 50
                // messages per second. A span under one millisecond makes the divisor zero, and
                // the double division yields infinity rather than an exception.
                if (m_rx_msg_partial_res.Count > 2) {
                    double seconds = (m_rx_msg_partial_res[m_rx_msg_partial_res.Count-1].date.Ticks - m_rx_msg_partial_res[0].date.Ticks) / TimeSpan.TicksPerMillisecond / 1000.0;

                    msg_per_sec = m_rx_msg_partial_res.Count / seconds;
                }
                else
                    msg_per_sec = 0;
            }
        }

        /// <summary>
        /// False until a 0x50 message is cached, and again after any reset, connect or download
        /// start that clears that cache.
        /// </summary>
        public bool IsValidManufacturer()
        {
            lock (this) {
                if (m_last_msg50 != null) {
                    if (m_last_msg50.msg50_manufacturer_id == HW_MAN_ID_ROTOR)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the model from the cached 0x50 message and returns INVALID until one arrives. In
        /// that state the model-dependent branches elsewhere (the 0x13 patching, CmdStopRawData,
        /// the firmware checks) take their fallback path.
        /// </summary>
        public POWER_MODEL GetPowerModel()
        {
            lock (this) {
                if (m_last_msg50 == null)
                    return POWER_MODEL.INVALID;

                return GetPowerModel(m_last_msg50.msg50_model_number);
            }
        }

        public static POWER_MODEL GetPowerModel(long model)
        {
            // Switches on the offset from 114 so the cases can be small constants: 114 gives 0 and
            // 300 gives 186, both INPOWER, while 115, 116 and 117 give 1, 2 and 3. Every other
            // number, including those below 114, returns INVALID.
            switch (model - FW_HW_MODEL_INPOWER) {
                case 0:
                case FW_HW_MODEL_INPOWER_2 - FW_HW_MODEL_INPOWER:
                    return POWER_MODEL.INPOWER;

                case 1:
                    return POWER_MODEL.TURBOTRAINER;

                case 2:
                    return POWER_MODEL.INPOWERDM;

                case 3:
                    return POWER_MODEL.INSPIDER;
            }

            return POWER_MODEL.INVALID;
        }



        /// <summary>
        /// Loads a firmware image in up to ACK_MSG_RETRIES attempts and returns true only when the
        /// device ends in fw_state 0. Header checks that fail throw out of the method, while
        /// failures inside an attempt are logged and retried. Whenever it ends without success,
        /// including by exception, the finally block sends a reset and swallows any error from it.
        /// progressDialog may be null because every use of it is guarded.
        /// </summary>
        public bool FwLoadFile(byte[] file_bytes, IxroraBikePowerMeter_FwLoadProgressEvents progressDialog,
            bool ignore_revision_check, string window_caption)
        {
            const string function_name = "FwLoadFile";

            List<byte> bytes_to_send = new List<byte>();
            byte[] bytes;

            long current_position;
            bool fw_loaded = false;
            int retry;

            // These starting values are overwritten by FwLoadFile_ReadHeader before they are used.
            long file_id = FW_FILE_ID;
            long file_model;
            long file_revision;

            long fw_revision_2inpower = FW_FILE_REV_2INPOWER;
            long fw_revision_inpower = FW_FILE_REV_INPOWER;

            long hw_manufacturer_id;
            long hw_model;

            long hw_revision_min;
            long hw_revision_max;
            long fw_revision;
            long fw_crc;

            long fw_base_address;
            long block_length;
            long file_number_bytes_read;

            long file_count = 0;
            List<long> file_length = new List<long>();

            long file_header_size;
            long file_block_number;

            long block_number;

            bool retio = false;

            try {
                Log(function_name + " ...");

                // Checked first because every later step sends or sleeps through the connected
                // device.
                if (!IsConnected()) {
                    throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Not_Connected_to_Power_Meter);
                }

                if (progressDialog != null) {
                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetCaption(window_caption);
                }

                // A file shorter than 50 bytes makes the header copy throw ArgumentException. That
                // is not an IxroraBikePowerMeterException, so it bypasses the catch below, while
                // the finally block still sends the abort reset.
                FwLoadFile_ReadHeader(file_bytes, out file_id, out file_model, out file_revision, out hw_manufacturer_id, out hw_model, out hw_revision_min, out hw_revision_max, out fw_revision, out fw_crc, out fw_base_address, out block_length, out file_number_bytes_read, out file_header_size, out file_block_number, out file_count, out file_length);

                if (file_id != FW_FILE_ID) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " FileId");
                }
                if (file_model != FW_FILE_MODEL) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " FileModel");
                }
                // Only revisions 100 and 110 are accepted; 110 selects the longer header form with
                // the file-length list.
                if (file_revision != fw_revision_inpower && file_revision != fw_revision_2inpower) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " FileRev");
                }
                if (hw_manufacturer_id != FW_HW_MAN_ID) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwManId");
                }

                // The family comes from the device's cached 0x50 message, taken before download
                // mode starts. When none is cached the model is INVALID and none of the four model
                // checks applies.
                POWER_MODEL power_model = GetPowerModel();
                // Se e' un InPower, puo' essere sia Blinky standard (di tipo "114") o Blinky con firmware 300 (con sampling a 32 bit)
                if (power_model == POWER_MODEL.INPOWER && hw_model != FW_HW_MODEL_INPOWER && hw_model != FW_HW_MODEL_INPOWER_2) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                }
                if (power_model == POWER_MODEL.TURBOTRAINER && hw_model != FW_HW_MODEL_2INPOWER) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                }
                if (power_model == POWER_MODEL.INPOWERDM && hw_model != FW_HW_MODEL_INPOWERDM) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                }
                if (power_model == POWER_MODEL.INSPIDER && hw_model != FW_HW_MODEL_INSPIDER) {
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                }




                retio = false;  
                // Each try restarts download mode and resends every block from block 0; a
                // IxroraBikePowerMeterException inside a try only marks it failed, and up to
                // ACK_MSG_RETRIES tries are made.
                for (retry = 1; retry <= ACK_MSG_RETRIES && !retio; retry++) {
                    try {


                        // RETRY

                            

                        if (retry == 1) {
                            if (progressDialog != null) {
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(window_caption);
                            }
                        }
                        else {
                            if (progressDialog != null) {
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(window_caption + " " + String.Format(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg, retry, ACK_MSG_RETRIES));
                            }
                        }



                        if (retry != 1) {
                            if (progressDialog != null) {
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(Environment.NewLine + Environment.NewLine + MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Retry_firmware_loding + " #" + retry + Environment.NewLine);
                            }
                        }



                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Entering_into_download_mode + " ... ");
                        }

                        // Enters download mode. With the default arguments this also clears the
                        // message caches and the statistics window, and a throw here fails only
                        // the current attempt.
                        CmdStartDownload();

                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                        }



                        // Drops any 0x50, 0x51 or F1_1 message that arrived since the command, so
                        // the waits below accept only messages sent after download mode was
                        // entered.
                        lock (this) {
                            m_last_msg50 = null;
                            m_last_msg51 = null;
                            m_last_msgf1_1 = null;
                        }


                        DateTime current_datetime = DateTime.Now;
                        // Waits up to 10 s (two thirds of FW_LOAD_TOUT_MSEC) for an F1_1 reporting
                        // fw_state 1. On timeout it carries on without error and leaves the
                        // decision to the identification wait below.
                        while (LastMsgF1_1 == null || LastMsgF1_1.msgf1_1_fw_state != 1) {
                            _Sleep(10);

                            if (DateTime.Now.Subtract(current_datetime).TotalMilliseconds >= FW_LOAD_TOUT_MSEC * 2.0 / 3.0)
                                break;
                        }


                        current_position = file_header_size;



                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetMin(0);
                        }

                        if (progressDialog != null) {
                            // The bar counts block 0 plus every data block, so its maximum is
                            // file_block_number + 1, and the last data block sets it to exactly
                            // that value.
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetMax((int)(file_block_number + 1));
                        }
                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(0);
                        }

                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Waiting_for_device_identification + " ... ");
                        }

                        current_datetime = DateTime.Now;
                        // Waits up to 15 s for all three identification messages. Each one still
                        // missing afterward is reported by its own exception below, which fails
                        // this attempt.
                        while (DateTime.Now.Subtract(current_datetime).TotalMilliseconds < FW_LOAD_TOUT_MSEC) {
                            if (LastMsg50 != null && LastMsg51 != null && LastMsgF1_1 != null) {
                                if (progressDialog != null) {
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                                }
                                break;
                            }

                            _Sleep(10);
                        }

                        if (LastMsg50 == null) {
                            throw new IxroraBikePowerMeterException("Msg50 " + MsgLocale.error_not_received_after_reset_commands);
                        }
                        if (LastMsg51 == null) {
                            throw new IxroraBikePowerMeterException("Msg51 " + MsgLocale.error_not_received_after_reset_commands);
                        }

                        // Cloned so a later 0x51 message cannot change the bytes sent in block 0.
                        // Its first two bytes become the serial used by the final reset.
                        byte[] msg51_serial_number = (byte[])LastMsg51.msg51_serial_number_array.Clone();

                        byte[] reboot_sn = new byte[2];
                        reboot_sn[0] = msg51_serial_number[0];
                        reboot_sn[1] = msg51_serial_number[1];

                        if (LastMsgF1_1 == null) {
                            throw new IxroraBikePowerMeterException("MsgF1_1 " + MsgLocale.error_not_received_after_reset_commands);
                        }

                        if (!IsValidManufacturer()) {
                            throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_from_device + " HwManId");
                        }

                        if (GetPowerModel() == POWER_MODEL.INVALID) {
                            throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_from_device + " HwModel");
                        }

                        // The device's hardware revision must lie within the file's inclusive
                        // range from HW_REV_MIN to HW_REV_MAX.
                        if (LastMsg50.msg50_hw_revision < hw_revision_min || LastMsg50.msg50_hw_revision > hw_revision_max) {
                            throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_from_device + " HwRevision");
                        }

                        // Unless ignore_revision_check is set, a device firmware revision equal to
                        // or newer than the file's is refused before any block is sent.
                        if (LastMsgF1_1.msgf1_1_fw_revision == fw_revision && !ignore_revision_check) {
                            throw new IxroraBikePowerMeterFwLoadSwVersionException(String.Format(MsgLocale.IxroraBikePowerMeterFwLoadSwVersionException_equal_fw_revision, Environment.NewLine));
                        }
                        if (LastMsgF1_1.msgf1_1_fw_revision > fw_revision && !ignore_revision_check) {
                            throw new IxroraBikePowerMeterFwLoadSwVersionException(String.Format(MsgLocale.IxroraBikePowerMeterFwLoadSwVersionException_older_fw_revision, Environment.NewLine));
                        }



                        // Block 0 holds metadata rather than file data: total data blocks (2
                        // bytes), block number 0 (2), the length field inserted later (2),
                        // manufacturer id (2), hardware model (2), the device serial bytes, the
                        // low and high revision parts (1 each), the header's 2-byte PROGMEM_SIZE
                        // field, the base address (4), the file byte count (4), and for revision
                        // 110 files the file count (2) plus one 4-byte length per file.
                        block_number = 0;

                        bytes_to_send.Clear();
                        bytes = LongToByteArray(file_block_number, 2);
                        bytes_to_send.AddRange(bytes);
                        bytes = LongToByteArray(block_number, 2);
                        bytes_to_send.AddRange(bytes);

                        int payload_length_index = bytes_to_send.Count;

                        // HW_MAN_ID
                        bytes = LongToByteArray(hw_manufacturer_id, 2);
                        bytes_to_send.AddRange(bytes);
                        // HW_MODEL
                        bytes = LongToByteArray(hw_model, 2);
                        bytes_to_send.AddRange(bytes);
                        // SERIAL_NUMBER
                        bytes = msg51_serial_number;
                        bytes_to_send.AddRange(bytes);

                        // Splits the packed revision back into the two bytes read from the header:
                        // 205 gives ver1 = 5 and ver2 = 2.
                        long ver1 = fw_revision % FW_FILE_REV_INPOWER;
                        long ver2 = fw_revision / FW_FILE_REV_INPOWER;

                        // FW_REV
                        bytes = LongToByteArray(ver1, 1);
                        bytes_to_send.AddRange(bytes);
                        bytes = LongToByteArray(ver2, 1);
                        bytes_to_send.AddRange(bytes);

                        // PROGMEM_SIZE
                        bytes = LongToByteArray(fw_crc, 2);
                        bytes_to_send.AddRange(bytes);
                        // PROGMEM_BASE_SET
                        bytes = LongToByteArray(fw_base_address, 4);
                        bytes_to_send.AddRange(bytes);

                        bytes = LongToByteArray(file_number_bytes_read, 4);
                        bytes_to_send.AddRange(bytes);

                        if (file_revision >= fw_revision_2inpower) {
                            bytes = LongToByteArray(file_count, 2);
                            bytes_to_send.AddRange(bytes);

                            foreach (long l in file_length) {
                                bytes = LongToByteArray(l, 4);
                                bytes_to_send.AddRange(bytes);
                            }
                        }

                        // The length field counts itself, hence +2, and goes after the 4-byte
                        // block-count/block-number header; that is why payload_length_index was recorded
                        // before the rest was appended.
                        bytes = LongToByteArray(bytes_to_send.Count + 2, 2);

                        bytes_to_send.InsertRange(payload_length_index, bytes);

                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_0 + " ... ");
                        }

                        // Block 0 must be acknowledged by an fw_state change to a value below 100,
                        // as SendBurstTransfer checks. A false result turns into an exception that
                        // fails this attempt.
                        retio = SendBurstTransfer(bytes_to_send.ToArray(), 3000);

                        if (!retio) {
                            throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Failure_sending_message_to_device);
                        }

                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                        }
                        Log("Burst Message Succeeded " + block_number);

                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(1);
                        }


                        // Clears the cached F1_1 and waits for fw_state 3 for up to 5 s (one third
                        // of FW_LOAD_TOUT_MSEC), carrying on without error on timeout.
                        m_last_msgf1_1 = null;
                        current_datetime = DateTime.Now;
                        while (LastMsgF1_1 == null || LastMsgF1_1.msgf1_1_fw_state != 3) {
                            _Sleep(10);

                            if (DateTime.Now.Subtract(current_datetime).TotalMilliseconds >= FW_LOAD_TOUT_MSEC / 3.0) {
                                break;
                            }
                        }



                        // Data blocks read the file from just past the header, the offset where
                        // FwLoadFile_ReadHeader stopped parsing.
                        current_position = file_header_size;

                        retio = true;
                        // Blocks are numbered from 1 to file_block_number. Each frame is [total
                        // blocks, block number, length, data], and every block but the last holds
                        // block_length bytes.
                        for (block_number = 1; retio && block_number <= file_block_number; block_number++) {
                            bytes_to_send.Clear();

                            bytes = LongToByteArray(file_block_number, 2);
                            bytes_to_send.AddRange(bytes);
                            bytes = LongToByteArray(block_number, 2);
                            bytes_to_send.AddRange(bytes);

                            payload_length_index = bytes_to_send.Count;

                            bytes = new byte[(int)block_length];

                            // The last block takes only what remains: with a 1050-byte file, a
                            // 28-byte header and 256-byte blocks, blocks 1 to 3 carry 256 bytes
                            // each and block 4 carries 1050 - 28 - 768 = 254.
                            long byte_to_copy = current_position + bytes.Length <= file_bytes.Length ? bytes.Length : (file_bytes.Length - current_position);
                            Array.Copy(file_bytes, (int)current_position, bytes, 0, (int)byte_to_copy);
                            current_position += byte_to_copy;

                            byte[] bytes_to_copy = new byte[byte_to_copy];
                            Array.Copy(bytes, bytes_to_copy, (int)byte_to_copy);
                            bytes_to_send.AddRange(bytes_to_copy);

                            // Here the length covers the whole frame: 256 data bytes plus the 4
                            // prefix bytes make Count 260, and the value 262 is inserted at index
                            // 4.
                            bytes = LongToByteArray(bytes_to_send.Count + 2, 2);
                            bytes_to_send.InsertRange(payload_length_index, bytes);

                            if (progressDialog != null) {
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(String.Format(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_n, block_number, file_block_number) + " ... ");
                            }

                            // Each block must change fw_state to a value below 100 within
                            // SendBurstTransfer's retries. Any failure throws, and the next
                            // attempt restarts from block 0.
                            retio = SendBurstTransfer(bytes_to_send.ToArray(), 3000);

                            if (!retio) {
                                throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Failure_sending_message_to_device);
                            }

                            if (progressDialog != null) {
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                            }

                            if (progressDialog != null) {
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue((int)block_number + 1);
                            }
                            Log("Burst Message Succeeded " + block_number);
                        }



                        if (retio) {
                            m_last_msgf1_1 = null;
                            current_datetime = DateTime.Now;
                            // Waits up to 12 s (four fifths of FW_LOAD_TOUT_MSEC) for a fresh F1_1
                            // whose fw_state is either 0 or at least 100. A final 0 means success;
                            // any other value fails the attempt.
                            while (LastMsgF1_1 == null || (LastMsgF1_1.msgf1_1_fw_state != 0 && LastMsgF1_1.msgf1_1_fw_state < FW_FILE_REV_INPOWER)) {
                                _Sleep(10);

                                if (DateTime.Now.Subtract(current_datetime).TotalMilliseconds >= FW_LOAD_TOUT_MSEC * 4.0 / 5.0)
                                    break;
                            }

                            // --------------------------------------------

                            if (LastMsgF1_1 == null) {
                                throw new IxroraBikePowerMeterException("MsgF1_1 " + MsgLocale.error_not_received_after_last_burst);
                            }

                            // The reset uses the serial captured before the transfer, and its
                            // errors are ignored. The attempt still counts as successful because
                            // retio is true at this point.
                            if (LastMsgF1_1.msgf1_1_fw_state == 0) {
                                if (progressDialog != null) {
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset + " ... ");
                                }
                                try {
                                    CmdReset(reboot_sn, false);
                                }
                                catch { } // provo a fare un reset ma e' probabile che ho gia' formattato---> va in timeout

                                if (progressDialog != null) {
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                                }
                            }
                            else {
                                if (progressDialog != null) {
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Error_returned_from_device + " " + LastMsgF1_1.msgf1_1_fw_state + Environment.NewLine);
                                }

                                throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Failure_during_file_transfer);
                            }
                        }
                    } catch (IxroraBikePowerMeterException ex) {
                        // Catches only library exceptions raised within this attempt; the loop
                        // then tries again until ACK_MSG_RETRIES attempts have been used.
                        Log("Firmware loading error " + ex.Message);
                        retio = false;
                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(Environment.NewLine + MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_error + ": " + ex.Message + Environment.NewLine);
                        }
                    }
                    Log("Firmware loading result: " + (retio ? "Ok" : "Failed") + " retry=" + retry);

                    if (progressDialog != null) {
                        progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_result + ": " + (retio ? MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok : MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Failed) + Environment.NewLine);
                    }
                }

                Log(function_name + " ok");

                // fw_loaded is set only on this normal return, so the finally block sends the
                // abort reset after every unsuccessful or exceptional outcome.
                fw_loaded = retio;
                return fw_loaded;



            } catch (IxroraBikePowerMeterException ex) {
                if (progressDialog != null) {
                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(Environment.NewLine + MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_error + ": " + ex.Message + Environment.NewLine);
                }

                Log(function_name + " failed " + ex.Message);
                throw;
            } finally {
                // clean business
                try {
                    // Runs even while an exception is propagating. CmdReset(null, false) uses
                    // SERIAL_NUMBER_NO_CHECK and keeps the caches, and its own failures are
                    // swallowed so they cannot replace the original exception.
                    if (!fw_loaded) {
                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset_abort_loading + " ... ");
                        }
                        CmdReset(null, false);
                        if (progressDialog != null) {
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                        }
                    }
                } catch { }
            }
        }

        /// <summary>
        /// Parses the little-endian header fields in order from the first 50 bytes, so every field
        /// must lie within them. file_header_size is the offset where parsing stopped, and
        /// file_block_number is how many block_length blocks the rest of the file needs.
        /// </summary>
        public static void FwLoadFile_ReadHeader(byte[] file_bytes, out long file_id, out long file_model, out long file_rev, out long hw_man_id, out long hw_model, out long hw_rev_min, out long hw_rev_max, out long fw_rev, out long fw_crc, out long fw_base_addr, out long block_length, out long file_num_bytes, out long file_header_size, out long file_block_number, out long file_count, out List<long> file_length)
        {
            byte[] bytes;

            bytes = new byte[50];

            // Throws ArgumentException if the file is shorter than the 50 bytes copied here.
            Array.Copy(file_bytes, bytes, bytes.Length);

            long pos = 0;
            long size_to_read = 2;
            long ret;

            // FILE_ID
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            file_id = ret;

            // FILE_MODEL
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            file_model = ret;

            // FILE_REV
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            file_rev = ret;

            long fw_revision_2inpower = FW_FILE_REV_2INPOWER;

            // HW_MAN_ID
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            hw_man_id = ret;

            // HW_MODEL
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            hw_model = ret;

            // HW_REV_MIN
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            hw_rev_min = ret;

            // HW_REV_MAX
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            hw_rev_max = ret;

            // The revision is stored as two single bytes, low part first, and packed as fw_rev2 *
            // 100 + fw_rev1; bytes 05 02 give 205.
            size_to_read = 1;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            long fw_rev1 = ret;

            size_to_read = 1;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            long fw_rev2 = ret;

            // FW_REV
            fw_rev = fw_rev2 * FW_FILE_REV_INPOWER + fw_rev1;

            // PROGMEM_SIZE
            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            fw_crc = ret;

            // PROGMEM_BASE_SET
            size_to_read = 4;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            fw_base_addr = ret + 0;

            size_to_read = 4;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            file_num_bytes = ret;

            size_to_read = 2;
            ret = ByteArrayToLong(bytes, pos, size_to_read);
            pos += size_to_read;
            block_length = ret;



            long temp_file_count = 0;
            List<long> temp_file_length = new List<long>();
            // Only headers of revision 110 and later carry the file count and one 4-byte length
            // per file. Older headers end after block_length at offset 28, and a revision 110
            // header with N files ends at 30 + 4N, so at most five lengths fit in the 50 bytes
            // copied.
            if (file_rev >= fw_revision_2inpower) {
                size_to_read = 2;
                ret = ByteArrayToLong(bytes, pos, size_to_read);
                pos += size_to_read;
                temp_file_count = ret;

                for (int i = 0; i < temp_file_count; i++) {
                    size_to_read = 4;
                    ret = ByteArrayToLong(bytes, pos, size_to_read);
                    pos += size_to_read;
                    temp_file_length.Add(ret);
                }
            }

            long pos_start = pos;

            // Ceiling division by truncation: with 1050 bytes, a 28-byte header and 256-byte
            // blocks, (1050 - 28 - 1) / 256 + 1 = 4.99, which casts to 4 blocks for the 1022 data
            // bytes.
            long file_block_number_temp = (long)(((double)file_bytes.Length - pos_start - 1) / block_length + 1);

            file_count = temp_file_count;
            file_length = temp_file_length;
            file_header_size = pos_start;
            file_block_number = file_block_number_temp;
        }



/// <summary>
/// Converts between a frequency and a period by dividing 32768 by the other value. Setting 8
/// requests period 4096, and a stored period of 4096 reads back as 8. Setting 0 maps to the default
/// period, so the setter never divides by zero.
/// </summary>
public int WorkingFrequency
        {
            get {
                return (ushort)((m_ant_device_period == DEF_WORKING_PERIOD ? DEF_WORKING_FREQ : 32768 / m_ant_device_period));
            }
            set {
                ushort working_period = (value == DEF_WORKING_FREQ ? DEF_WORKING_PERIOD : (ushort)(32768 / value));
                SetWorkingPeriod_(working_period);
            }
        }

        /// <summary>
        /// Each accessor returns the cached reference under the lock. The handler replaces these
        /// references with new objects rather than editing them, apart from the 0x13 fields it sets
        /// right after creating that message.
        /// </summary>
        public ANT_MSG LastMsg {
            get {
                lock (this) {
                    return m_last_msg;
                }
            }
        }

        public ANT_MSG_10 LastMsg10 {
            get {
                lock (this) {
                    return m_last_msg10;
                }
            }
        }

        public ANT_MSG_13 LastMsg13 {
            get {
                lock (this) {
                    return m_last_msg13;
                }
            }
        }

        public ANT_MSG_50 LastMsg50 {
            get {
                lock (this) {
                    return m_last_msg50;
                }
            }
        }

        public ANT_MSG_51 LastMsg51 {
            get {
                lock (this) {
                    return m_last_msg51;
                }
            }
        }

        public ANT_MSG_52 LastMsg52 {
            get {
                lock (this) {
                    return m_last_msg52;
                }
            }
        }

        public ANT_MSG_F1_1 LastMsgF1_1 {
            get {
                lock (this) {
                    return m_last_msgf1_1;
                }
            }
        }

        /// <summary>
        /// Returns -1 when no value is stored; the int? result is not null here.
        /// </summary>
        public int? GetRssi()
        {
            return m_rssi;
        }


        // Log
        private void Log(string text)
        {
            // Appends a line break to every entry. With no subscriber, nothing is emitted, though
            // callers still build the strings.
            if (ev_log != null) {
                ev_log(text + Environment.NewLine);
            }
        }

        // -- open Connection VOID
        private void OpenConnection(IBthDevice bth_device, ushort rate_hz = DEF_WORKING_FREQ, bool disable_events = false, bool initialize_status = true)
        {
            const string function_name = "OpenConnection";

            try {
                Log(function_name + " device_name:" + bth_device.BthDeviceName + " rate_hz:" + rate_hz + " disable_events:" + disable_events.ToString() + " initialize_status:" + initialize_status.ToString() + " ...");

                // storing data
                m_bth_device = bth_device;

                // START: hook up events
                m_bth_device.BthCharacteristicNotified += Bth_device_BthCharacteristicNotified;
                m_bth_device.BthDeviceConnected += Bth_device_BthDeviceConnected;
                m_bth_device.BthDeviceDisconnected += Bth_device_BthDeviceDisconnected;
                // END: hook up events

                // STATUS UPDATE START
                try {
                    // The handlers above are attached before Connect runs, so a connected event
                    // raised while Connect runs reaches the handler. If Connect throws they are
                    // detached again and the exception propagates unchanged.
                    m_bth_device.Connect();
                } catch {
                    m_bth_device.BthCharacteristicNotified -= Bth_device_BthCharacteristicNotified;
                    m_bth_device.BthDeviceConnected -= Bth_device_BthDeviceConnected;
                    m_bth_device.BthDeviceDisconnected -= Bth_device_BthDeviceDisconnected;
                    throw;
                }

                // Counters, the statistics window and, with initialize_status, the caches and RSSI
                // are reset after Connect returns, so readings from a previous device do not carry
                // into the new session.
                lock (this) {
                    m_device_is_connected = true;
                    m_connect_num_ticks = Environment.TickCount;
                    m_rx_msg_total_without_error = 0;
                    m_rx_msg_total_with_error = 0;
                    m_rx_msg_partial_res.Clear();

                    if (initialize_status) {
                        m_last_msg = null;
                        m_last_msg10 = null;
                        m_last_msg13 = null;
                        m_last_msg50 = null;
                        m_last_msg51 = null;
                        m_last_msg52 = null;
                        m_last_msgf1_1 = null;
                        m_last_msg01 = null;
                        m_rssi = -1;

                        m_fast_first_msg = true;
                    }
                }
                // STATUS UPDATE END

                if (!disable_events) {
                    // Raised after the state reset, so an ev_connect subscriber already sees
                    // IsConnected() return true.
                    SendEventConnected();
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- close Connection VOID
        private void ShutdownConnection(bool disable_events = false, bool signal_lost = false)
        {
            const string function_name = "ShutdownConnection";

            try {
                Log(function_name + " disable_events:" + disable_events.ToString() + " signal_lost:" + signal_lost.ToString() + " ...");

                // START: hook up events
                m_bth_device.BthCharacteristicNotified -= Bth_device_BthCharacteristicNotified;
                m_bth_device.BthDeviceConnected -= Bth_device_BthDeviceConnected;
                m_bth_device.BthDeviceDisconnected -= Bth_device_BthDeviceDisconnected;
                // END: hook up events

                // STATUS UPDATE
                lock (this) {
                    // The handlers were detached just above, so later notifications from this
                    // device are no longer decoded. The flag is cleared before Disconnect, so
                    // IsConnected already reports false while it runs.
                    m_device_is_connected = false;
                }

                m_bth_device.Disconnect();

                // From here a new Connect is needed before any further command or wait, since
                // those dereference the device.
                m_bth_device = null;

                if (!disable_events) {
                    // signal_lost is passed through unchanged to ev_disconnect subscribers.
                    SendEventDisconnected(signal_lost);
                }

                Log(function_name + " ok");
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        // -- send event Connected VOID
        private void SendEventConnected()
        {
            if (ev_connect != null) {
                ev_connect();
            }
        }

        // -- send event Disconnected VOID
        private void SendEventDisconnected(bool signal_lost = false)
        {
            if (ev_disconnect != null) {
                ev_disconnect(signal_lost);
            }
        }



        //-------------------------------------------------------------------------------------------------------------
        // CMD Setting band rate
        //-------------------------------------------------------------------------------------------------------------

        private void SetWorkingPeriod_(int working_period) {
        }

        private bool SendAcknowledgedMsg(byte[] data, uint ackWaitTime) {
            const string function_name = "SendAcknowledgedMsg";

            try {
                Log(function_name + " ...");
                // Waits up to 20 s each for the custom service and the command characteristic to
                // appear, polling every 100 ms, then writes with up to ACK_MSG_RETRIES attempts
                // 500 ms apart. It returns true or throws; any reply arrives later through
                // notifications.
                IBthService bth_service = GetBthService(m_bth_device, BTH_SERVICE_IXRORA_CUSTOM_ANT, 20000);
                IBthCharacteristic bth_characteristic = null;
                Exception last_exc = null;

                if (bth_service != null)
                    bth_characteristic = GetBthCharacteristic(bth_service, BTH_CHARACTERISTIC_SEND_COMMANDS, 20000);

                if (bth_characteristic == null)
                    throw new IxroraBikePowerMeterException("sendAcknowledgedData (null BTH_CHARACTERISTIC_SEND_COMMANDS) " + MsgLocale.error_msg_failed, last_exc);

                // invio
                int retry;

                // retry reaches ACK_MSG_RETRIES only when every write threw, which is how the
                // check below tells exhaustion from success.
                for (retry = 0; retry < ACK_MSG_RETRIES; retry++) {
                    try {
                        bth_characteristic.WriteBthCharacteristic(data);
                        break;
                    } catch (Exception ex) {
                        last_exc = ex;

                        _Sleep(500);
                    }
                }
                if (retry == ACK_MSG_RETRIES) {
                    if (last_exc != null)
                        throw new IxroraBikePowerMeterException("sendAcknowledgedData " + MsgLocale.error_msg_failed, last_exc);
                    else
                        throw new IxroraBikePowerMeterException("sendAcknowledgedData " + MsgLocale.error_msg_failed);
                }

                Log(function_name + " ok");

                return true;
            } catch (Exception ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }

        private bool SendBurstTransfer(byte[] data, uint completeWaitTime)
        {
            const string function_name = "SendBurstTransfer";

            try {
                Log(function_name + " ...");

                int retry;
                byte[] bb = new byte[18];

                // Burst transfer is refused for INPOWER devices. The method returns false, and
                // FwLoadFile turns that into a failed attempt.
                if (GetPowerModel() == POWER_MODEL.INPOWER) {
                    return false;
                }

                int max_retry = ACK_BLOCK_RETRIES;

                // Unlike SendAcknowledgedMsg, the service and characteristic are looked up once
                // without waiting, so a missing characteristic fails at once.
                IBthService bth_service = m_bth_device.GetBthService(BTH_SERVICE_IXRORA_CUSTOM_ANT);
                IBthCharacteristic bth_characteristic = null;
                Exception last_exc = null;

                if (bth_service != null)
                    bth_characteristic = bth_service.GetBthCharacteristic(BTH_CHARACTERISTIC_SEND_BURST_DATA);

                if (bth_characteristic == null)
                    throw new IxroraBikePowerMeterException("SendBurstTransfer (null BTH_CHARACTERISTIC_SEND_BURST_DATA) " + MsgLocale.error_msg_failed, last_exc);

                List<byte> bytes_to_send = data.ToList();
                // Pads with zeros to a multiple of 16 so every frame carries exactly 16 data
                // bytes; a 37-byte block 0 becomes 48 bytes and goes out as three frames.
                while (bytes_to_send.Count % 16 != 0) {
                    bytes_to_send.Add(0x00);
                }
                int block_count_tot_int = bytes_to_send.Count / 16;
                for (retry = 0; retry < max_retry; retry++)
                {
                    // Each round needs a cached F1_1 message as its baseline. The fw_state before
                    // sending is the value a successful burst must change.
                    if (LastMsgF1_1 == null) {
                        return false;
                    }

                    long old_fw_state = LastMsgF1_1.msgf1_1_fw_state;

                    int block_count;
                    for (block_count = 1; block_count <= block_count_tot_int; block_count++)
                    {
                        // Each frame is [frame count, 1-based frame index, 16 data bytes], with
                        // both counts cast to one byte. Writes go without response; a failed write
                        // is remembered and followed by a 50 ms pause, and the remaining frames
                        // are still sent.
                        bb[0] = (byte)block_count_tot_int;
                        bb[1] = (byte)block_count;
                        Array.Copy(bytes_to_send.ToArray(), (block_count - 1) * 16, bb, 2, 16);
                        try {
                            bth_characteristic.WriteWithoutReponseBthCharacteristic(bb);
                        }
                        catch (Exception ex) {
                            this._Sleep(50);
                            last_exc = ex;
                        }
                    }

                    DateTime current_datetime = DateTime.Now;
                    // Waits up to 5 s for the device to report a different fw_state.
                    while (DateTime.Now.Subtract(current_datetime).TotalMilliseconds < 5000) {
                        if (LastMsgF1_1 != null && LastMsgF1_1.msgf1_1_fw_state != old_fw_state) {
                            break;
                        }
                        _Sleep(10);
                    }

                    // Success needs a changed state below 100. A changed state of 100 or more, or
                    // no change at all, leads to a 500 ms pause and a full resend of every frame.
                    if (LastMsgF1_1 != null && LastMsgF1_1.msgf1_1_fw_state != old_fw_state && LastMsgF1_1.msgf1_1_fw_state < FW_FILE_REV_INPOWER) {
                        break;
                    }

                    _Sleep(500);
                }
                // After ACK_BLOCK_RETRIES rounds it throws if any write failed along the way, and
                // otherwise returns false.
                if (retry == max_retry) {
                    if (last_exc != null)
                        throw new IxroraBikePowerMeterException("SendBurstTransfer" + MsgLocale.error_msg_failed, last_exc);
                    else
                        return false;
                }
                Log(function_name + " ok");

                return true;
            } catch (IxroraBikePowerMeterException ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            } catch (Exception ex) {
                Log(function_name + " failed " + ex.ToString());
                throw;
            }
        }



        // -- Event handlers VOID


        private void Bth_device_BthDeviceConnected(object sender, BthDeviceConnectEventArgs e)
        {
            const string function_name = "Bth_device_BthDeviceConnected";

            // Runs under the instance lock and enables notifications on the two receive
            // characteristics, where present, each time the device connects; without this no
            // message reaches the decoder. Errors are logged and swallowed, so this handler does
            // not throw back into the driver.
            lock (this) {
                try {
                    // *** Connetto le 3 notifiche ***
                    IBthService bth_service = m_bth_device.GetBthService(BTH_SERVICE_IXRORA_CUSTOM_ANT);

                    if (bth_service != null) {
                        IBthCharacteristic bth_characteristic = bth_service.GetBthCharacteristic(BTH_CHARACTERISTIC_RECEIVE_DATA);
                        if (bth_characteristic != null) {
                            bth_characteristic.NotifyBthCharacteristic(true);
                        }

                        bth_characteristic = bth_service.GetBthCharacteristic(BTH_CHARACTERISTIC_RECEIVE_DATA_FAST);
                        if (bth_characteristic != null) {
                            bth_characteristic.NotifyBthCharacteristic(true);
                        }
                    }

                    // Clears the flag that CmdReset sets, once a connect event arrives.
                    m_disconnect_after_reset = false;

                    Log(function_name + " ok");
                } catch (Exception ex) {
                    Log(function_name + " failed " + ex.ToString());
                }
            }
        }

        private void Bth_device_BthDeviceDisconnected(object sender, BthDeviceDisconnectEventArgs e)
        {
            // Only logs. The connection flag and the attached handlers stay as they are until
            // Disconnect or a new Connect runs.
            const string function_name = "Bth_device_BthDeviceDisconnected";

            try {
                Log(function_name + " ok");
            } catch (Exception ex) {
                Log(function_name + " failed " + ex.ToString());
            }
        }

        private void Bth_device_BthCharacteristicNotified(object sender, BthCharacteristicNotifyEventArgs e) {
            // debug
            StringBuilder sb = new StringBuilder(512);
            // Every notification is logged as a timestamped hex dump before decoding, so log
            // volume grows with traffic.
            sb.AppendLine("<" + DateTime.Now.ToString("HH:mm:ss.ffffzzz") + ">");
            byte[] notified_data = e.Data;
            for (int i = 0; i < notified_data.Length; i++) {
                byte b = notified_data[i];
                sb.Append(b.ToString("X2") + " ");
            }
            sb.AppendLine("");
            Log(sb.ToString());

            List<ANT_MSG> msgs = new List<ANT_MSG>();
            // A notification on the regular characteristic becomes one message stamped with its
            // arrival time. It also makes the next fast packet start a new time base.
            if (e.BthCharacteristic.UuidBthCharacteristic == BTH_CHARACTERISTIC_RECEIVE_DATA) {
                DateTime msg_datetime = DateTime.Now;
                ANT_MSG msg = new ANT_MSG(0, e.Data, msg_datetime);

                msgs.Add(msg);

                m_fast_first_msg = true;
            }
            else if (e.BthCharacteristic.UuidBthCharacteristic == BTH_CHARACTERISTIC_RECEIVE_DATA_FAST) {
                // Fast packets must be exactly 20 bytes; other lengths are dropped before they are
                // counted.
                if (e.Data.Length != 20) {
                    // ERRORE
                    return;
                }

                byte[] msg_powervalue = new byte[8];
                byte[] msg_pwrcalibration = new byte[8];
                byte[] msg_cmdstatus = new byte[8];

                // Byte 1 holds three 2-bit ids in bits 5-4, 3-2 and 1-0, each added to 0xF2. A
                // value of 0x24 gives 0xF4, 0xF3 and 0xF2 for the three payloads. A 2-bit id of 3
                // yields 0xF5, which the dispatch below does not decode.
                byte msg_powervalue_id = (byte)(0xF2 + ((e.Data[1] >> 4) & 0x3));
                byte msg_pwrcalibration_id = (byte)(0xF2 + ((e.Data[1] >> 2) & 0x3));
                byte msg_cmdstatus_id = (byte)(0xF2 + (e.Data[1] & 0x3));
                byte ch_cnt = e.Data[0];

                // The first fast packet after a regular one fixes the reference clock and counter,
                // so later times are measured from it.
                if (m_fast_first_msg) {
                    m_fast_datetime_init = DateTime.Now;
                    m_fast_timetag_init = m_fast_timetag_curr = (int)ch_cnt;

                    m_fast_first_msg = false;
                }

                // Unwraps the 8-bit counter into a growing int. With a previous value of 0x1FE
                // (510) and ch_cnt 0x01, the masked sum is 0x101 (257), which is below 510, so 256
                // is added to give 513.
                int cnt = (int)(m_fast_timetag_curr & 0xFFFFFF00) + ch_cnt;
                if (cnt < m_fast_timetag_curr) {
                    cnt += 0x00000100;
                }

                // Each counter step counts as three samples: at 100 samples per second, a counter
                // 6 past the start places the packet 6 * 3 / 100 = 0.18 s after the reference
                // time.
                DateTime dt = m_fast_datetime_init.AddSeconds((cnt - m_fast_timetag_init) * 3.0 / m_rate_fastdata_samplespersec);

                m_fast_timetag_curr = cnt;

                // The three payloads get times one sample apart, ending at dt; at 100 samples per
                // second they land 20 ms, 10 ms and 0 ms before dt.
                DateTime dt1 = dt.AddSeconds(-2.0 / m_rate_fastdata_samplespersec);
                DateTime dt2 = dt.AddSeconds(-1.0 / m_rate_fastdata_samplespersec);
                DateTime dt3 = dt;

                // Each built 8-byte payload is [id, counter, six data bytes] taken from offsets 2,
                // 8 and 14 of the packet, so it decodes like a regular message.
                msg_powervalue[0] = msg_powervalue_id;
                msg_powervalue[1] = ch_cnt;
                Array.Copy(e.Data, 2, msg_powervalue, 2, 6);

                msg_pwrcalibration[0] = msg_pwrcalibration_id;
                msg_pwrcalibration[1] = ch_cnt;
                Array.Copy(e.Data, 8, msg_pwrcalibration, 2, 6);

                msg_cmdstatus[0] = msg_cmdstatus_id;
                msg_cmdstatus[1] = ch_cnt;
                Array.Copy(e.Data, 14, msg_cmdstatus, 2, 6);

                // 3 messaggi, con logica di lettura modificata, con nuovo Boot F7_2
                ANT_MSG msg_powervalue_ant = new ANT_MSG(0, msg_powervalue, dt1);
                msgs.Add(msg_powervalue_ant);

                msg_powervalue_ant = new ANT_MSG(0, msg_pwrcalibration, dt2);
                msgs.Add(msg_powervalue_ant);

                msg_powervalue_ant = new ANT_MSG(0, msg_cmdstatus, dt3);
                msgs.Add(msg_powervalue_ant);
            }
            else {
                // Caratteristica sconosciuta ... Condizione impossibile perche' disconnessa
                return;
            }

            foreach (ANT_MSG i in msgs) {
                DateTime msg_datetime = i.MsgTimeReceived;
                byte[] message_payload = i.MsgPayLoad;

                // Every payload produced is counted as received without error and added to the
                // window before decoding, including payloads the switch does not recognise.
                lock (this) {
                    m_rx_msg_total_without_error++;

                    PARTIAL_RES_DATA partial_res_data;
                    partial_res_data.res = true;
                    partial_res_data.date = msg_datetime;
                    m_rx_msg_partial_res.Add(partial_res_data);
                }

                ANT_MSG item = null;

                // Decoding, caching and the ev_ant_msg call all happen inside this lock. The inner
                // lock(this) below re-enters the monitor this thread already holds, which C#
                // allows.
                lock (this) {
                    // decode first byte indicates the type of message received
                    byte first_byte = message_payload[0];

                    // The first byte selects the message class. Unknown first bytes, and 0x01,
                    // 0x02 or 0xF1 messages with an unrecognised second byte, leave item null, so
                    // nothing is cached or published.
                    switch (first_byte) {
                        case (byte)0x50:
                            m_last_msg50 = new ANT_MSG_50(message_payload, msg_datetime);
                            item = m_last_msg50;
                            break;
                        case (byte)0x51:
                            m_last_msg51 = new ANT_MSG_51(message_payload, msg_datetime);
                            item = m_last_msg51;
                            break;
                        case (byte)0x52:
                            m_last_msg52 = new ANT_MSG_52(message_payload, msg_datetime);
                            item = m_last_msg52;
                            break;
                        case (byte)0x10:
                            m_last_msg10 = new ANT_MSG_10(message_payload, msg_datetime);
                            item = m_last_msg10;
                            break;
                        case (byte)0x13:
                            m_last_msg13 = new ANT_MSG_13(message_payload, msg_datetime);

                            // Adjusts the new 0x13 message by device family. INPOWER marks right
                            // pedal smoothness invalid; the other three families recompute oca_deg
                            // from bytes 6-7 as a little-endian value halved, so bytes 2C 01 give
                            // 300 / 2 = 150.0. An INVALID model leaves the message as parsed.
                            switch (GetPowerModel()) {
                                case POWER_MODEL.INPOWER:
                                    m_last_msg13.msg13_right_pedal_smoothness_perc_is_valid = false;
                                    m_last_msg13.msg13_oca_deg_is_valid = true;
                                    break;

                                case POWER_MODEL.TURBOTRAINER:
                                case POWER_MODEL.INPOWERDM:
                                case POWER_MODEL.INSPIDER:
                                    m_last_msg13.msg13_oca_deg_is_valid = true;
                                    m_last_msg13.msg13_oca_deg = (((double)((((uint)message_payload[7]) << 8) | message_payload[6]))) / 2;
                                    break;
                            }

                            item = m_last_msg13;
                            break;
                        case (byte)0x01:
                            // 0xAC/0xAF and 0xBB/0xBD replies share m_last_msg01 but use different
                            // classes, which is how the calibration methods tell them apart with a
                            // type check.
                            if (message_payload[1] == 0xAC || message_payload[1] == 0xAF) {
                                m_last_msg01 = new ANT_MSG_01_AC_AF(message_payload, msg_datetime);
                                item = m_last_msg01;
                            }
                            else if (message_payload[1] == 0xBB || message_payload[1] == 0xBD) {
                                m_last_msg01 = new ANT_MSG_01_BB_BD(message_payload, msg_datetime);
                                item = m_last_msg01;
                            }
                            break;
                        case (byte)0x02:
                            if (message_payload[1] == 0x01) {
                                m_last_msg02_1 = new ANT_MSG_02_1(message_payload, msg_datetime);
                                item = m_last_msg02_1;
                            }
                            break;
                        case (byte)0xF1:
                            if (message_payload[1] == 0x01) {
                                m_last_msgf1_1 = new ANT_MSG_F1_1(message_payload, msg_datetime);
                                item = m_last_msgf1_1;
                            }
                            break;
                        // Fast-data payloads are published through m_last_msg and ev_ant_msg but
                        // have no per-type cache.
                        case (byte)0xF2:
                            item= new ANT_MSG_F2(message_payload, msg_datetime);
                            break;
                        case (byte)0xF3:
                            item = new ANT_MSG_F3(message_payload, msg_datetime);
                            break;
                        case (byte)0xF4:
                            item = new ANT_MSG_F4(message_payload, msg_datetime);
                            break;
                    }

                    if (item != null) {
                        lock (this) {
                            m_last_msg = item;
                        }

                        if (ev_ant_msg != null) {
                            ev_ant_msg(item);
                        }
                    }
                }

                // remove old msg
                lock (this) {
                    // Trims from the front, so the window keeps the newest MAX_MSG_PARTIAL
                    // receipts in arrival order.
                    while (m_rx_msg_partial_res.Count > MAX_MSG_PARTIAL) {
                        m_rx_msg_partial_res.RemoveAt(0);
                    }
                }
            }
        }



        //-------------------------------------------------------------------------------------------------------------
        // Time utility
        //-------------------------------------------------------------------------------------------------------------

        private void _Sleep(int milliseconds)
        {
            // Sleeps through the driver's SleepWithEvents and blocks the calling thread on the
            // returned task with Wait. It dereferences m_bth_device, so it needs an open
            // connection.
            m_bth_device.BthDrv.SleepWithEvents(milliseconds).Wait();
        }

        /// <summary>
        /// Polls every 100 ms until the service appears or timeout_msec passes, and returns null on
        /// timeout instead of throwing.
        /// </summary>
        private IBthService GetBthService(IBthDevice bth_device, Guid uuid_bth_service, double timeout_msec)
        {
            IBthService retio = null;

            DateTime time_start = DateTime.Now;
            while (DateTime.Now.Subtract(time_start).TotalMilliseconds < timeout_msec) {
                retio = bth_device.GetBthService(uuid_bth_service);

                if (retio != null)
                    break;
                bth_device.BthDrv.SleepWithEvents(MAX_MSG_PARTIAL).Wait();
            }
            return retio;
        }

        /// <summary>
        /// Same polling as GetBthService, one level down, reaching the driver for its sleep through
        /// the service's device.
        /// </summary>
        private IBthCharacteristic GetBthCharacteristic(IBthService bth_service, Guid uuid_bth_characteristic, double timeout_msec)
        {
            IBthCharacteristic retio = null;

            DateTime time_start = DateTime.Now;
            while (DateTime.Now.Subtract(time_start).TotalMilliseconds < timeout_msec) {
                retio = bth_service.GetBthCharacteristic(uuid_bth_characteristic);

                if (retio != null)
                    break;
                bth_service.BthDevice.BthDrv.SleepWithEvents(MAX_MSG_PARTIAL).Wait();
            }
            return retio;
        }

        //-------------------------------------------------------------------------------------------------------------
        // generic utility
        //-------------------------------------------------------------------------------------------------------------

        private static byte[] LongToByteArray(long data, long num_bytes)
        {
            // Keeps the first num_bytes bytes of BitConverter's 8-byte form. On a little-endian
            // host these are the low-order bytes, so 0x1234 with 2 bytes gives 34 12 and -2 with 4
            // bytes gives FE FF FF FF. Higher bytes are dropped without a range check.
            byte[] bytes = BitConverter.GetBytes(data);
            Array.Resize(ref bytes, (int)num_bytes);
            return bytes;
        }

        private static long ByteArrayToLong(byte[] byte_array, long byte_array_pos=0, long num_bytes=-1)
        {
            long ret = 0;

            if (num_bytes == -1) {
                num_bytes = byte_array.Length;
            }

            // Reads num_bytes bytes from byte_array_pos as a little-endian number, walking from
            // the last byte down and shifting left, so 34 12 gives 0x1234. With the default -1 the
            // whole array is read, and an 8-byte read with the top bit set yields a negative long.
            for (long i = num_bytes - 1; i >= 0; i--) {
                ret = (ret << 8) | byte_array[byte_array_pos + i];
            }

            return ret;
        }
    }
}
