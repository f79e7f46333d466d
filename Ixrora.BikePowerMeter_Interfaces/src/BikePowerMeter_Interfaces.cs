/*
 * Defines the bike power meter's exception types, the classes that decode received 8-byte ANT
 * messages, and the interface, delegates and enum that a meter connection exposes. Each message
 * class passes its payload and receive time to the ANT_MSG constructor, which stores them and
 * checks the length. The derived constructor then reads fixed byte offsets into public fields,
 * joining multi-byte values little-endian (lower index is the low byte). A serial number can be
 * attached to a message after construction through MsgSerialNumber. IIxroraBikePowerMeter declares
 * the commands, calibration calls and last-message accessors, and reports through the dLog,
 * dAntMsg, dConnect and dDisconnect events.
 */
using System;

namespace Ixrora.BikePowerMeter_Interfaces
{
    /// <summary>
    /// General Ixrora exception
    /// </summary>
    public class IxroraBikePowerMeterException : Exception
    {
        private const string exc_msg = "";
        public IxroraBikePowerMeterException() : base(exc_msg) { }
        /// <summary>
        /// The format string uses only index 1, so the resulting message is exactly aux_msg and
        /// exc_msg, passed at index 0, does not appear in it.
        /// </summary>
        public IxroraBikePowerMeterException(string aux_msg) : base(String.Format("{1}", exc_msg, aux_msg)) { }
        /// <summary>
        /// Same message rule as the single-argument constructor, with inner kept as InnerException.
        /// </summary>
        public IxroraBikePowerMeterException(string aux_msg, Exception inner) : base(String.Format("{1}", exc_msg, aux_msg), inner) { }
    }


    /// <summary>
    /// Derives directly from Exception, not from IxroraBikePowerMeterException, so a catch for the
    /// general type does not catch this one; FwLoadFile's summary names it for a failed revision
    /// comparison.
    /// </summary>
    public class IxroraBikePowerMeterFwLoadSwVersionException : Exception
    {
        private const string exc_msg = "";
        public IxroraBikePowerMeterFwLoadSwVersionException() : base(exc_msg) { }
        public IxroraBikePowerMeterFwLoadSwVersionException(string aux_msg) : base(String.Format("{1}", exc_msg, aux_msg)) { }
        public IxroraBikePowerMeterFwLoadSwVersionException(string aux_msg, Exception inner) : base(String.Format("{1}", exc_msg, aux_msg), inner) { }
    }

    /// <summary>
    /// Track all incoming messages
    /// </summary>
    public class ANT_MSG
    {
        private int msg_num;
        /// <summary>
        /// Holds the caller's array itself, not a copy, so later changes to that array show through
        /// MsgPayLoad and the decoded fields do not follow them.
        /// </summary>
        private byte[] payload;
        private DateTime timeReceived;
        private bool has_serial_number;
        private byte[] serial_number;

        /// <summary>
        /// Fields are assigned before the length check, so a bad payload still throws, but from the
        /// constructor; a null payload fails at Length with NullReferenceException.
        /// </summary>
        public ANT_MSG(int msg_num, byte[] ant_response_payload, DateTime ant_response_time_received) {
            this.msg_num = msg_num;
            this.payload = ant_response_payload;
            this.timeReceived = ant_response_time_received;
            // Every derived constructor reads indexes up to 7, and this check is what keeps those
            // reads in range.
            if (payload.Length != 8)
                throw new IxroraBikePowerMeterException("Invalid payload length. Expected 8 items");
            has_serial_number = false;
            serial_number = null;
        }

        public int MsgNum {
            get { return msg_num; }
        }

        public byte[] MsgPayLoad {
            get { return payload; }
        }

        public DateTime MsgTimeReceived {
            get { return timeReceived; }
            // Only the timestamp and the serial number can change after construction; the number
            // and payload are fixed.
            set { timeReceived = value; }
        }

        public bool MsgHasSerialNumber {
            get { return has_serial_number; }
        }

        public byte[] MsgSerialNumber {
            get { return serial_number; }
            // Any assignment, null included, marks the message as having a serial number.
            set
            {
                has_serial_number = true;
                serial_number = value;
            }
        }

        public long MsgSerialNumber_Long {
            // Uses only the first two bytes, so the result fits in 16 bits; for example {0x34,
            // 0x12} gives 0x1234 = 4660, and 0 is returned when no serial number was set.
            get { return has_serial_number ? (serial_number[1 /*serial_number_msb*/] << 8) | serial_number[0 /*serial_number_lsb*/] : 0; }
        }
    }

