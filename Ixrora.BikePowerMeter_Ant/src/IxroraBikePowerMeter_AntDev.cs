/*
 * Drives an ANT USB stick as a receiver for one bike power meter: it decodes the meter's broadcast
 * pages and sends it commands, calibration exchanges and firmware images. OpenConnection sets up
 * channel 0 and hooks the library callbacks. ANT_dChannelResponseHandler then counts good and
 * failed receptions and stores the latest decoded page of each kind in the m_last_msg fields under
 * lock(this). Command methods send an acknowledged 8-byte message, and those that expect a reply
 * first null the matching field and then poll it every 10 ms until the handler fills it or a
 * timeout passes. FwLoadFile builds on this to check a firmware file, stream it as burst blocks
 * while watching the F1_1 state page, and reset the device; static helpers write and parse that
 * file format in little-endian fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Ixrora.BikePowerMeter_Interfaces;

namespace Ixrora.BikePowerMeter_Ant
{
    /// <summary>
    /// Holds one ANT device instance with one open channel at a time. m_ant_device is replaced on
    /// every OpenConnection and set to null by ShutdownConnection. A command issued while
    /// disconnected therefore dereferences a null device and throws NullReferenceException, not the
    /// class's own exception type, so it is not caught by the command's catch block.
    /// </summary>
    public class IxroraBikePowerMeter_AntDev : IDisposable, IIxroraBikePowerMeter
    {
        #region Variables and Constants

        #region Reply responses
        /// <summary>
        /// 0 is a marker, not a rate. WorkingFrequency and OpenConnection map it to
        /// DEF_WORKING_PERIOD instead of dividing 32768 by it, which also keeps that division away
        /// from zero.
        /// </summary>
        public const ushort DEF_WORKING_FREQ = 0; // 4 Hz
        /// <summary>
        /// Channel period in units of 1/32768 s, the unit that every rate conversion here divides
        /// 32768 by; 32768 / 8182 comes to just over 4.
        /// </summary>
        private const ushort DEF_WORKING_PERIOD = 8182; // 4 Hz

        /// <summary>
        /// Manufacturer id that IsValidManufacturer accepts in page 50 and that FwLoadFile requires
        /// in the firmware file header.
        /// </summary>
        public const long HW_MAN_ID_ROTOR = 60;
        /// <summary>
        /// Expected values of the first two header fields of a firmware file. FwCreateFile writes
        /// FW_FILE_ID, and FwLoadFile rejects a file whose id or model differs.
        /// </summary>
        public const long FW_FILE_ID = 0x4657;
        public const long FW_FILE_MODEL = 1;
        /// <summary>
        /// Besides being one accepted file revision, this 100 is the divisor that splits a firmware
        /// revision into a major and a minor byte: fw_rev 123 gives major 1 and minor 23, and the
        /// reader rebuilds 1 * 100 + 23.
        /// </summary>
        public const long FW_FILE_REV_INPOWER = 100; // rev=1.00 --> 100
        /// <summary>
        /// The other accepted file revision. At or above it the header also carries a file count
        /// and a 4-byte length per file, both when FwCreateFile writes it and when
        /// FwLoadFile_ReadHeader parses it.
        /// </summary>
        public const long FW_FILE_REV_2INPOWER = 110; 
        public const long FW_HW_MAN_ID = 60;
        /// <summary>
        /// Hardware model numbers reported in page 50. GetPowerModel switches on model minus
        /// FW_HW_MODEL_INPOWER, so these values must stay in step with its cases, and FwLoadFile
        /// checks the file's model against the one the connected device reports.
        /// </summary>
        public const long FW_HW_MODEL_INPOWER = 114;
        public const long FW_HW_MODEL_INPOWER_2 = 300;
        public const long FW_HW_MODEL_2INPOWER = 115;
        public const long FW_HW_MODEL_INPOWERDM = 116;
        public const long FW_HW_MODEL_INSPIDER = 117;

        /// <summary>
        /// Substituted for a null hw_serial_number by every F0 command builder, so bytes 2–3 of
        /// those payloads are always filled.
        /// </summary>
        private static readonly byte[] SERIAL_NUMBER_NO_CHECK = { 0, 0 };
        #endregion

        #region Device/Status definitions
        // Current connection
        uint m_device_sn_connected = 0;
        /// <summary>
        /// Set by OpenConnection and nulled by ShutdownConnection or by a failed OpenConnection.
        /// GetChannel0 dereferences it without a null check.
        /// </summary>
        ANT_Managed_Library.ANT_Device m_ant_device;
        /// <summary>
        /// Volatile because the library callbacks read it without taking the lock. Each handler
        /// returns at once while it is false, and ShutdownConnection relies on that before it waits
        /// and shuts the device down.
        /// </summary>
        volatile bool m_ant_device_is_connected = false;
        double m_connect_num_ticks = 0;
        /// <summary>
        /// Lifetime counters, reset by OpenConnection and CmdStartRawData. An EVENT_RX_FAIL
        /// response increments the error counter and every non-event response increments the other;
        /// GetStatics adds the two for its total.
        /// </summary>
        long m_rx_msg_total_without_error = 0; // stadictics: received right packets    
        long m_rx_msg_total_with_error = 0; // stadictics: received EVENT_RX_BROKEN packets
        /// <summary>
        /// Current channel period, kept in step by SetWorkingPeriod_ only after the library accepts
        /// a new value. The WorkingFrequency getter is derived from it.
        /// </summary>
        int m_ant_device_period = DEF_WORKING_PERIOD;

        /// <summary>
        /// Size of the statistics window. The channel handler trims m_rx_msg_partial_res back to
        /// this many entries after each response.
        /// </summary>
        private const int MAX_MSG_PARTIAL = 100;
        /// <summary>
        /// One reception outcome in the statistics window, stamped with the library's receive time.
        /// An EVENT_RX_FAIL records false, and any other non-event response records true.
        /// </summary>
        private struct PARTIAL_RES_DATA
        {
            public bool res; // true - recebido sem erro, false - recebido com erro 
            public DateTime date;
        };
        /// <summary>
        /// The oldest entry sits at index 0 and is removed first, so GetStatics can take the first
        /// and last entries as the time span of the window.
        /// </summary>
        private List<PARTIAL_RES_DATA> m_rx_msg_partial_res = new List<PARTIAL_RES_DATA>(MAX_MSG_PARTIAL); // ultimos pacotes recebidos - estatistica

        /// <summary>
        /// -1 until a broadcast long enough to carry RSSI arrives. OpenConnection sets it back to
        /// -1 when it clears status.
        /// </summary>
        int             m_rssi = -1;
        /// <summary>
        /// Most recent decoded page of any kind, followed by the latest page of each kind. All are
        /// written by the channel handler inside lock(this). Commands that wait for a reply null
        /// the matching field before sending, so a page received earlier cannot count as the
        /// answer.
        /// </summary>
        ANT_MSG         m_last_msg;
        ANT_MSG_10      m_last_msg10;
        ANT_MSG_13      m_last_msg13;
        ANT_MSG_50      m_last_msg50;
        ANT_MSG_51      m_last_msg51;
        ANT_MSG_52      m_last_msg52;
        ANT_MSG_F1_1    m_last_msgf1_1;
        ANT_MSG_01      m_last_msg01;
        ANT_MSG_02_1    m_last_msg02_1;

        /// <summary>
        /// Send attempts per acknowledged message and per burst block in SendAcknowledgedMsg and
        /// SendBurstTransfer, with 500 ms pauses after failures.
        /// </summary>
        const int ACK_MSG_RETRIES = 5;
        const int ACK_BLOCK_RETRIES = 5;
        /// <summary>
        /// Longest wait in FwLoadFile for pages 50, 51 and F1_1 after the device enters download
        /// mode.
        /// </summary>
        const int FW_LOAD_TOUT_MSEC = 10000;

        /// <summary>
        /// Reply wait per attempt and number of attempts for the calibration and crank-length
        /// exchanges. CAL_MSG_RETRIES also bounds the number of whole firmware-load attempts.
        /// </summary>
        const int CAL_RESP_TOUT_MSEC = 2000;
        const int CAL_MSG_RETRIES = 5;

        /// <summary>
        /// Calibration messages carry a 2-byte parameter id in bytes 2–3 and a 4-byte value in
        /// bytes 4–7. The BB reply repeats the id ahead of the value.
        /// </summary>
        const int CAL_PARAM_ID_SIZE = 2;
        const int CAL_PARAM_VALUE_SIZE = 4;
        #endregion

        #region Events definitions
        /// <summary>
        /// Delegate shapes matching the library callbacks. The public events below use them to pass
        /// those callbacks on while connected.
        /// </summary>
        public delegate void dChannelResponseHandler(ANT_Managed_Library.ANT_Response response);
        public delegate void dDeviceNotificationHandler(ANT_Managed_Library.ANT_Device.DeviceNotificationCode notification, object notificationInfo);
        public delegate void dDeviceResponseHandler(ANT_Managed_Library.ANT_Response response);
        public delegate void dRawChannelResponseHandler(ANT_Managed_Library.ANT_Device.ANTMessage message, ushort messageSize);
        public delegate void dSerialErrorHandler(ANT_Managed_Library.ANT_Device sender, ANT_Managed_Library.ANT_Device.serialErrorCode error, bool isCritical);

        /// <summary>
        /// These events are raised from inside library callbacks as well as from the caller's own
        /// calls, so subscribers run on whichever thread produced them.
        /// </summary>
        public event dLog ev_log;
        public event dAntMsg ev_ant_msg;
        public event dConnect ev_connect;
        public event dDisconnect ev_disconnect;
        public event dDeviceResponseHandler ev_deviceResponse;
        public event dSerialErrorHandler ev_serialError;
        public event dDeviceNotificationHandler ev_DeviceNotification;
        public event dRawChannelResponseHandler ev_rawChannelResponse;
        public event dChannelResponseHandler ev_channelResponse;
        #endregion

        #endregion

        #region Construction/Destruction
        /// <summary>
        /// Does no work. The device instance is created later by OpenConnection, which is reached
        /// through Connect.
        /// </summary>
        public IxroraBikePowerMeter_AntDev()
        {
        }

        /// <summary>
        /// Standard dispose pattern. The class declares no finalizer, so only the disposing branch
        /// is ever reached with work to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disconnect logs and swallows IxroraBikePowerMeterException, so disposing a
                // connected object does not throw that type.
                if (m_ant_device_is_connected)
                    Disconnect();
            }
        }
        #endregion

        #region Connection Commands

        /// <summary>
        /// Failures of type IxroraBikePowerMeterException are logged and swallowed, leaving the
        /// object disconnected. Callers must check IsConnected. Other exception types propagate.
        /// </summary>
        public void Connect(uint device_sn = 0, ushort rate_hz = IxroraBikePowerMeter_AntDev.DEF_WORKING_FREQ)
        {
            string fn = "Connect";
            try
            {
                Log(fn + " to " + device_sn.ToString() + " ...");

                // An existing connection is torn down first. That raises ev_disconnect before the
                // new connection raises ev_connect.
                if (m_ant_device_is_connected)
                    ShutdownConnection();

                // Open new conection
                OpenConnection(device_sn, rate_hz);

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                // OpenConnection has already shut down any partly built device instance before
                // rethrowing, so only the flag needs resetting here.
                m_ant_device_is_connected = false;
            }
        }

        /// <summary>
        /// Does nothing but log when not connected. Like Connect, it swallows only
        /// IxroraBikePowerMeterException.
        /// </summary>
        public void Disconnect()
        {
            string fn = "Disconnect";
            try
            {
                Log(fn + " ...");

                if (m_ant_device_is_connected)
                    ShutdownConnection();

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the volatile flag. The signal-loss path clears that flag from a background
        /// thread with no call from the caller, so a true result can turn false at any moment.
        /// </summary>
        public bool IsConnected()
        {
            return m_ant_device_is_connected;
        }

        #endregion

        #region Device Commands

        /// <summary>
        /// Prefers the serial number carried by the last page 51. Without one it falls back to the
        /// serial attached to the most recent message of any kind, and it returns null only when no
        /// message is cached.
        /// </summary>
        public long? Serial_Number
        {
            get
            {
                if (LastMsg51 != null)
                {
                    return LastMsg51.msg51_serial_number;
                }
                else
                {
                    if (LastMsg != null)
                    {
                        return LastMsg.MsgSerialNumber_Long;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike Serial_Number, this reports only the page 51 value and gives null until a page 51
        /// has been received.
        /// </summary>
        public long? Serial_Number_Long
        {
            get
            {
                if (LastMsg51 != null)
                {
                    return LastMsg51.msg51_serial_number;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region internal device commands

        /// <summary>
        /// Sends F0 sub-command 0x01, then closes and reopens channel 0 with the default period, so
        /// a raised WorkingFrequency falls back to DEF_WORKING_PERIOD. With initialize_state it
        /// also forgets every cached page, so later reads wait for fresh ones. Errors of the
        /// class's exception type are logged and rethrown.
        /// </summary>
        public void CmdReset(byte[] hw_serial_number = null, bool initialize_state = true)
        {
            string fn = "CmdReset";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];

                if (hw_serial_number == null)
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                // The serial must be exactly two bytes because it is copied into bytes 2–3 of the
                // 8-byte payload. An array of one or three bytes throws before anything is sent.
                if (hw_serial_number.Length != 2)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                // Byte 0 selects the F0 command family and byte 1 the sub-command. The builders
                // here use 0x01 reset, 0x02 start download, 0x03 start raw data, 0x04 and 0x05 raw
                // data setup, 0x06 stop raw data and 0x07 get id. Unused bytes are filled with
                // 0xFF.
                msg8[0] = (byte)0xF0; // Command ID
                msg8[1] = 0x01;      // Parameters length
                Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                msg8[4] = 0xFF;
                msg8[5] = 0xFF;
                msg8[6] = 0xFF;
                msg8[7] = 0xFF;

                SendAcknowledgedMsg(msg8);

                // The channel is cycled only after the reset is acknowledged. The period is set
                // while the channel is closed, between the close and the open.
                if (!GetChannel0().closeChannel(500))
                    throw new IxroraBikePowerMeterException("closeChannel " + MsgLocale.error_msg_failed);

                SetWorkingPeriod_(DEF_WORKING_PERIOD);
                if (!GetChannel0().openChannel(500))
                    throw new IxroraBikePowerMeterException("openChannel " + MsgLocale.error_msg_failed);

                // The statistics window is cleared every time, while the lifetime error and
                // success totals are left unchanged.
                lock (this)
                {
                    m_rx_msg_partial_res.Clear();

                    if (initialize_state)
                    {
                        m_last_msg = null;
                        m_last_msg10 = null;
                        m_last_msg13 = null;
                        m_last_msg50 = null;
                        m_last_msg51 = null;
                        m_last_msg52 = null;
                        m_last_msgf1_1 = null;
                        m_last_msg01 = null;
                        m_last_msg02_1 = null;
                    }
                }

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends F0 sub-command 0x02 and clears cached state like CmdReset, but leaves the channel
        /// open. FwLoadFile calls it at the start of each attempt and then watches the F1_1 pages
        /// for the device's state.
        /// </summary>
        public void CmdStartDownload(byte[] hw_serial_number = null, bool initialize_state = true)
        {
            string fn = "CmdStartDownload";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];

                if (hw_serial_number == null)
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                if (hw_serial_number.Length != 2)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                msg8[0] = (byte)0xF0; // Command ID
                msg8[1] = 0x02;      // Parameters length
                Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                msg8[4] = 0xFF;
                msg8[5] = 0xFF;
                msg8[6] = 0xFF;
                msg8[7] = 0xFF;

                SendAcknowledgedMsg(msg8);

                lock (this)
                {
                    m_rx_msg_partial_res.Clear();

                    if (initialize_state)
                    {
                        m_last_msg = null;
                        m_last_msg10 = null;
                        m_last_msg13 = null;
                        m_last_msg50 = null;
                        m_last_msg51 = null;
                        m_last_msg52 = null;
                        m_last_msgf1_1 = null;
                        m_last_msg01 = null;
                        m_last_msg02_1 = null;
                    }
                }

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends F0 sub-command 0x03 with the duration and the two sample rates, then reconnects at
        /// the fast rate: 32 fast samples per second gives a channel period of 32768 / 32 = 1024.
        /// Reconnect failures of any exception type are logged and turned into ev_disconnect
        /// instead of being thrown, so callers must check IsConnected afterwards.
        /// </summary>
        public void CmdStartRawData(byte[] hw_serial_number, byte transmission_duration_min, byte rate_fastdata_samplespersec, byte rate_slowdata_samplespersec, bool initialize_state = true)
        {
            string fn = "CmdStartRawData";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];

                if (hw_serial_number == null)
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                if (hw_serial_number.Length != 2)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                // The fast rate must be a whole multiple of the slow rate: 32 and 8 pass, while 32
                // and 6 throw. A slow rate of 0 makes the modulo throw DivideByZeroException,
                // which the catch below does not handle.
                if (((uint)rate_fastdata_samplespersec % (uint)rate_slowdata_samplespersec) != 0)
                    throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Fast_rate_is_not_a_multiple_of_Slow_rate);
                msg8[0] = (byte)0xF0; // Command ID
                msg8[1] = 0x03;      // Parameters length
                Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                msg8[4] = transmission_duration_min;
                msg8[5] = rate_fastdata_samplespersec;
                msg8[6] = rate_slowdata_samplespersec;
                msg8[7] = 0xFF;

                // The fast rate is a byte, so the reconnect rate is at most 255 Hz. A fast rate of
                // 0 passes the multiple check and reconnects at DEF_WORKING_FREQ, which is the
                // default period.
                byte new_rate = rate_fastdata_samplespersec;

                SendAcknowledgedMsg(msg8);

                // disconnects and reconnects with new raw rate
                try
                {
                    Log(fn + " before ShutdownConnection ...");
                    // Events are disabled for both the shutdown and the reopen, so a successful
                    // rate change shows subscribers no disconnect/connect pair. ev_disconnect
                    // fires only when one of the two steps fails.
                    ShutdownConnection(true);
                    Log(fn + " after ShutdownConnection ...");
                }
                catch (Exception exDisconnect)
                {
                    Log(fn + " error in ShutdownConnection (SendEventDisconnected) ...");
                    Log(fn + exDisconnect.ToString());
                    SendEventDisconnected();
                }
                try
                {
                    Log(fn + " before OpenConnection ...");
                    // Reuses the device number of the previous connection and passes
                    // initialize_state through, so cached pages survive the reconnect when the
                    // caller asks for that.
                    OpenConnection(m_device_sn_connected, new_rate, true, initialize_state);
                    Log(fn + " after OpenConnection ...");
                }
                catch (Exception exReopen)
                {
                    Log(fn + " error in OpenConnection (SendEventDisconnected) ...");
                    Log(fn + exReopen.ToString());
                    SendEventDisconnected();
                }

                // The statistics are restarted here even if the reopen failed; a successful
                // OpenConnection has already reset the same fields.
                lock (this)
                {
                    // inicializacao de estatisticas
                    this.m_connect_num_ticks        = Environment.TickCount;
                    // >>> estatistica que mostra o numero total de pacotes recebidos e com erro
                    this.m_rx_msg_total_without_error    = 0;
                    this.m_rx_msg_total_with_error       = 0;
                    this.m_rx_msg_partial_res.Clear();
                }

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sub-command 0x04 puts its four byte arguments into bytes 4–7 unchanged. No reply is
        /// waited for; only the acknowledgement is checked.
        /// </summary>
        public void CmdSetupRawData1(byte[] hw_serial_number, byte fastdata1, byte fastdata2, byte slowdata1, byte slowdata2)
        {
            string fn = "CmdSetupRawData1";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];

                if (hw_serial_number == null)
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                if (hw_serial_number.Length != 2)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                msg8[0] = (byte)0xF0; // Command ID
                msg8[1] = 0x04;      // Parameters length
                Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                msg8[4] = fastdata1;
                msg8[5] = fastdata2;
                msg8[6] = slowdata1;
                msg8[7] = slowdata2;

                SendAcknowledgedMsg(msg8);

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sub-command 0x05 uses the same layout as CmdSetupRawData1 with four slow-data bytes.
        /// Again only the acknowledgement is checked.
        /// </summary>
        public void CmdSetupRawData2(byte[] hw_serial_number, byte slowdata1, byte slowdata2, byte slowdata3, byte slowdata4)
        {
            string fn = "CmdSetupRawData2";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];

                if (hw_serial_number == null)
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                if (hw_serial_number.Length != 2)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                msg8[0] = (byte)0xF0; // Command ID
                msg8[1] = 0x05;      // Parameters length
                Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                msg8[4] = slowdata1;
                msg8[5] = slowdata2;
                msg8[6] = slowdata3;
                msg8[7] = slowdata4;

                SendAcknowledgedMsg(msg8);

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Depends on a cached page 50. GetPowerModel reads LastMsg50, and with none cached the
        /// model is ROTOR_UNKNOWN, which takes the reset branch.
        /// </summary>
        public void CmdStopRawData(byte[] hw_serial_number)
        {
            string fn = "CmdStopRawData";
            try
            {
                Log(fn + " ...");

                POWER_MODEL power_model = GetPowerModel();

                // The 2INPOWER, InPower DM and inSpider models are sent sub-command 0x06. Every
                // other model, including ROTOR_INPOWER_V2 and unknown, is stopped by a reset that
                // keeps the cached pages.
                if ((power_model == POWER_MODEL.ROTOR_2INPOWER) ||
                    (power_model == POWER_MODEL.ROTOR_INPOWERDM) || (power_model == POWER_MODEL.ROTOR_INSPIDER))
                {
                    byte[] msg8 = new byte[8];

                    if (hw_serial_number == null)
                        hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                    if (hw_serial_number.Length != 2)
                        throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                    msg8[0] = (byte)0xF0; // Command ID
                    msg8[1] = 0x06;      // Parameters length
                    Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                    msg8[4] = 0xFF;
                    msg8[5] = 0xFF;
                    msg8[6] = 0xFF;
                    msg8[7] = 0xFF;

                    SendAcknowledgedMsg(msg8);
                }
                else
                {
                    CmdReset(hw_serial_number, false);
                    // Returns before the ok log because CmdReset has already logged its own
                    // outcome.
                    return;
                }

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sub-command 0x07. Nothing is waited for here beyond the acknowledgement of the send.
        /// </summary>
        public void CmdGetId(byte[] hw_serial_number = null)
        {
            string fn = "CmdGetId";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];

                if (hw_serial_number == null)
                    hw_serial_number = SERIAL_NUMBER_NO_CHECK;

                if (hw_serial_number.Length != 2)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " hw_serial_number");
                msg8[0] = (byte)0xF0; // Command ID
                msg8[1] = 0x07;      // Parameters length
                Array.Copy(hw_serial_number, 0, msg8, 2, 2);
                msg8[4] = 0xFF;
                msg8[5] = 0xFF;
                msg8[6] = 0xFF;
                msg8[7] = 0xFF;

                SendAcknowledgedMsg(msg8);

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends page 1 command 0xAA up to CAL_MSG_RETRIES times, each followed by a poll of up to
        /// CAL_RESP_TOUT_MSEC. Only an ANT_MSG_01_AC_AF reply with id 0xAC ends the loop with true.
        /// A 0xAF reply is still handed back through msg_res but counts as a failed attempt, so the
        /// caller gets the last reply seen.
        /// </summary>
        public bool SendManualCalibration(out ANT_MSG_01_AC_AF msg_res)
        {
            string fn = "SendManualCalibration";
            try
            {
                Log(fn + " ...");

                bool res = false;
                msg_res = null;
                for (int i = 0; (i < CAL_MSG_RETRIES) && !res; i++)
                {
                    byte[] msg8 = new byte[8];
                    msg8[0] = 0x01;     // Message ID page 1
                    msg8[1] = 0xAA;     // Manual Calibration
                    msg8[2] = 0xFF;
                    msg8[3] = 0xFF;
                    msg8[4] = 0xFF;
                    msg8[5] = 0xFF;
                    msg8[6] = 0xFF;
                    msg8[7] = 0xFF;

                    // Clearing before sending means the poll below reacts only to a page-1 reply
                    // decoded after this send.
                    lock (this)
                    {
                        m_last_msg01 = null; // clears the last response
                    }

                    SendAcknowledgedMsg(msg8);

                    // espera a resposta (timeout de 2 segundo)
                    DateTime wait_time = DateTime.Now;
                    // Polls every 10 ms. A page-1 reply of the other kind (BB or BD) also ends the
                    // wait, but it fails the type test that follows and uses up the attempt.
                    while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < CAL_RESP_TOUT_MSEC)
                    {
                        if (m_last_msg01 != null)
                            break;
                        _Sleep(10);
                    }

                    if ((m_last_msg01 != null) && (m_last_msg01 is ANT_MSG_01_AC_AF))
                    {
                        ANT_MSG_01_AC_AF m = (m_last_msg01 as ANT_MSG_01_AC_AF);
                        msg_res = m;
                        if (m.msg01_cal_id == 0xAC)
                            res = true;
                    }
                }

                Log(fn + " ok");

                return res;
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Asks for one calibration parameter and returns its 4 raw value bytes. The id goes
        /// little-endian into bytes 2–3, so 0x0102 is sent as 02 01, and bytes 4–7 stay 0 from the
        /// new array. A reply counts only if it is a BB page whose first two manufacturer-specific
        /// bytes equal the id sent; the value is the four bytes after them.
        /// </summary>
        public bool SendCalibrationRequest(int calibration_id, out byte[] calibration_data, out ANT_MSG_01_BB_BD response)
        {
            string fn = "SendCalibrationRequest";
            try
            {
                Log(fn + "(" + calibration_id.ToString() + ") ...");

                bool res = false;
                response = null;
                calibration_data = null;
                for (int i = 0; (i < CAL_MSG_RETRIES) && !res; i++)
                {
                    byte[] msg8 = new byte[8];
                    msg8[0] = 0x01;     // Message ID page 1
                    msg8[1] = 0xBA;     // Calibration request
                    byte[] cal_parm_id = LongToByteArray((long)calibration_id, CAL_PARAM_ID_SIZE);
                    Array.Copy(cal_parm_id, 0, msg8, 2, CAL_PARAM_ID_SIZE);

                    lock (this)
                    {
                        m_last_msg01 = null; // clears the last response
                    }

                    SendAcknowledgedMsg(msg8);

                    // espera a resposta (timeout de 2 segundo)
                    DateTime wait_time = DateTime.Now;
                    while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < CAL_RESP_TOUT_MSEC)
                    {
                        if (m_last_msg01 != null)
                            break;
                        _Sleep(10);
                    }

                    if ((m_last_msg01 != null) && (m_last_msg01 is ANT_MSG_01_BB_BD))
                    {
                        ANT_MSG_01_BB_BD m = (m_last_msg01 as ANT_MSG_01_BB_BD);
                        // A BD reply is skipped and the attempt is retried. response is set for
                        // any BB reply, even one whose id does not match.
                        if (m.msg01_cal_id == 0xBB)
                        {
                            response = m;
                            byte[] resp_cal_parm_id = new byte[CAL_PARAM_ID_SIZE];
                            Array.Copy(m.msg01_bb_bd_man_specific, 0, resp_cal_parm_id, 0, CAL_PARAM_ID_SIZE);
                            if (resp_cal_parm_id.SequenceEqual(cal_parm_id))
                            {
                                calibration_data = new byte[CAL_PARAM_VALUE_SIZE];
                                Array.Copy(m.msg01_bb_bd_man_specific, CAL_PARAM_ID_SIZE, calibration_data, 0, CAL_PARAM_VALUE_SIZE);
                                res = true;
                            }
                        }
                    }
                }

                Log(fn + "(" + calibration_id.ToString() + ") ok");

                return res;
            }
            catch (IxroraBikePowerMeterException)
            {
                // Unlike the other commands, this catch logs no exception text.
                Log(fn + "(" + calibration_id.ToString() + ") failed");
                throw;
            }
        }

        /// <summary>
        /// Wraps the byte form and sign-extends the 4-byte little-endian value into a long. For
        /// bytes FE FF FF FF the value is 0xFFFFFFFE; its top bit is set, ~x + 1 masked to 32 bits
        /// gives 2, and the result is -2. On failure the value is 0.
        /// </summary>
        public bool SendCalibrationRequest(int calibration_id, out long calibration_data)
        {
            ANT_MSG_01_BB_BD response = null;
            byte[] calibration_data_byte;
            bool res = SendCalibrationRequest(calibration_id, out calibration_data_byte, out response);
            calibration_data = 0;
            if (res)
            {
                calibration_data = ByteArrayToLong(calibration_data_byte);
                if ((calibration_data & 0x80000000) != 0)
                {
                    calibration_data = (((~calibration_data) + 1) & 0xFFFFFFFF);
                    calibration_data = -1 * calibration_data;
                }
            }
            return res;
        }

        public bool SendCalibrationUpdate(int calibration_id, byte[] calibration_data)
        {
            return SendCalibrationUpdate(calibration_id, calibration_data, false);
        }

        /// <summary>
        /// Writes a 4-byte value for a parameter id using page 1 command 0xBC. Success is a BD
        /// reply, or, with ignore_calibration_reponse, just an acknowledged send; the id in the
        /// reply is not compared with the one sent. A value array of any length other than 4 throws
        /// on the first attempt, before anything is sent.
        /// </summary>
        public bool SendCalibrationUpdate(int calibration_id, byte[] calibration_data, bool ignore_calibration_reponse)
        {
            string fn = "SendCalibrationUpdate";
            try
            {
                Log(fn + "(" + calibration_id.ToString() + ") ...");

                bool res = false;
                for (int i = 0; (i < CAL_MSG_RETRIES) && !res; i++)
                {
                    byte[] msg8 = new byte[8];
                    msg8[0] = 0x01;     // Message ID page 1
                    msg8[1] = 0xBC;     // Calibration update
                    Array.Copy(LongToByteArray((long)calibration_id, CAL_PARAM_ID_SIZE), 0, msg8, 2, CAL_PARAM_ID_SIZE);
                    if (calibration_data.Length != CAL_PARAM_VALUE_SIZE)
                        throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " calibration_data");
                    Array.Copy(calibration_data, 0, msg8, 4, CAL_PARAM_VALUE_SIZE);

                    lock (this)
                    {
                        m_last_msg01 = null; // clears the last response
                    }

                    SendAcknowledgedMsg(msg8);

                    if (ignore_calibration_reponse)
                    {
                        res = true;
                    }
                    else
                    {
                        // espera a resposta (timeout de 2 segundo)
                        DateTime wait_time = DateTime.Now;
                        while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < CAL_RESP_TOUT_MSEC)
                        {
                            if (m_last_msg01 != null)
                                break;
                            _Sleep(10);
                        }

                        if ((m_last_msg01 != null) && (m_last_msg01 is ANT_MSG_01_BB_BD) && ((m_last_msg01 as ANT_MSG_01_BB_BD).msg01_cal_id == 0xBD))
                        {
                            res = true;
                        }
                    }
                }

                Log(fn + "(" + calibration_id.ToString() + ") ok");

                return res;
            }
            catch (IxroraBikePowerMeterException)
            {
                Log(fn + "(" + calibration_id.ToString() + ") failed");
                throw;
            }
        }

        public bool SendCalibrationUpdate(int calibration_id, long calibration_data)
        {
            return SendCalibrationUpdate(calibration_id, calibration_data, false);
        }

        /// <summary>
        /// LongToByteArray keeps the low 4 bytes, so -2 is sent as FE FF FF FF, which the long
        /// overload of SendCalibrationRequest reads back as -2. Values outside the 32-bit range
        /// lose their upper bytes.
        /// </summary>
        public bool SendCalibrationUpdate(int calibration_id, long calibration_data, bool ignore_calibration_reponse)
        {
            byte[] calibration_data_byte = LongToByteArray(calibration_data, CAL_PARAM_VALUE_SIZE);

            return SendCalibrationUpdate(calibration_id, calibration_data_byte, ignore_calibration_reponse);
        }

        /// <summary>
        /// Requests page 2 through a page-70 request, then waits for the handler to store a page-2
        /// reply with sub-id 1 in m_last_msg02_1. Any such reply counts and is passed back through
        /// response. False means none arrived in CAL_MSG_RETRIES tries of two seconds each.
        /// </summary>
        public bool SendCrankLengthRequest(out ANT_MSG_02_1 response)
        {
            string fn = "SendCrankLengthRequest";
            try
            {
                Log(fn + " ...");

                response = null;
                bool res = false;
                for (int i = 0; (i < CAL_MSG_RETRIES) && !res; i++)
                {
                    byte[] msg8 = new byte[8];
                    msg8[0] = 0x46;     // Message ID page 70
                    msg8[1] = 0xFF;
                    msg8[2] = 0xFF;
                    msg8[3] = 0x01;     // 0x01 == Page reuest
                    msg8[4] = 0xFF;
                    msg8[5] = 0x01;
                    msg8[6] = 0x02;     // Page of interest page 2
                    msg8[7] = 0x01;

                    lock (this)
                    {
                        m_last_msg02_1 = null; // clears the last response
                    }

                    SendAcknowledgedMsg(msg8);

                    // espera a resposta (timeout de 2 segundo)
                    DateTime wait_time = DateTime.Now;
                    while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < CAL_RESP_TOUT_MSEC)
                    {
                        if (m_last_msg02_1 != null)
                            break;
                        _Sleep(10);
                    }

                    if (m_last_msg02_1 != null)
                    {
                        response = m_last_msg02_1;
                        res = true;
                    }
                }

                Log(fn + " ok");

                return res;
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends the crank length as a page-2 set command. Only the acknowledgement is checked.
        /// </summary>
        public void SendCrankLengthUpdate(double crank_length_value_mm)
        {
            string fn = "SendCrankLengthUpdate";
            try
            {
                Log(fn + " ...");

                byte[] msg8 = new byte[8];
                // The range keeps the step count within a byte: (236.5 - 110) / 0.5 = 253.
                if ((crank_length_value_mm < 110) || (crank_length_value_mm > 236.5))
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_parameter + " crank_length_value");

                msg8[0] = 0x02;     // Page de Configuração do Comprimento da Biela
                msg8[1] = 0x01;     // Define o Comprimento da Biela
                msg8[2] = 0xFF;
                msg8[3] = 0xFF;
                // The byte cast truncates, so 172.7 mm gives 125.4 steps and is sent as 125, the
                // same as 172.5 mm.
                msg8[4] = (byte)((crank_length_value_mm - 110) / 0.5);  // passos de 0.5mm a partir de 110mm: 110mm = 0, 236.5mm = 253
                msg8[5] = 0x00;     // Default values for Crank Torque Frequency or Flywheel Torque Period sections	
                msg8[6] = 0x00;     // Default values reserved byte.
                msg8[7] = 0xFF;     // Unused not transmitted byte.

                SendAcknowledgedMsg(msg8);

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        #endregion

        #region Operational Status

        /// <summary>
        /// Reports lifetime totals plus figures for the current window of up to MAX_MSG_PARTIAL
        /// receptions. The rate uses the time from the first to the last entry, truncated to whole
        /// milliseconds: 100 entries spanning 25,000 ms give 4.0 per second. With two or fewer
        /// entries the rate is 0. If all entries share one timestamp the span is 0 and the division
        /// yields infinity.
        /// </summary>
        public void GetStatics(out long total_rx_msg, out long total_rx_msg_with_error, out long last_rx_msg, out long last_rx_msg_with_error, out double msg_per_sec)
        {
            lock (this)
            {
                total_rx_msg = m_rx_msg_total_without_error + m_rx_msg_total_with_error;
                total_rx_msg_with_error = m_rx_msg_total_with_error;
                last_rx_msg = (long)m_rx_msg_partial_res.Count;
                last_rx_msg_with_error = 0;
                foreach (PARTIAL_RES_DATA f in m_rx_msg_partial_res)
                {
                    if (f.res == false)
                        last_rx_msg_with_error++;
                }
                if (m_rx_msg_partial_res.Count > 2)
                {
                    double num_seconds = (double)((m_rx_msg_partial_res[m_rx_msg_partial_res.Count - 1].date.Ticks - m_rx_msg_partial_res[0].date.Ticks) / TimeSpan.TicksPerMillisecond) / 1000.0;
                    msg_per_sec = ((double)m_rx_msg_partial_res.Count / num_seconds);
                }
                else
                {
                    msg_per_sec = 0.0;
                }
            }
        }

        // aprovar equipamento
        public bool IsValidManufacturer()
        {
            // Needs a cached page 50, so the answer is false before one arrives or after a command
            // clears it. LastMsg50 takes the same lock again, which Monitor allows because it is
            // reentrant.
            lock (this)
            {
                ANT_MSG_50 msg50 = LastMsg50;
                if (msg50 != null)
                {
                    long manufacturer = msg50.msg50_manufacturer_id;
                    if (manufacturer == HW_MAN_ID_ROTOR)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the page 50 model number to a POWER_MODEL by its offset from FW_HW_MODEL_INPOWER.
        /// 114 and 300 (offsets 0 and 186) give ROTOR_INPOWER_V2, 115 gives 2INPOWER, 116 InPower
        /// DM and 117 inSpider. No page 50, or any other number, gives ROTOR_UNKNOWN.
        /// </summary>
        public POWER_MODEL GetPowerModel()
        {
            lock (this)
            {
                ANT_MSG_50 msg50 = LastMsg50;
                if (msg50 != null)
                {
                    long model = msg50.msg50_model_number;
                    switch (model - FW_HW_MODEL_INPOWER)
                    {
                        case 0: //  OLD InPower Model & ver
                        case FW_HW_MODEL_INPOWER_2 - FW_HW_MODEL_INPOWER: // NEW InPower
                            return POWER_MODEL.ROTOR_INPOWER_V2;
                        case 1: //  2InPower
                            return POWER_MODEL.ROTOR_2INPOWER;
                        case 2: // inPower DM
                            return POWER_MODEL.ROTOR_INPOWERDM;
                        case 3: // inSpider
                            return POWER_MODEL.ROTOR_INSPIDER;
                        default:
                            break;
                    }
                }
            }
            return POWER_MODEL.ROTOR_UNKNOWN;
        }

        /// <summary>
        /// Returns true only when an attempt sends every block and the device then reports state 0.
        /// The header and model checks run once, before the attempts, and throw on failure. Inside
        /// the loop each IxroraBikePowerMeterException ends the current attempt and another starts,
        /// up to CAL_MSG_RETRIES. Whenever the method leaves without success, including by a thrown
        /// exception, the finally block resets the device.
        /// </summary>
        public bool FwLoadFile(byte[] file_bytes, IxroraBikePowerMeter_FwLoadProgressEvents progressDialog, bool ignore_revision_check, string window_caption)
        {
            string fn = "FwLoadFile";
            List<byte> msg_burst = new List<byte>();
            byte[] data;
            bool fw_load_ok = false;

            long file_id_from_file;
            long file_model_from_file;
            long file_rev_from_file;
            long file_id = FW_FILE_ID;
            long file_model = FW_FILE_MODEL;
            long file_rev_min = FW_FILE_REV_INPOWER;
            long file_rev_max = FW_FILE_REV_2INPOWER;
            long hw_man_id_from_file;
            long hw_man_id = HW_MAN_ID_ROTOR;
            long hw_model_from_file;
            long hw_rev_min_from_file;
            long hw_rev_max_from_file;
            long fw_rev_from_file;
            long fw_crc_from_file;
            long fw_base_addr_from_file;
            long block_length;
            long file_num_bytes_from_file;
            long file_header_size_from_file;
            long file_block_number_from_file;
            long file_count;
            List<long> file_length = new List<long>();
            byte[] hw_serial_number_from_device = null;

            try
            {
                Log(fn + " ...");

                // Every later step goes through channel 0, so the connection is checked before the
                // file is read.
                if (!IsConnected())
                    throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Not_Connected_to_Power_Meter);

                if (progressDialog != null)
                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetCaption(window_caption);

                // file_bytes must be at least 50 bytes long, because the header reader copies a
                // fixed 50-byte prefix.
                FwLoadFile_ReadHeader(file_bytes, out file_id_from_file, out file_model_from_file, out file_rev_from_file, out hw_man_id_from_file,
                                      out hw_model_from_file, out hw_rev_min_from_file, out hw_rev_max_from_file, out fw_rev_from_file, out fw_crc_from_file,
                                      out fw_base_addr_from_file, out block_length, out file_num_bytes_from_file, out file_header_size_from_file, out file_block_number_from_file,
                                      out file_count, out file_length);

                if (file_id_from_file != file_id)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " FileId");
                if (file_model_from_file != file_model)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " FileModel");
                // Only the two known file revisions are accepted. The revision also decides
                // whether the header carries the per-file length list.
                if ((file_rev_from_file != file_rev_min) && (file_rev_from_file != file_rev_max))
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " FileRev");
                if (hw_man_id_from_file != hw_man_id)
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwManId");
                // The model comes from the page 50 cached before download mode. With ROTOR_UNKNOWN
                // none of the four checks applies; the model is tested again after the device
                // reports in download mode.
                POWER_MODEL power_model = GetPowerModel();
                if ((power_model == POWER_MODEL.ROTOR_INPOWER_V2) && (hw_model_from_file != FW_HW_MODEL_INPOWER) && (hw_model_from_file != FW_HW_MODEL_INPOWER_2))
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                if ((power_model == POWER_MODEL.ROTOR_2INPOWER) && (hw_model_from_file != FW_HW_MODEL_2INPOWER))
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                if ((power_model == POWER_MODEL.ROTOR_INPOWERDM) && (hw_model_from_file != FW_HW_MODEL_INPOWERDM))
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");
                if ((power_model == POWER_MODEL.ROTOR_INSPIDER) && (hw_model_from_file != FW_HW_MODEL_INSPIDER))
                    throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_in_fw_file + " HwModel");

                fw_load_ok = false;
                // Each pass is a full attempt: download mode, header block, data blocks and final
                // state, with progress starting over each time.
                for (int retry = 1; (retry <= CAL_MSG_RETRIES) && !fw_load_ok; retry++)
                {
                    try
                    {
                        #region Step 1.1: Header

                        if (retry == 1)
                        {
                            if (progressDialog != null)
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(window_caption);
                        }
                        else
                        {
                            if (progressDialog != null)
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(window_caption + " " + String.Format(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg, retry, CAL_MSG_RETRIES));
                        }

                        if (retry != 1)
                        {
                            if (progressDialog != null)
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(Environment.NewLine + Environment.NewLine + MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Retry_firmware_loding + " #" + retry.ToString() + Environment.NewLine);
                        }

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Entering_into_download_mode + " ... ");

                        // CmdStartDownload clears every cached page itself. The clear below
                        // repeats this for 50, 51 and F1_1 after the call returns, so a page
                        // decoded while the command was in progress is also dropped.
                        CmdStartDownload();

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);

                        // apaga LastMsg50/51 para ter certeza que é nova informacao
                        lock (this)
                        {
                            m_last_msg50 = null;
                            m_last_msg51 = null;
                            m_last_msgf1_1 = null;
                        }

                        DateTime wait_time = DateTime.Now;
                        // Waits up to 2 s for an F1_1 page in state 1. When the time runs out the
                        // step goes on, and the checks that follow decide whether the attempt
                        // continues.
                        while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < 2000) // 2 seconds minimum
                        {
                            if ((m_last_msgf1_1 != null) && (m_last_msgf1_1.msgf1_1_fw_state == 1))
                                break;
                            _Sleep(10);
                        }

                        #endregion

                        #region Step 1.2: Header

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetMin(0);

                        // Progress counts the header block plus one step per data block, so a file
                        // of 8 blocks runs from 0 to 9.
                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetMax((int)file_block_number_from_file + 1);

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(0);

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Waiting_for_device_identification + " ... ");

                        wait_time = DateTime.Now;
                        // Waits up to FW_LOAD_TOUT_MSEC for all three pages. The null checks after
                        // it turn a timeout into an exception that fails this attempt.
                        while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < FW_LOAD_TOUT_MSEC)
                        {
                            if ((m_last_msg50 != null) && (m_last_msg51 != null) && (m_last_msgf1_1 != null))
                            {
                                if (progressDialog != null)
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok +Environment.NewLine);
                                break;
                            }
                            _Sleep(10);
                        }

                        if (m_last_msg50 == null)
                            throw new IxroraBikePowerMeterException("Msg50 " + MsgLocale.error_not_received_after_reset_commands);
                        if (m_last_msg51 == null)
                            throw new IxroraBikePowerMeterException("Msg51 " + MsgLocale.error_not_received_after_reset_commands);
                        // Two serials are taken. MsgSerialNumber, attached from the extended
                        // message bytes, is used for the final reset, and the page 51 serial bytes
                        // go into the header block.
                        hw_serial_number_from_device = (byte[])m_last_msg51.MsgSerialNumber.Clone();
                        byte[] ant_serial_number_from_device = (byte[])m_last_msg51.msg51_serial_number_array.Clone();
                        if (m_last_msgf1_1 == null)
                            throw new IxroraBikePowerMeterException("MsgF1_1 " + MsgLocale.error_not_received_after_reset_commands);

                        if (!IsValidManufacturer())
                            throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_from_device + " HwManId");
                        if (GetPowerModel() == POWER_MODEL.ROTOR_UNKNOWN)
                            throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_from_device + " HwModel");
                        // The device's hardware revision must fall within the file's inclusive
                        // min..max range.
                        if ((m_last_msg50.msg50_hw_revision < hw_rev_min_from_file) || (m_last_msg50.msg50_hw_revision > hw_rev_max_from_file))
                            throw new IxroraBikePowerMeterException(MsgLocale.error_invalid_field_from_device + " HwRevision");

                        // Equal or newer firmware on the device stops the load unless
                        // ignore_revision_check is set. Revisions use the major * 100 + minor
                        // scale, so 123 on the device against 120 in the file is refused.
                        if ((m_last_msgf1_1.msgf1_1_fw_revision == fw_rev_from_file) && !ignore_revision_check)
                            throw new IxroraBikePowerMeterFwLoadSwVersionException(string.Format(MsgLocale.IxroraBikePowerMeterFwLoadSwVersionException_equal_fw_revision, Environment.NewLine));
                        if ((m_last_msgf1_1.msgf1_1_fw_revision > fw_rev_from_file) && !ignore_revision_check)
                            throw new IxroraBikePowerMeterFwLoadSwVersionException(string.Format(MsgLocale.IxroraBikePowerMeterFwLoadSwVersionException_older_fw_revision, Environment.NewLine));

                        // Block 0 is the header burst: block count, block index 0, a 2-byte length
                        // inserted later, manufacturer id, hardware model, device serial, firmware
                        // revision as a minor byte then a major byte, CRC, base address, image
                        // size and, for newer file revisions, the file count and lengths. The
                        // block length itself is not sent.
                        long iBlock = 0;
                        msg_burst.Clear();
                        data = LongToByteArray(file_block_number_from_file, 2);
                        msg_burst.AddRange(data);
                        data = LongToByteArray(iBlock, 2);
                        msg_burst.AddRange(data);
                        int idxPayloadLength = msg_burst.Count;
                        data = LongToByteArray(hw_man_id, 2);
                        msg_burst.AddRange(data);
                        data = LongToByteArray(hw_model_from_file, 2);
                        msg_burst.AddRange(data);
                        data = ant_serial_number_from_device;
                        msg_burst.AddRange(data);
                        long fw_rev_minor = fw_rev_from_file % FW_FILE_REV_INPOWER;
                        long fw_rev_major = fw_rev_from_file / FW_FILE_REV_INPOWER;
                        data = LongToByteArray(fw_rev_minor, 1);
                        msg_burst.AddRange(data);
                        data = LongToByteArray(fw_rev_major, 1);
                        msg_burst.AddRange(data);
                        data = LongToByteArray(fw_crc_from_file, 2);
                        msg_burst.AddRange(data);
                        data = LongToByteArray(fw_base_addr_from_file, 4);
                        msg_burst.AddRange(data);
                        data = LongToByteArray(file_num_bytes_from_file, 4);
                        msg_burst.AddRange(data);
                        if (file_rev_from_file >= FW_FILE_REV_2INPOWER)
                        {
                            data = LongToByteArray(file_count, 2);
                            msg_burst.AddRange(data);
                            foreach (long l in file_length)
                            {
                                data = LongToByteArray(l, 4);
                                msg_burst.AddRange(data);
                            }
                        }

                        // The length is computed before insertion and adds 2 for its own field, so
                        // it covers the whole burst. With a 4-byte device serial and no file list
                        // the other fields take 2+2+2+2+4+1+1+2+4+4 = 24 bytes, so the length is
                        // 26.
                        data = LongToByteArray(msg_burst.Count + 2, 2);
                        msg_burst.InsertRange(idxPayloadLength, data);

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_0 + " ... ");

                        // For any model other than ROTOR_INPOWER_V2, SendBurstTransfer needs a
                        // cached F1_1 page and waits for its state to change. The header therefore
                        // succeeds only once the device moves on from the state seen before the
                        // send.
                        if (!SendBurstTransfer(msg_burst.ToArray()))
                            throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Failure_sending_message_to_device);

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);

                        Log("Burst Message Succeeded " + iBlock.ToString());

                        #endregion

                        #region Step 2: BLOCKS

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(1);

                        // apaga LastMsgF1_1 para ter certeza que é nova informacao
                        m_last_msgf1_1 = null;

                        // Waits up to 5 s for F1_1 state 3 after F1_1 was cleared; the block loop
                        // starts afterwards either way. On the non-V2 path, the first
                        // SendBurstTransfer returns false if no F1_1 page has arrived by then.
                        wait_time = DateTime.Now;
                        while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < 5000) // 5 seconds minimum
                        {
                            if ((m_last_msgf1_1 != null) && (m_last_msgf1_1.msgf1_1_fw_state == 3))
                                break;
                            _Sleep(10);
                        }

                        // Data is read from the file just past its header, block_length bytes per
                        // block, and the last block carries only what remains. For 972 data bytes
                        // in 128-byte blocks, blocks 1–7 carry 128 bytes and block 8 carries 76.
                        long i = file_header_size_from_file;
                        fw_load_ok = true;
                        for (iBlock = 1; (iBlock <= file_block_number_from_file) && fw_load_ok; iBlock++)
                        {
                            msg_burst.Clear();
                            data = LongToByteArray(file_block_number_from_file, 2);
                            msg_burst.AddRange(data);
                            data = LongToByteArray(iBlock, 2);
                            msg_burst.AddRange(data);
                            idxPayloadLength = msg_burst.Count;
                            data = new byte[block_length];
                            long count = ((i + data.Length) <= file_bytes.Length) ? data.Length : (file_bytes.Length - i);
                            Array.Copy(file_bytes, (int)i, data, 0, (int)count);
                            i += count;
                            byte[] sub_data_check = new byte[count];
                            Array.Copy(data, sub_data_check, (int)count);
                            msg_burst.AddRange(sub_data_check);
                            // Same self-including length as in the header burst: a full 128-byte
                            // block gives 2 + 2 + 128 + 2 = 134.
                            data = LongToByteArray(msg_burst.Count + 2, 2);
                            msg_burst.InsertRange(idxPayloadLength, data);

                            if (progressDialog != null)
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(String.Format(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_n, iBlock, file_block_number_from_file) + " ... ");

                            if (!SendBurstTransfer(msg_burst.ToArray()))
                                throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Failure_sending_message_to_device);

                            if (progressDialog != null)
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);

                            if (progressDialog != null)
                                progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_SetValue((int)iBlock + 1);

                            Log("Burst Message Succeeded " + iBlock.ToString());
                        }

                        #endregion

                        #region Step 3: Finish

                        if (fw_load_ok)
                        {
                            // apaga LastMsgF1_1 para ter certeza que é nova informacao
                            m_last_msgf1_1 = null;

                            wait_time = DateTime.Now;
                            // Waits up to 12 s for state 0, taken as finished, or a state of 100
                            // or more, taken as an error code. A missing page or an error state
                            // throws, and the attempt is retried.
                            while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < 12000) // 12 seconds minimum
                            {
                                if ((m_last_msgf1_1 != null) && ((m_last_msgf1_1.msgf1_1_fw_state == 0) || (m_last_msgf1_1.msgf1_1_fw_state >= 100)))
                                    break;
                                _Sleep(10);
                            }

                            if (m_last_msgf1_1 == null)
                                throw new IxroraBikePowerMeterException("MsgF1_1 " + MsgLocale.error_not_received_after_last_burst);

                            if (m_last_msgf1_1.msgf1_1_fw_state == 0)
                            {
                                if (progressDialog != null)
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset + " ... ");

                                // The final reset targets the serial read in download mode and
                                // keeps the cached pages. If the reset fails, the attempt fails
                                // too and fw_load_ok is cleared in the catch.
                                CmdReset(hw_serial_number_from_device, false);

                                if (progressDialog != null)
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                            }
                            else
                            {
                                if (progressDialog != null)
                                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Error_returned_from_device + " " + m_last_msgf1_1.msgf1_1_fw_state + Environment.NewLine);

                                throw new IxroraBikePowerMeterException(MsgLocale.IxroraBikePowerMeterException_Failure_during_file_transfer);
                            }
                        }

                        #endregion
                    }
                    catch (IxroraBikePowerMeterException ex)
                    {
                        // Only IxroraBikePowerMeterException is caught here and turned into
                        // another attempt. Any other exception leaves the method through the
                        // finally block.
                        Log("Firmware loading error " + ex.Message);

                        // Clearing the flag makes the loop start another attempt and, after the
                        // last one, lets the finally block reset the device.
                        fw_load_ok = false;

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(Environment.NewLine + MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_error + ": " + ex.Message + Environment.NewLine);
                    }

                    // The result of every attempt is logged and shown, whether it succeeded or
                    // failed.
                    Log("Firmware loading result: " + (fw_load_ok ? "Ok" : "Failed") + " retry=" + retry.ToString());
                    if (progressDialog != null)
                        progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_result + ": " + (fw_load_ok ? MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok : MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Failed) + Environment.NewLine);
                }

                Log(fn + " ok");

                return fw_load_ok;
            }
            catch (IxroraBikePowerMeterException ex)
            {
                if (progressDialog != null)
                    progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(Environment.NewLine + MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_error + ": " + ex.Message + Environment.NewLine);
                Log(fn + " failed " + ex.Message);
                throw;
            }
            finally
            {
                // A failed or aborted load sends a reset with the default serial and without
                // clearing cached pages. Exceptions from that reset are dropped so they cannot
                // replace the original outcome.
                if (!fw_load_ok)
                {
                    try
                    {
                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset_abort_loading + " ... ");

                        CmdReset(null, false);

                        if (progressDialog != null)
                            progressDialog.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(MsgLocale.IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok + Environment.NewLine);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        #region Var Access

        /// <summary>
        /// 0 selects the default period; any other value is converted as period = 32768 / Hz, so 8
        /// Hz sets 4096 and reads back as 32768 / 4096 = 8. The setter goes through
        /// SetWorkingPeriod_, so it needs an open connection.
        /// </summary>
        public int WorkingFrequency
        {
            get
            {
                if (m_ant_device_period == DEF_WORKING_PERIOD)
                    return DEF_WORKING_FREQ;
                return (ushort)(32768 / m_ant_device_period);
            }
            set
            {
                ushort working_period = DEF_WORKING_PERIOD;
                if (value != DEF_WORKING_FREQ)
                {
                    working_period = (ushort)(32768 / value);
                }
                SetWorkingPeriod_(working_period);
            }
        }

        /// <summary>
        /// Each getter takes lock(this) and returns the same instance the channel handler stored.
        /// m_last_msg01 and m_last_msg02_1 have no property; the polling loops read those fields
        /// directly.
        /// </summary>
        public ANT_MSG              LastMsg { get { lock (this) { return m_last_msg; } } }
        public ANT_MSG_10           LastMsg10 { get { lock (this) { return m_last_msg10; } } }
        public ANT_MSG_13           LastMsg13 { get { lock (this) { return m_last_msg13; } } }
        public ANT_MSG_50           LastMsg50 { get { lock (this) { return m_last_msg50; } } }
        public ANT_MSG_51           LastMsg51 { get { lock (this) { return m_last_msg51; } } }
        public ANT_MSG_52           LastMsg52 { get { lock (this) { return m_last_msg52; } } }
        public ANT_MSG_F1_1         LastMsgF1_1 { get { lock (this) { return m_last_msgf1_1; } } }

        /// <summary>
        /// Never returns null despite the nullable type. -1 stands for no reading yet; otherwise
        /// the value is the last RSSI byte, 0–255.
        /// </summary>
        public int? GetRssi() { return m_rssi; }
        #endregion

        #region USB Port Commands

        /// <summary>
        /// Each line gets a trailing newline. With no subscriber the text is dropped.
        /// </summary>
        void Log(string text)
        {
            if (ev_log != null)
                ev_log(text + Environment.NewLine);
        }

        /// <summary>
        /// Creates a new device instance and configures channel 0 as a receiving slave in this
        /// order: network key, assign, search timeout, channel id, frequency, period,
        /// extended-message options, open. Only the low 16 bits of device_sn become the channel's
        /// device number, so 0x12345 pairs with 0x2345, and 0 leaves it as the ANT wildcard. An
        /// IxroraBikePowerMeterException shuts down the half-built instance before it is rethrown.
        /// </summary>
        void OpenConnection(uint device_sn = 0, ushort rate_hz = DEF_WORKING_FREQ, bool disable_events = false, bool initialize_status = true)
        {
            string fn = "OpenConnection";

            byte[] ANTPLUS_NETWORK_KEY = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            try
            {
                Log(fn + " device_sn:" + device_sn.ToString() + " rate_hz:" + rate_hz.ToString() + " disable_events:" + disable_events.ToString() + " initialize_status:" + initialize_status.ToString() + " ...");

                // Initialise Dynastream Library
                m_ant_device = new ANT_Managed_Library.ANT_Device();

                // Register Event Handlers
                m_ant_device.deviceResponse += new ANT_Managed_Library.ANT_Device.dDeviceResponseHandler(ANT_dDeviceResponseHandler);
                m_ant_device.serialError += new ANT_Managed_Library.ANT_Device.dSerialErrorHandler(ANT_dSerialErrorHandler);

                if (!m_ant_device.setNetworkKey(0, ANTPLUS_NETWORK_KEY, 500))
                    throw new IxroraBikePowerMeterException("setNetworkKey " + MsgLocale.error_msg_failed);

                ANT_Managed_Library.ANT_Channel channel0 = GetChannel0();

                // Register Managed Library Event Handlers, these contain the channel responses to commands sent
                channel0.DeviceNotification += new ANT_Managed_Library.dDeviceNotificationHandler(ANT_dDeviceNotificationHandler);
                channel0.rawChannelResponse += new ANT_Managed_Library.dRawChannelResponseHandler(ANT_dRawChannelResponseHandler);
                channel0.channelResponse += new ANT_Managed_Library.dChannelResponseHandler(ANT_dChannelResponseHandler);

                if (!channel0.assignChannel(ANT_Managed_Library.ANT_ReferenceLibrary.ChannelType.BASE_Slave_Receive_0x00, 0, 500))
                    throw new IxroraBikePowerMeterException("assignChannel " + MsgLocale.error_msg_failed);

                channel0.setChannelSearchTimeout(255);

                ushort device_sn_low = Convert.ToUInt16(device_sn & 0xFFFF);
                if (!channel0.setChannelID(device_sn_low, false, 11, 0x00, 500))
                    throw new IxroraBikePowerMeterException("setChannelID " + MsgLocale.error_msg_failed);

                if (!channel0.setChannelFreq(57, 500))
                    throw new IxroraBikePowerMeterException("setChannelFreq " + MsgLocale.error_msg_failed);

                ushort working_period = DEF_WORKING_PERIOD;
                if (rate_hz != DEF_WORKING_FREQ)
                    working_period = (ushort)(32768 / rate_hz);
                SetWorkingPeriod_(working_period);
                // Extended output adds timestamp, RSSI and device id bytes to received messages.
                // The channel handler reads the serial and RSSI from those extra bytes when a
                // message is long enough.
                m_ant_device.setLibConfig(ANT_Managed_Library.ANT_ReferenceLibrary.LibConfigFlags.MESG_OUT_INC_TIME_STAMP_0x20 | ANT_Managed_Library.ANT_ReferenceLibrary.LibConfigFlags.MESG_OUT_INC_RSSI_0x40 | ANT_Managed_Library.ANT_ReferenceLibrary.LibConfigFlags.MESG_OUT_INC_DEVICE_ID_0x80);
                m_ant_device.enableRxExtendedMessages(true);
                if (!channel0.openChannel(500))
                    throw new IxroraBikePowerMeterException("openChannel " + MsgLocale.error_msg_failed);

                // The connected flag is raised in the same lock as the statistics reset; from here
                // on, callbacks are no longer ignored.
                lock (this)
                {
                    m_device_sn_connected = device_sn;
                    m_ant_device_is_connected = true;
                    m_connect_num_ticks = Environment.TickCount;
                    m_rx_msg_total_without_error = 0;
                    m_rx_msg_total_with_error = 0;
                    m_rx_msg_partial_res.Clear();

                    if (initialize_status)
                    {
                        m_last_msg       = null;
                        m_last_msg10     = null;
                        m_last_msg13     = null;
                        m_last_msg50     = null;
                        m_last_msg51     = null;
                        m_last_msg52     = null;
                        m_last_msgf1_1   = null;
                        m_last_msg01     = null;

                        m_rssi = -1;
                    }
                }

                // CmdStartRawData passes disable_events so that a rate change does not look like a
                // new connection to subscribers.
                if (!disable_events)
                    SendEventConnected();

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                if (m_ant_device != null)
                {
                    ANT_Managed_Library.ANT_Device.shutdownDeviceInstance(ref m_ant_device);
                    m_ant_device = null;
                }
                throw;
            }
        }

        /// <summary>
        /// Detaches the handlers, clears the connected flag, waits 500 ms and then shuts the device
        /// instance down. signal_lost is passed on to ev_disconnect so subscribers can tell a lost
        /// signal from a requested disconnect. Connect and Disconnect call it only while connected;
        /// CmdStartRawData wraps it in a catch-all instead.
        /// </summary>
        void ShutdownConnection(bool disable_events = false, bool signal_lost = false)
        {
            string fn = "ShutdownConnection";
            try
            {
                Log(fn + " disable_events:" + disable_events.ToString() + " signal_lost:" + signal_lost.ToString() + " ...");

                // unregister event handlers
                m_ant_device.deviceResponse          -= new ANT_Managed_Library.ANT_Device.dDeviceResponseHandler(ANT_dDeviceResponseHandler);
                m_ant_device.serialError             -= new ANT_Managed_Library.ANT_Device.dSerialErrorHandler(ANT_dSerialErrorHandler);
                ANT_Managed_Library.ANT_Channel channel0 = GetChannel0();
                channel0.DeviceNotification     -= new ANT_Managed_Library.dDeviceNotificationHandler(ANT_dDeviceNotificationHandler);
                channel0.rawChannelResponse     -= new ANT_Managed_Library.dRawChannelResponseHandler(ANT_dRawChannelResponseHandler);
                channel0.channelResponse        -= new ANT_Managed_Library.dChannelResponseHandler(ANT_dChannelResponseHandler);

                // Clearing the flag makes callbacks still in progress return early, and the 500 ms
                // sleep gives them time to finish before the device goes away.
                lock (this)
                {
                    m_ant_device_is_connected = false;
                }
                _Sleep(500); // waits until all pending callbacks is completed

                // dispose device
                ANT_Managed_Library.ANT_Device.shutdownDeviceInstance(ref m_ant_device);
                m_ant_device = null;

                if (!disable_events)
                    SendEventDisconnected(signal_lost);

                Log(fn + " ok");
            }
            catch (IxroraBikePowerMeterException ex)
            {
                Log(fn + " failed " + ex.ToString());
                throw;
            }
        }

        private void SendEventConnected()
        {
            if (ev_connect != null)
                ev_connect();
        }

        private void SendEventDisconnected(bool signal_lost = false)
        {
            if (ev_disconnect != null)
                ev_disconnect(signal_lost);
        }

        /// <summary>
        /// Tries sendAcknowledgedData up to ACK_MSG_RETRIES times, each waiting ackWaitTime ms for
        /// the acknowledgement and pausing 500 ms after a failure, so the worst case is about 5 ×
        /// (500 + 500) ms = 5 s. It throws only when every attempt fails. A reply page, if any,
        /// arrives separately through the channel handler.
        /// </summary>
        private void SendAcknowledgedMsg(byte[] data, uint ackWaitTime = 500)
        {
            const int SEND_RETRIES = ACK_MSG_RETRIES;

            // Reenviar até o device aceitar as mensagens, so retorna erro após todas as tentativas falharem
            int i = 0;
            for (; i < SEND_RETRIES; i++)
            {
                if (GetChannel0().sendAcknowledgedData(data, ackWaitTime) == ANT_Managed_Library.ANT_ReferenceLibrary.MessagingReturnCode.Pass)
                    break;

                _Sleep(500);
            }
            // Reaching the count means no attempt returned Pass.
            if (i == SEND_RETRIES)
                throw new IxroraBikePowerMeterException("sendAcknowledgedData " + MsgLocale.error_msg_failed);
        }

        /// <summary>
        /// A ROTOR_INPOWER_V2 device gets one burst, and its Pass result is the answer. Other
        /// models need the F1_1 state page, and with none cached it returns false at once without
        /// sending. Each attempt records the current state, sends, and waits up to 5 s for the
        /// state to change to a value below 100. A failed send, no change or a value of 100 or more
        /// leads to a 500 ms pause and another attempt, up to ACK_BLOCK_RETRIES.
        /// </summary>
        private bool SendBurstTransfer(byte[] data, uint completeWaitTime = 3000)
        {
            const int SEND_BURST_RETRIES = ACK_BLOCK_RETRIES;

            if (GetPowerModel() == POWER_MODEL.ROTOR_INPOWER_V2)
            {
                if (GetChannel0().sendBurstTransfer(data, completeWaitTime) != ANT_Managed_Library.ANT_ReferenceLibrary.MessagingReturnCode.Pass)
                    return false;
            }
            else
            {
                // transfere block conforme necessidade da versao do device
                int i = 0;
                Exception last_ex = null; // memoriza o ultimo erro para notificar se nao retornar ok 
                for (; i < SEND_BURST_RETRIES; i++)
                {
                    if (LastMsgF1_1 == null)
                        return false;
                    long lastState = LastMsgF1_1.msgf1_1_fw_state;
                    if (GetChannel0().sendBurstTransfer(data, completeWaitTime) != ANT_Managed_Library.ANT_ReferenceLibrary.MessagingReturnCode.Pass)
                    {
                        _Sleep(500);
                        continue;
                    }
                    else
                    {
                        // espera que o device mude de estado sem indicar erro
                        DateTime wait_time = DateTime.Now;
                        while (DateTime.Now.Subtract(wait_time).TotalMilliseconds < 5000) // 5 seconds minimum
                        {
                            if ((LastMsgF1_1 != null) && (LastMsgF1_1.msgf1_1_fw_state != lastState))
                                break;
                            _Sleep(10);
                        }
                        if ((LastMsgF1_1 != null) && (LastMsgF1_1.msgf1_1_fw_state != lastState) && (LastMsgF1_1.msgf1_1_fw_state < 100))
                            break;

                        _Sleep(500);
                    }
                }

                if (i == SEND_BURST_RETRIES)
                {
                    if (last_ex != null)
                        throw new IxroraBikePowerMeterException("SendBurstTransfer" + MsgLocale.error_msg_failed, last_ex);
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Device/Channel Commands and Responses
        /// <summary>
        /// Formats a device response for the log. For a RESPONSE_EVENT, byte 1 names the message
        /// being answered, byte 0 the channel, and byte 2 the event unless it is NO_EVENT;
        /// otherwise the text is the name of the response id. The id in hex and the content bytes
        /// are appended.
        /// </summary>
        string decodeDeviceFeedback(ANT_Managed_Library.ANT_Response response)
        {
            string feedback_text = "Device: ";

            if (response.responseID == (byte)ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40)
            {
                feedback_text += ((ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID)((byte)(response.messageContents[1]))).ToString();
                feedback_text += ", Ch:" + response.messageContents[0];

                if (response.messageContents[2] != (byte)ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID.NO_EVENT_0x00)
                    feedback_text += Environment.NewLine + ((ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID)response.messageContents[2]).ToString();
            }
            else
            {
                feedback_text += ((ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID)response.responseID).ToString();
            }

            feedback_text += Environment.NewLine + "::" + Convert.ToString((int)response.responseID, 16) + ", " + BitConverter.ToString(response.messageContents) + Environment.NewLine;
            return feedback_text;
        }

        /// <summary>
        /// Channel counterpart of decodeDeviceFeedback, prefixed with a local timestamp. The
        /// capacity argument only presizes the builder.
        /// </summary>
        string decodeChannelFeedback(ANT_Managed_Library.ANT_Response response)
        {
            StringBuilder feedback_text = new StringBuilder("Channel: ", MAX_MSG_PARTIAL);

            feedback_text.AppendLine("<" + DateTime.Now.ToString("HH:mm:ss.ffffzzz") + ">");
            if (response.responseID == (byte)ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40)
            {
                feedback_text.AppendLine(((ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID)response.messageContents[2]).ToString());
                if (response.messageContents[2] == (byte)ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID.EVENT_TRANSFER_TX_COMPLETED_0x05)
                {
                    feedback_text.Append("...");
                }
            }
            else
            {
                feedback_text.AppendLine("Received " + ((ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID)response.responseID).ToString());
            }
            feedback_text.Append("  :: ");
            feedback_text.Append(Convert.ToString((int)response.responseID, 16));
            feedback_text.Append(", ");
            feedback_text.Append(BitConverter.ToString(response.messageContents) + Environment.NewLine);

            return feedback_text.ToString();
        }

        // ANT device event callbacks
        private void ANT_dDeviceResponseHandler(ANT_Managed_Library.ANT_Response response)
        {
            // Each forwarding handler drops callbacks once the connected flag is clear, so nothing
            // is logged or raised during or after ShutdownConnection.
            if (!m_ant_device_is_connected)
                return;

            Log(decodeDeviceFeedback(response));

            if (ev_deviceResponse != null)
                ev_deviceResponse(response);
        }

        private void ANT_dSerialErrorHandler(ANT_Managed_Library.ANT_Device sender, ANT_Managed_Library.ANT_Device.serialErrorCode error, bool isCritical)
        {
            if (!m_ant_device_is_connected)
                return;

            if (ev_serialError != null)
                ev_serialError(sender, error, isCritical);
        }

        private void ANT_dDeviceNotificationHandler(ANT_Managed_Library.ANT_Device.DeviceNotificationCode notification, object notificationInfo)
        {
            if (!m_ant_device_is_connected)
                return;

            if (ev_DeviceNotification != null)
                ev_DeviceNotification(notification, notificationInfo);
        }

        private void ANT_dRawChannelResponseHandler(ANT_Managed_Library.ANT_Device.ANTMessage message, UInt16 messageSize)
        {
            if (!m_ant_device_is_connected)
                return;

            if (ev_rawChannelResponse != null)
                ev_rawChannelResponse(message, messageSize);
        }

        /// <summary>
        /// Main receive path. Event responses only update statistics or trigger a shutdown. Any
        /// other response counts as a good reception; if it is broadcast data, it is decoded by
        /// page number into the matching m_last_msg field, tagged with the sender's serial and
        /// raised through ev_ant_msg. The window is trimmed and ev_channelResponse is raised for
        /// every response that passes the connected check.
        /// </summary>
        private void ANT_dChannelResponseHandler(ANT_Managed_Library.ANT_Response response)
        {
            if (!m_ant_device_is_connected)
                return;

            Log(decodeChannelFeedback(response));

            if (response.responseID == (byte)ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID.RESPONSE_EVENT_0x40)
            {
                switch ((ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID)response.messageContents[2])
                {
                // A search timeout is treated as signal loss. The shutdown runs on a background
                // thread because ShutdownConnection sleeps 500 ms and shuts down the device that
                // delivered this callback.
                case ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID.EVENT_RX_SEARCH_TIMEOUT_0x01: // perda de sinal
                    new System.Threading.Thread(() => { ShutdownConnection(false, true); }) { Name = this.ToString() + " shutdown Thread", IsBackground = true }.Start();
                    break;
                // Only RX_FAIL among the events feeds the statistics; any other event leaves them
                // unchanged.
                case ANT_Managed_Library.ANT_ReferenceLibrary.ANTEventID.EVENT_RX_FAIL_0x02:  // Update stadict of RX_FAIL events
                    lock (this)
                    {
                        m_rx_msg_total_with_error++;
                        PARTIAL_RES_DATA n;
                        n.res = false;
                        // The library's receive time, not the local clock, is what the rate
                        // calculation in GetStatics measures.
                        n.date = response.timeReceived;
                        m_rx_msg_partial_res.Add(n);
                    }
                    break;
                }
            }
            else
            {
                // Acknowledgement replies and other non-event responses count as good receptions
                // too, not only broadcasts.
                lock (this)
                {
                    m_rx_msg_total_without_error++;
                    PARTIAL_RES_DATA n;
                    n.res = true;
                    n.date = response.timeReceived;
                    m_rx_msg_partial_res.Add(n);
                }

                if (response.responseID == (byte)ANT_Managed_Library.ANT_ReferenceLibrary.ANTMessageID.BROADCAST_DATA_0x4E)
                {
                    byte[] data = response.getDataPayload();
                    byte[] msg_rssi_octets = response.messageContents;
                    // RSSI is read only from extended messages long enough to carry it. A shorter
                    // message leaves the previous reading in place.
                    if (msg_rssi_octets.Length > 16)
                        m_rssi = msg_rssi_octets[16];

                    ANT_MSG new_msg = null;

                    // Decoding and serial tagging run under lock(this), so command threads reading
                    // through the LastMsg properties see either the old page or the new one.
                    lock (this)
                    {
                        switch (data[0])
                        {
                            case (int)ANT_MSG_DEF.PAGE_PRODUCT_ID:
                                m_last_msg50 = new ANT_MSG_50(data, response.timeReceived);
                                new_msg = m_last_msg50;
                                break;
                            case (int)ANT_MSG_DEF.PAGE_MFG_SPEC:
                                m_last_msg51 = new ANT_MSG_51(data, response.timeReceived);
                                new_msg = m_last_msg51;
                                break;
                            case (int)ANT_MSG_DEF.PAGE_MFG_SPEC_INPOWER:
                                m_last_msg52 = new ANT_MSG_52(data, response.timeReceived);
                                new_msg = m_last_msg52;
                                break;
                            case (int)ANT_MSG_DEF.PAGE_BATT:
                                m_last_msg10 = new ANT_MSG_10(data, response.timeReceived);
                                new_msg = m_last_msg10;
                                break;
                            case (int)ANT_MSG_DEF.PAGE_STERING:
                                m_last_msg13 = new ANT_MSG_13(data, response.timeReceived);

                                // For InPower V2 the right smoothness is marked invalid and OCA is
                                // computed from byte 5: 0 gives 0 degrees, otherwise 45 + byte /
                                // 2, so 30 gives 60.0. The other known models mark OCA invalid. An
                                // unknown model leaves the flags as ANT_MSG_13 set them.
                                switch (GetPowerModel())
                                {
                                    case POWER_MODEL.ROTOR_INPOWER_V2:
                                        {
                                            // inpower - suavidade direita nunca é valido
                                            m_last_msg13.msg13_right_pedal_smoothness_perc_is_valid = false;

                                            // inpower - oca é valido
                                            m_last_msg13.msg13_oca_deg_is_valid = true;

                                            // calcula OCA
                                            m_last_msg13.msg13_oca_deg = (data[5] == 0) ? 0.0 : (45.0 + ((double)(data[5]) / 2));
                                        }
                                        break;
                                    case POWER_MODEL.ROTOR_2INPOWER:
                                    case POWER_MODEL.ROTOR_INPOWERDM:
                                    case POWER_MODEL.ROTOR_INSPIDER:
                                        {
                                            // oca sempre é invalido
                                            m_last_msg13.msg13_oca_deg_is_valid = false;
                                        }
                                        break;
                                }
                                if (GetPowerModel() == POWER_MODEL.ROTOR_INPOWER_V2)
                                {
                                    // inpower - oca é valido
                                    m_last_msg13.msg13_oca_deg_is_valid = true;

                                    // calcula OCA
                                    m_last_msg13.msg13_oca_deg = (data[5] == 0) ? 0.0 : (45.0 + ((double)(data[5]) / 2));
                                }

                                new_msg = m_last_msg13;
                                break;
                            case (int)ANT_MSG_DEF.PAGE_CAL_TEMP_RESP:
                                {
                                    // Byte 1 tells the page-1 replies apart: AC and AF become
                                    // ANT_MSG_01_AC_AF, BB and BD become ANT_MSG_01_BB_BD. Any
                                    // other value is dropped, leaving new_msg null.
                                    if ((data[1] == 0xAC) || (data[1] == 0xAF)) // AC msg calibration response
                                    {
                                        m_last_msg01 = new ANT_MSG_01_AC_AF(data, response.timeReceived);
                                        new_msg = m_last_msg01;
                                    }
                                    else if ((data[1] == 0xBB) || (data[1] == 0xBD))
                                    {
                                        m_last_msg01 = new ANT_MSG_01_BB_BD(data, response.timeReceived);
                                        new_msg = m_last_msg01;
                                    }
                                }
                                break;
                            case (int)ANT_MSG_DEF.PAGE_CAL_RESP:
                                {
                                    // Only sub-id 1 is stored, and SendCrankLengthRequest polls
                                    // this field.
                                    if (data[1] == 1) // crank length response
                                    {
                                        m_last_msg02_1 = new ANT_MSG_02_1(data, response.timeReceived);
                                        new_msg = m_last_msg02_1;
                                    }
                                }
                                break;
                            case (int)ANT_MSG_DEF.PAGE_FW_UPDATE_RESP:
                                {
                                    // Sub-id 1 feeds m_last_msgf1_1, the state page that
                                    // FwLoadFile and SendBurstTransfer watch.
                                    if (data[1] == 1)
                                    {
                                        m_last_msgf1_1 = new ANT_MSG_F1_1(data, response.timeReceived);
                                        new_msg = m_last_msgf1_1;
                                    }
                                }
                                break;
                            // Raw data pages are not kept in their own field; they reach
                            // subscribers only through ev_ant_msg and m_last_msg.
                            case (int)ANT_MSG_DEF.PAGE_RAW_DATA_FW110_FAST:
                                new_msg = new ANT_MSG_F2(data, response.timeReceived);
                                break;
                            case (int)ANT_MSG_DEF.PAGE_RAW_DATA_FW110_SLOW:
                                new_msg = new ANT_MSG_F3(data, response.timeReceived);
                                break;
                            case (int)ANT_MSG_DEF.PAGE_RAW_DATA_FW110_SLOW2:
                                new_msg = new ANT_MSG_F4(data, response.timeReceived);
                                break;
                            default:
                                break;
                        }

                        // Bytes 10–11 of the extended message become the message's serial; shorter
                        // messages get 00 00.
                        byte[] serial_num = new byte[2];
                        if (msg_rssi_octets.Length > 11)
                        {
                            serial_num[0] = msg_rssi_octets[10];
                            serial_num[1] = msg_rssi_octets[11];
                        }
                        else
                        {
                            serial_num[0] = 0;
                            serial_num[1] = 0;
                        }
                        if (new_msg != null)
                        {
                            new_msg.MsgSerialNumber = serial_num;
                        }
                    }

                    // The event is raised outside the lock, so subscribers run without holding
                    // this object's lock.
                    if (new_msg != null)
                    {
                        lock (this)
                        {
                            m_last_msg = new_msg;
                        }

                        if (ev_ant_msg != null)
                            ev_ant_msg(new_msg);
                    }
                }
            }

            // limpa os dados antigos
            lock (this)
            {
                // Keeps at most MAX_MSG_PARTIAL entries. Each response adds at most one, so this
                // normally removes at most one.
                while (m_rx_msg_partial_res.Count > MAX_MSG_PARTIAL)
                    m_rx_msg_partial_res.RemoveAt(0);
            }

            if (ev_channelResponse != null)
                ev_channelResponse(response);
        }

        /// <summary>
        /// The new period is stored only after the library accepts it, so WorkingFrequency never
        /// reports a period that failed to apply. The ushort cast cuts values above 65535 to 16
        /// bits.
        /// </summary>
        private void SetWorkingPeriod_(int working_period)
        {
            const ushort USB_TIMEOUT = 500;

            if (!GetChannel0().setChannelPeriod((ushort)working_period, USB_TIMEOUT))
                throw new IxroraBikePowerMeterException("setChannelPeriod " + MsgLocale.error_msg_failed);

            m_ant_device_period = working_period;
        }

        /// <summary>
        /// Channel 0 is the only channel this class uses.
        /// </summary>
        ANT_Managed_Library.ANT_Channel GetChannel0()
        {
            return m_ant_device.getChannel(0);
        }

        void _Sleep(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }
        #endregion

        #region File and conversion
        /// <summary>
        /// Reads the file into a new array sized from the stream length, using a single Read call.
        /// </summary>
        public static void ReadFile(string file_name, out byte[] file_bytes)
        {
            file_bytes = null;
            using (System.IO.FileStream fs = System.IO.File.OpenRead(file_name))
            {
                file_bytes = new byte[fs.Length];
                fs.Read(file_bytes, 0, file_bytes.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// Creates or overwrites the file and writes the whole array.
        /// </summary>
        public static void WriteFile(string file_name, byte[] file_bytes)
        {
            using (System.IO.FileStream fs = System.IO.File.Create(file_name))
            {
                fs.Write(file_bytes, 0, file_bytes.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// Builds a firmware file: it joins the input files in list order, computes one CRC-16 over
        /// all their bytes, then writes a header followed by the data. The header layout is the one
        /// FwLoadFile_ReadHeader parses, so the two must change together. block_length is stored in
        /// the header and also sizes the read buffer; a value of 0 reads nothing and leaves the
        /// image empty.
        /// </summary>
        public static void FwCreateFile(List<string> file_names, string file_name_dest,
                                        long file_model, long file_rev,
                                        long hw_man_id, long hw_model, long hw_rev_min, long hw_rev_max, long fw_rev,
                                        long fw_base_addr,
                                        long block_length)
        {
            long file_id = IxroraBikePowerMeter_AntDev.FW_FILE_ID;
            UInt16 fw_crc = 0;
            long file_num_bytes = 0;
            long file_count = file_names.Count;
            List<long> file_length = new List<long>();

            List<byte> sub_data = new List<byte>();

            Int32 count = 0;
            byte[] data;

            foreach (string file_name in file_names)
            {
                using (System.IO.FileStream initialFile = System.IO.File.Open(file_name, System.IO.FileMode.Open))
                {
                    // Lengths come from the file system before reading. The per-file length list
                    // is written only for file revisions at or above FW_FILE_REV_2INPOWER.
                    file_num_bytes += initialFile.Length;
                    file_length.Add(initialFile.Length);

                    // Calculate Checksum of all binary data (en passant)
                    initialFile.Seek(0, System.IO.SeekOrigin.Begin);
                    data = new byte[block_length];
                    while ((count = initialFile.Read(data, 0, data.Length)) > 0)
                    {
                        byte[] sub_data_check = new byte[count];
                        Array.Copy(data, sub_data_check, count);
                        sub_data.AddRange(sub_data_check);
                    }
                }
            }
            // The CRC covers only the joined image bytes, not the header, and is stored in 2
            // bytes.
            fw_crc = Crc16.CRC_16_Block_Calculate(sub_data.ToArray(), (uint)sub_data.Count);

            using (System.IO.FileStream destFile = System.IO.File.Open(file_name_dest, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                List<byte> msg_file_header = new List<byte>();
                count = 0;

                msg_file_header.Clear();
                // Header fields, all little-endian: id, model, revision, manufacturer, hardware
                // model, and min and max hardware revision at 2 bytes each; firmware minor and
                // major at 1 byte each; CRC 2, base address 4, image size 4 and block length 2.
                // That makes 28 bytes, plus 2 + 4 per file for newer revisions, so two files make
                // 38.
                data = LongToByteArray(file_id, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(file_model, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(file_rev, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(hw_man_id, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(hw_model, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(hw_rev_min, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(hw_rev_max, 2); msg_file_header.AddRange(data); count += data.Length;
                long fw_rev_minor = fw_rev % FW_FILE_REV_INPOWER;
                long fw_rev_major = fw_rev / FW_FILE_REV_INPOWER;
                data = LongToByteArray(fw_rev_minor, 1); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(fw_rev_major, 1); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(fw_crc, 2); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(fw_base_addr, 4); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(file_num_bytes, 4); msg_file_header.AddRange(data); count += data.Length;
                data = LongToByteArray(block_length, 2); msg_file_header.AddRange(data); count += data.Length;
                if (file_rev >= FW_FILE_REV_2INPOWER)
                {
                    data = LongToByteArray(file_count, 2); msg_file_header.AddRange(data); count += data.Length;
                    foreach (long l in file_length)
                    {
                        data = LongToByteArray(l, 4); msg_file_header.AddRange(data); count += data.Length;
                    }
                }
                destFile.Write(msg_file_header.ToArray(), 0, msg_file_header.Count);
                destFile.Write(sub_data.ToArray(), 0, sub_data.Count);
            }
        }

        /// <summary>
        /// Parses the header that FwCreateFile writes and derives two values. The header size is
        /// the read position after the last field. The block count is floor((file length - header
        /// size - 1) / block length) + 1: a 1000-byte file with a 28-byte header and 128-byte
        /// blocks gives floor(971 / 128) + 1 = 8. The -1 keeps an exact multiple from gaining an
        /// extra block, so 1024 data bytes give 8, not 9.
        /// </summary>
        public static void FwLoadFile_ReadHeader(
                        byte[] file_bytes,
                        out long file_id,
                        out long file_model,
                        out long file_rev,
                        out long hw_man_id,
                        out long hw_model,
                        out long hw_rev_min,
                        out long hw_rev_max,
                        out long fw_rev,
                        out long fw_crc,
                        out long fw_base_addr,
                        out long block_length,
                        out long file_num_bytes,
                        out long file_header_size,
                        out long file_block_number,
                        out long file_count,
                        out List<long> file_length)
        {
            byte[] data;

            long resp_id;
            long resp_model;
            long resp_rev;
            long resp_hw_man_id;
            long resp_hw_model;
            long resp_hw_rev_min;
            long resp_hw_rev_max;
            long resp_fw_rev_minor;
            long resp_fw_rev_major;
            long resp_fw_rev;
            UInt16 resp_fw_crc;
            long resp_fw_base_addr;
            long resp_block_length;
            long resp_file_num_bytes = 0;
            long resp_file_count = 0;
            List<long> resp_file_length = new List<long>();

            // Fields are read from a fixed 50-byte copy. The file must therefore be at least 50
            // bytes long, and the header including its length list must fit in those bytes: 28 + 2
            // + 4 × 5 = 50 allows at most five file lengths.
            data = new byte[50];
            Array.Copy(file_bytes, data, data.Length);
            long pos = 0;
            long num_bytes_in_obj;

            num_bytes_in_obj = 2;
            resp_id = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_model = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_rev = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_hw_man_id = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_hw_model = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_hw_rev_min = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_hw_rev_max = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 1;
            resp_fw_rev_minor = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 1;
            resp_fw_rev_major = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            resp_fw_rev = (resp_fw_rev_major * FW_FILE_REV_INPOWER) + resp_fw_rev_minor;
            num_bytes_in_obj = 2;
            resp_fw_crc = (UInt16)ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 4;
            resp_fw_base_addr = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 4;
            resp_file_num_bytes = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            num_bytes_in_obj = 2;
            resp_block_length = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
            // Mirrors the writer: the file count and lengths are present only from revision
            // FW_FILE_REV_2INPOWER on.
            if (resp_rev >= FW_FILE_REV_2INPOWER)
            {
                num_bytes_in_obj = 2;
                resp_file_count = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
                for (int i = 0; i < resp_file_count; i++)
                {
                    num_bytes_in_obj = 4;
                    long resp_file_length_item = ByteArrayToLong(data, pos, num_bytes_in_obj); pos += num_bytes_in_obj;
                    resp_file_length.Add(resp_file_length_item);
                }
            }
            long resp_file_header_size = pos;
            long resp_file_block_number = (long)(Math.Floor((((double)(file_bytes.Length - resp_file_header_size - 1)) / (double)resp_block_length)) + 1);

            file_id = resp_id;
            file_model = resp_model;
            file_rev = resp_rev;
            hw_man_id = resp_hw_man_id;
            hw_model = resp_hw_model;
            hw_rev_min = resp_hw_rev_min;
            hw_rev_max = resp_hw_rev_max;
            fw_rev = resp_fw_rev;
            fw_crc = resp_fw_crc;
            fw_base_addr = resp_fw_base_addr;
            block_length = resp_block_length;
            file_count = resp_file_count;
            file_length = resp_file_length;
            // computed outputs
            file_num_bytes = resp_file_num_bytes;
            file_header_size = resp_file_header_size;
            file_block_number = resp_file_block_number;
        }
        /// <summary>
        /// Takes the BitConverter bytes of the long, low byte first on little-endian platforms, and
        /// keeps the first num_bytes. So 300 as 2 bytes becomes 2C 01, and higher bytes are dropped
        /// without a check; a num_bytes above 8 pads with zeros.
        /// </summary>
        private static byte[] LongToByteArray(long data, long num_bytes)
        {
            byte[] respBytes = BitConverter.GetBytes(data);
            System.Array.Resize(ref respBytes, (int)num_bytes);
            return respBytes;
        }
        /// <summary>
        /// Reads num_bytes starting at byte_array_pos as a little-endian unsigned value, working
        /// down from the last byte: 2C 01 gives 0x012C = 300. With num_bytes omitted the whole
        /// array is read; with more than 8 bytes the first ones are shifted out.
        /// </summary>
        private static long ByteArrayToLong(byte[] byte_array, long byte_array_pos = 0, long num_bytes = -1)
        {
            long result = 0;
            if (num_bytes == -1)
                num_bytes = byte_array.Length;
            for (long i = num_bytes - 1; i >= 0; i--)
            {
                result = (result << 8) | byte_array[byte_array_pos + i];
            }
            return result;
        }
        #endregion
    }
}