    /// <summary>
    /// Passes 80, which is 0x50, as MsgNum; index expressions such as 80 - 80 + 3 reduce to the
    /// plain payload index 3.
    /// </summary>
    public class ANT_MSG_50 : ANT_MSG
    {
        public long msg50_hw_revision;
        public long msg50_manufacturer_id;
        public long msg50_model_number;

        public ANT_MSG_50(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(80, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msg50_hw_revision = p[80 - 80 + 3 /*hw_revision*/];
            // Bytes 4 and 5 form a 16-bit value; for example byte 4 = 0x20 and byte 5 = 0x01 give
            // 0x0120 = 288.
            msg50_manufacturer_id = (p[80 - 80 + 5 /*manufacturer_id_msb*/] << 8) | (p[80 - 80 + 4 /*manufacturer_id_lsb*/]);
            msg50_model_number = (p[80 - 80 + 7 /*model_number_msb*/] << 8) | (p[80 - 80 + 6 /*model_number_lsb*/]);
        }
    }

    public class ANT_MSG_51 : ANT_MSG
    {
        public long msg51_sw_revision;
        public long msg51_serial_number;
        public byte[] msg51_serial_number_array = new byte[4]; // serial_number_lsb, serial_number_2, serial_number_3, serial_number_msb

        public ANT_MSG_51(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(81, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            // Revision is major * 100 + minor; byte 3 = 3 and byte 2 = 12 give 312.
            msg51_sw_revision = (p[81 - 81 + 3 /*sw_revision_major*/] * 100) + p[81 - 81 + 2 /*sw_revision_minor*/];
            // Bytes 4 to 7 are joined as a 32-bit little-endian number, byte 7 highest.
            msg51_serial_number = (p[81 - 81 + 7 /*serial_number_msb*/] << 24) | (p[81 - 81 + 6 /*serial_number_2*/] << 16) | (p[81 - 81 + 5] << 8) | p[81 - 81 + 4 /*serial_number_lsb*/];

            // The array receives payload bytes 4, 5, 6 and 7 in that order, matching the byte
            // order of msg51_serial_number.
            msg51_serial_number_array[0/*serial_number_lsb*/] = p[81 - 81 + 4 /*serial_number_lsb*/];
            msg51_serial_number_array[1/*serial_number_2*/] = p[81 - 81 + 5];
            msg51_serial_number_array[2/*serial_number_3*/] = p[81 - 81 + 6 /*serial_number_2*/];
            msg51_serial_number_array[3/*serial_number_msb*/] = p[81 - 81 + 7 /*serial_number_msb*/];
        }
    }

    /// <summary>
    /// Passes 82, which is 0x52, as MsgNum.
    /// </summary>
    public class ANT_MSG_52 : ANT_MSG
    {
        /// <summary>
        /// Expected battery status to be displayed
        /// </summary>
        public enum BATTERY_STATUS
        {
            /// <summary>
            /// The status is a 3-bit field, so its values 0 to 7 each have a member here and the
            /// cast never yields an unnamed value.
            /// </summary>
            Reserved_0 = 0,
            New = 1,
            Good = 2,
            Ok = 3,
            Low = 4,
            Critical = 5,
            Reserved_6 = 6,
            Invalid = 7,
            // Names used by the service screens.
            BATTERY_NEW = New, BATTERY_GOOD = Good, BATTERY_OK = Ok, BATTERY_LOW = Low, BATTERY_CRITICAL = Critical,
            /// <summary>
            /// These aliases share the values above, so ToString on such a value may return any of
            /// the names that share it.
            /// </summary>
            BATTERY_STATUS_NEW = New, BATTERY_STATUS_GOOD = Good, BATTERY_STATUS_OK = Ok, BATTERY_STATUS_LOW = Low, BATTERY_STATUS_CRITICAL = Critical
        }

        public byte msg52_battery_id;
        public double msg52_operating_time_sec; // operating_time * 2 or * 16 (seconds)
        public double msg52_battery_voltage_volt; // battery_voltage (volt)
        public BATTERY_STATUS msg52_battery_status;

        public ANT_MSG_52(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(82, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msg52_battery_id = p[82 - 82 + 2 /*battery_id*/];
            // A 24-bit count from bytes 3 to 5, scaled to seconds below.
            msg52_operating_time_sec = (p[82 - 82 + 5 /*operating_time_msb*/] << 16) | (p[82 - 82 + 4] << 8) | p[82 - 82 + 3 /*operating_time_lsb*/];
            // Byte 6 supplies the fraction in 1/256 volt and the low nibble of byte 7 the whole
            // volts; byte 6 = 128 with nibble 3 gives 3.5 V.
            msg52_battery_voltage_volt = p[82 - 82 + 6 /*battery_voltage*/] / 256.0 + ((p[82 - 82 + 7 /*battery_voltage_status*/] & 0x0F) >> 0);
            // Bit 7 of byte 7 chooses the tick size: set means 2-second ticks, clear means
            // 16-second ticks, so a count of 100 becomes 200 s or 1600 s.
            if ((p[82 - 82 + 7 /*battery_voltage_status*/] & (1/*bit resolution*/ << 7)) != 0) // 2-seconds
                msg52_operating_time_sec *= 2;
            else // 16-seconds
                msg52_operating_time_sec *= 16;
            
            // Bits 4 to 6 of byte 7; for example byte 7 = 0xB3 gives (0x30 >> 4) = 3, Ok, with bit
            // 7 set for 2-second ticks and 3 whole volts.
            msg52_battery_status = (BATTERY_STATUS)((p[82 - 82 + 7 /*battery_voltage_status*/] & 0x70) >> 4);
        }
    }

    /// <summary>
    /// Passes 0x10 as MsgNum; byte 1 is the event counter.
    /// </summary>
    public class ANT_MSG_10 : ANT_MSG
    {
        public long msg10_update_event_count;
        public bool msg10_pedal_power_is_valid;
        public bool msg10_pedal_power_right_pedal_contribution;
        public double msg10_pedal_power_perc;
        public bool msg10_instantaneous_cadence_is_valid;
        public double msg10_instantaneous_cadence_rpm;
        public double msg10_accumulated_power_w;
        public double msg10_instantaneous_power_w;

        public ANT_MSG_10(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(0x10, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msg10_update_event_count = p[0x10 - 0x10 + 1/*update_event_count*/];
            // 0xFF marks pedal power as absent; the percent and side fields below are still
            // decoded from that byte, so read them only when this flag is true.
            msg10_pedal_power_is_valid = (p[0x10 - 0x10 + 2/*pedal_power*/] != 0xff);
            msg10_pedal_power_right_pedal_contribution = ((p[0x10 - 0x10 + 2/*pedal_power*/] & (1 << 7)) != 0); //is_bit_on
            // Bit 7 is the side flag and bits 0 to 6 the percent; 0xB2 gives the right-pedal flag
            // with 0x32 = 50 %.
            msg10_pedal_power_perc = (p[0x10 - 0x10 + 2/*pedal_power*/] & 0x7f); // least significant 7 bits
            msg10_instantaneous_cadence_is_valid = (p[0x10 - 0x10 + 3/*instantaneous_cadence*/] != 0xff);
            msg10_instantaneous_cadence_rpm = p[0x10 - 0x10 + 3/*instantaneous_cadence*/];
            // Bytes 4 and 5 little-endian, so at most 65535.
            msg10_accumulated_power_w = ((p[0x10 - 0x10 + 5/*accumulated_power_msb*/] << 8) | p[0x10 - 0x10 + 4/*accumulated_power_lsb*/]);
            // Bytes 6 and 7 little-endian; byte 6 = 0x2C and byte 7 = 0x01 give 300 W.
            msg10_instantaneous_power_w = ((p[0x10 - 0x10 + 7/*instantaneous_power_msb*/] << 8) | p[0x10 - 0x10 + 6/*instantaneous_power_lsb*/]);
        }
    }

    /// <summary>
    /// Passes 0x13 as MsgNum; each percentage byte counts half percents.
    /// </summary>
    public class ANT_MSG_13 : ANT_MSG
    {
        public long msg13_update_event_count;
        public bool msg13_left_torque_effectiveness_perc_is_valid;
        public double msg13_left_torque_effectiveness_perc; // left_torque_effectiveness/2 (%)
        public bool msg13_right_torque_effectiveness_perc_is_valid;
        public double msg13_right_torque_effectiveness_perc; // right_torque_effectiveness/2 '(%)
        public bool msg13_pedal_smoothness_is_combined;


        public bool msg13_left_pedal_smoothness_perc_is_valid;
        public double msg13_left_pedal_smoothness_perc; // left_pedal_smoothness/2 (%)

        public bool msg13_right_pedal_smoothness_perc_is_valid;
        public double msg13_right_pedal_smoothness_perc; // right_pedal_smoothness/2 (%)

        public bool msg13_oca_deg_is_valid;
        public double msg13_oca_deg;

        public ANT_MSG_13(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(0x13, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msg13_update_event_count = p[0x13 - 0x13 + 1 /*update_event_count*/];
            // 0xFF marks the field as absent, but the value is still computed from it (127.5), so
            // the flag must be checked first.
            msg13_left_torque_effectiveness_perc_is_valid = (p[0x13 - 0x13 + 2 /*left_torque_effectiveness*/] != 0xff);
            // Byte 2 = 200 gives 100.0 %.
            msg13_left_torque_effectiveness_perc = p[0x13 - 0x13 + 2 /*left_torque_effectiveness*/] / 2.0;

            msg13_right_torque_effectiveness_perc_is_valid = (p[0x13 - 0x13 + 3 /*right_torque_effectiveness*/] != 0xff);
            msg13_right_torque_effectiveness_perc = p[0x13 - 0x13 + 3 /*right_torque_effectiveness*/] / 2.0;

            msg13_left_pedal_smoothness_perc_is_valid = (p[0x13 - 0x13 + 4 /*left_pedal_smoothness*/] != 0xff);
            msg13_left_pedal_smoothness_perc = p[0x13 - 0x13 + 4 /*left_pedal_smoothness*/] / 2.0;

            // True whenever byte 5 is anything other than 0xFE, including the 0xFF absent value.
            msg13_pedal_smoothness_is_combined = (p[0x13 - 0x13 + 5 /*right_pedal_smoothness*/] != 0xFE);
            msg13_right_pedal_smoothness_perc_is_valid = (p[0x13 - 0x13 + 5 /*right_pedal_smoothness*/] != 0xff);
            msg13_right_pedal_smoothness_perc = p[0x13 - 0x13 + 5 /*right_pedal_smoothness*/] / 2.0;

            // The constructor never reads an angle from the payload; these fields always start
            // invalid and zero.
            msg13_oca_deg_is_valid = false;
            msg13_oca_deg = 0.0;
        }
    }

    public class ANT_MSG_01 : ANT_MSG
    {
        /// <summary>
        /// Byte 1 of the payload.
        /// </summary>
        public int msg01_cal_id;
        /// <summary>
        /// Receives payload bytes 2 to 7 in order.
        /// </summary>
        public byte[] msg01_cal_data = new byte[6];

        public ANT_MSG_01(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(1, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msg01_cal_id = p[1 - 1 + 1];
            for (int i = 0; i < 6; i++)
                msg01_cal_data[i] = p[1 - 1 + 2 + i];
        }
    }

    /// <summary>
    /// Keeps MsgNum 1 from ANT_MSG_01 and reinterprets the same bytes, so the base fields stay
    /// filled as well.
    /// </summary>
    public class ANT_MSG_01_AC_AF : ANT_MSG_01
    {
        public byte msg01_ac_af_zero_status;
        public int msg01_ac_af_cal_data;

        public ANT_MSG_01_AC_AF(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            // Byte 2, the same byte as msg01_cal_data[0].
            msg01_ac_af_zero_status = p[1 - 1 + 2];
            // Bytes 6 and 7 little-endian, the same bytes as msg01_cal_data[4] and [5]; 0x10 and
            // 0x27 give 0x2710 = 10000.
            msg01_ac_af_cal_data = (p[1 - 1 + 2 + 5] << 8) | (p[1 - 1 + 2 + 4]);
        }
    }

    public class ANT_MSG_01_BB_BD : ANT_MSG_01
    {
        /// <summary>
        /// The zero initializer is overwritten by the constructor loop, which leaves the same six
        /// bytes as msg01_cal_data.
        /// </summary>
        public byte[] msg01_bb_bd_man_specific = new byte[6] {0, 0, 0, 0, 0, 0 };

        public ANT_MSG_01_BB_BD(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            for (int i = 0; i < 6; i++)
                msg01_bb_bd_man_specific[i] = p[1 - 1 + 2 + i];
        }
    }

    /// <summary>
    /// Passes 2 as MsgNum and reads bytes 4 to 6 by plain index.
    /// </summary>
    public class ANT_MSG_02_1 : ANT_MSG
    {
        public decimal msg02_1_crank_length_value_mm; // 110 + (0.5 * crank_length_value) (mm)
        public byte msg02_1_sensor_status;
        public byte msg02_1_sensor_capabilities;

        public ANT_MSG_02_1(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(2, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            // Each step is half a millimetre above 110; byte 4 = 124 gives 172.0 mm and 255 gives
            // 237.5 mm.
            msg02_1_crank_length_value_mm = (decimal)(110 + 0.5 * p[4/*crank_length_value*/]);
            msg02_1_sensor_status = p[5 /*sensor_status*/];
            msg02_1_sensor_capabilities = p[6 /*sensor_capabilities*/];
        }
    }

    /// <summary>
    /// Passes 0xF1 as MsgNum.
    /// </summary>
    public class ANT_MSG_F1_1 : ANT_MSG
    {
        public long msgf1_1_fw_state;
        public long msgf1_1_fw_revision;
        public long msgf1_1_fw_crc;
        public long msgf1_1_bit_state;

        public ANT_MSG_F1_1(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(0xF1, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msgf1_1_fw_state = p[0xF1 - 0xF1 + 2 /*firmware_state*/];
            // If either revision byte is 0xFF the revision is set to 0xFFFF instead; otherwise
            // major 2 and minor 5 give 205.
            if (p[0xF1 - 0xF1 + 4 /*major_rev*/] != 0xff && p[0xF1 - 0xF1 + 3 /*minor_rev*/] != 0xff)
                msgf1_1_fw_revision = (p[0xF1 - 0xF1 + 4 /*major_rev*/] * 100) + p[0xF1 - 0xF1 + 3 /*minor_rev*/];
            else
                msgf1_1_fw_revision = 0xffff;
            // Bytes 5 and 6 little-endian.
            msgf1_1_fw_crc = (p[0xF1 - 0xF1 + 6 /*crc_msb*/] << 8) | p[0xF1 - 0xF1 + 5 /*crc_lsb*/];
            msgf1_1_bit_state = p[0xF1 - 0xF1 + 7 /* bit_state*/];
        }
    }

    /// <summary>
    /// Two type and value pairs follow the time tag in byte 1: type in byte 2 with value in bytes 3
    /// and 4, type in byte 5 with value in bytes 6 and 7.
    /// </summary>
    public class ANT_MSG_F2 : ANT_MSG
    {
        public long msgf2_time_tag;
        public long msgf2_data1_type;
        public ushort msgf2_data1_value;
        public long msgf2_data2_type;
        public ushort msgf2_data2_value;

        public ANT_MSG_F2(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(0xF2, ant_response_payload, ant_response_time_received) {
            var p = MsgPayLoad;
            msgf2_time_tag = p[0xF2 - 0xF2 + 1 /*time_tag*/];
            msgf2_data1_type = p[0xF2 - 0xF2 + 2 /*data1_type*/];
            // The masks keep the joined value within 16 bits before the cast to ushort.
            msgf2_data1_value = (ushort)(((p[0xF2 - 0xF2 + 4 /*data1_value_msb*/] << 8) & 0xFF00) | (p[0xF2 - 0xF2 + 3 /*data1_value_lsb*/] & 0XFF));
            msgf2_data2_type = p[0xF2 - 0xF2 + 5 /*data2_type*/];
            msgf2_data2_value = (ushort)(((p[0xF2 - 0xF2 + 7 /*data2_value_msb*/] << 8) & 0xFF00) | (p[0xF2 - 0xF2 + 6 /*data2_value_lsb*/] & 0XFF));
        }
    }

    /// <summary>
    /// Adds nothing to ANT_MSG_F2 and calls its constructor, so MsgNum is 0xF2, not 0xF3; the type
    /// alone tells these messages apart.
    /// </summary>
    public class ANT_MSG_F3 : ANT_MSG_F2
    {
        public ANT_MSG_F3(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(ant_response_payload, ant_response_time_received) {
        }
    }

    /// <summary>
    /// Same as ANT_MSG_F3: identical layout and MsgNum 0xF2.
    /// </summary>
    public class ANT_MSG_F4 : ANT_MSG_F2
    {
        public ANT_MSG_F4(byte[] ant_response_payload, DateTime ant_response_time_received)
            : base(ant_response_payload, ant_response_time_received) {
        }
    }

    public interface IIxroraBikePowerMeter
    {
        #region Events
        /// <summary>
        /// Log event
        /// </summary>
        event dLog ev_log;

        /// <summary>
        /// Incoming message
        /// </summary>
        event dAntMsg ev_ant_msg;

        /// <summary>
        /// Signals an established Ixrora connection with an ANT+ compliant device
        /// </summary>
        event dConnect ev_connect;

        /// <summary>
        /// Signals a close Ixrora connection with an ANT+ compliant device. If signal_lost is true, the IxroraBikePowerMeter object has lost the connection due to a closed  ANT+ application, a removed Ixrora hw device, etc
        /// </summary>
        event dDisconnect ev_disconnect;
        #endregion

        int WorkingFrequency { get; set; }

        #region Connection
        void Disconnect();
        bool IsConnected();
        #endregion

        #region Info
        /// <summary>
        /// Nullable, so an implementation can report that no serial number is known.
        /// </summary>
        long? Serial_Number { get; }
        long? Serial_Number_Long { get; }
        #endregion

        #region Commands
        /// <summary>
        /// Optional serial number and state flag default to null and true.
        /// </summary>
        void CmdReset(byte[] hw_serial_number = null, bool initialize_state = true);
        void CmdStartDownload(byte[] hw_serial_number = null, bool initialize_state = true);
        void CmdStartRawData(byte[] hw_serial_number, byte transmission_duration_min, byte rate_fastdata_samplespersec, byte rate_slowdata_samplespersec, bool initialize_state = true);
        // When issuing this command you must also issue Setup_Raw_Data2 
        void CmdSetupRawData1(byte[] hw_serial_number, byte fastdata1, byte fastdata2, byte slowdata1, byte slowdata2);
        // When issuing this command you must also issue Setup_Raw_Data1
        void CmdSetupRawData2(byte[] hw_serial_number, byte slowdata1, byte slowdata2, byte slowdata3, byte slowdata4);
        void CmdStopRawData(byte[] hw_serial_number);
        void CmdGetId(byte[] hw_serial_number = null);
        #endregion

        #region Calibration
        /// <summary>
        /// The bool result reports the outcome; the decoded zero-calibration response comes back
        /// through msg_res.
        /// </summary>
        bool SendManualCalibration(out ANT_MSG_01_AC_AF msg_res);

        /// <summary>
        /// One overload returns the raw calibration bytes with the full response, the other returns
        /// calibration_data as a single number.
        /// </summary>
        bool SendCalibrationRequest(int calibration_id, out byte[] calibration_data, out ANT_MSG_01_BB_BD response);
        bool SendCalibrationRequest(int calibration_id, out long calibration_data);

        bool SendCalibrationUpdate(int calibration_id, byte[] calibration_data);
        /// <summary>
        /// The extra flag lets the caller ask the implementation not to wait on the calibration
        /// response.
        /// </summary>
        bool SendCalibrationUpdate(int calibration_id, byte[] calibration_data, bool ignore_calibration_reponse);
        bool SendCalibrationUpdate(int calibration_id, long calibration_data);
        bool SendCalibrationUpdate(int calibration_id, long calibration_data, bool ignore_calibration_reponse);
		
		bool SendCrankLengthRequest(out ANT_MSG_02_1 response);
		void SendCrankLengthUpdate(double crank_length_value_mm);
        #endregion

        #region Statistics
        /// <summary>
        /// Counts received messages and those with errors, and gives the message rate as
        /// msg_per_sec.
        /// </summary>
        void GetStatics(out long total_rx_msg, out long total_rx_msg_with_error, out long last_rx_msg, out long last_rx_msg_with_error, out double msg_per_sec);
        #endregion

        #region Helpers
        bool IsValidManufacturer();
        POWER_MODEL GetPowerModel();
        #endregion

        #region FiwmwareLoad
        /// <summary>
        /// This reports progress through progressDialog. ignore_revision_check bypasses the
        /// revision comparison, whose failure is signalled with
        /// IxroraBikePowerMeterFwLoadSwVersionException.
        /// </summary>
        bool FwLoadFile(byte[] file_bytes, IxroraBikePowerMeter_FwLoadProgressEvents progressDialog, bool ignore_revision_check, string window_caption);
        #endregion

        #region LastMsgs_Accesors
        /// <summary>
        /// Each accessor has the decoded class for its page, so callers get typed fields without
        /// casting LastMsg.
        /// </summary>
        ANT_MSG LastMsg { get; }
        ANT_MSG_10 LastMsg10 { get; }
        ANT_MSG_13 LastMsg13 { get; }
        ANT_MSG_50 LastMsg50 { get; }
        ANT_MSG_51 LastMsg51 { get; }
        ANT_MSG_52 LastMsg52 { get; }
        ANT_MSG_F1_1 LastMsgF1_1 { get; }
        #endregion

        #region ANT_RSSI
        /// <summary>
        /// Nullable so that an absent signal strength reading can be reported.
        /// </summary>
        int? GetRssi();
        #endregion
    }

    public interface IxroraBikePowerMeter_FwLoadProgressEvents
    {
        void IxroraBikePowerMeter_FwLoadProgressEvents_SetCaption(string caption);
        void IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(string retry_msg);
        /// <summary>
        /// SetMin and SetMax set the range within which SetValue positions the progress.
        /// </summary>
        void IxroraBikePowerMeter_FwLoadProgressEvents_SetMin(int value);
        void IxroraBikePowerMeter_FwLoadProgressEvents_SetMax(int value);
        void IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(int value);
        void IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(string msg);
    }

    /// <summary>
    /// Log string
    /// </summary>
    /// <param name="msg">String to log</param>
    public delegate void dLog(string msg);

    /// <summary>
    /// Raw message
    /// </summary>
    /// <param name="msg">Raw ANT message</param>
    public delegate void dAntMsg(ANT_MSG msg);

    /// <summary>
    /// Signals an established Ixrora connection with an ANT+ compliant device
    /// </summary>
    public delegate void dConnect();

    /// <summary>
    /// Signals a close Ixrora connection with an ANT+ compliant device. If signal_lost is true, the IxroraBikePowerMeter object has lost the connection due to a closed  ANT+ application, a removed Ixrora hw device, etc
    /// </summary>
    /// <param name="signal_lost">Controlled or uncontrolled disconnection event</param>
    public delegate void dDisconnect(bool signal_lost);

    /// <summary>
    /// Aliases below share these five values, so a switch cannot list an alias and its base name as
    /// separate cases, because two case labels with the same constant do not compile.
    /// </summary>
    public enum POWER_MODEL
    {
        POWER_MODEL_Unknown = 0,
        POWER_MODEL_INpower = 1,
        POWER_MODEL_2INpower = 2,
        POWER_MODEL_INpowerDM = 3,
        POWER_MODEL_INspider = 4,

        // Other spellings of the same models, as the drivers and programs name them.
        ROTOR_UNKNOWN = POWER_MODEL_Unknown, INVALID = POWER_MODEL_Unknown, UNKNOWN = POWER_MODEL_Unknown,
        /// <summary>
        /// As with BATTERY_STATUS, ToString on an aliased value may return any of the names that
        /// share it, so compare values, not strings.
        /// </summary>
        POWER_UNKNOWN = POWER_MODEL_Unknown, POWER_MODEL_UNDEFINED = POWER_MODEL_Unknown,
        ROTOR_INPOWER_V2 = POWER_MODEL_INpower, INPOWER = POWER_MODEL_INpower, INPOWER_v1 = POWER_MODEL_INpower,
        INPOWER1 = POWER_MODEL_INpower, Pwr_BRAIN_RW_GEN_2 = POWER_MODEL_INpower,
        ROTOR_2INPOWER = POWER_MODEL_2INpower, TURBOTRAINER = POWER_MODEL_2INpower, INPOWER2 = POWER_MODEL_2INpower,
        INPOWER_2 = POWER_MODEL_2INpower, Pwr_BRAIN_DUAL_SENSING_LE_1 = POWER_MODEL_2INpower,
        ROTOR_INPOWERDM = POWER_MODEL_INpowerDM, INPOWERDM = POWER_MODEL_INpowerDM, INPOWER_DM = POWER_MODEL_INpowerDM,
        INPOWER3 = POWER_MODEL_INpowerDM, Pwr_BRAIN_DUAL_SENSING_DIRECT_MOUNT = POWER_MODEL_INpowerDM,
        ROTOR_INSPIDER = POWER_MODEL_INspider, INSPIDER = POWER_MODEL_INspider, INPOWER4 = POWER_MODEL_INspider,
        INPOWER_SPIDER = POWER_MODEL_INspider, Pwr_SPIDER = POWER_MODEL_INspider
    }
}
