/*
 * Keeps the latest power meter readings decoded from incoming messages, along with running totals,
 * counts and maxima gathered while the recording status is SAVING. OnMsgReceived picks the
 * decoding path by recording mode. TORQUE_360 reads two typed raw values from each
 * ANT_MSG_F2/F3/F4 and routes them by measurement ids resolved once in the constructor. Other
 * modes read ANT_MSG_10 for power, cadence and balance, and ANT_MSG_13 for torque effectiveness,
 * smoothness and OCA. Every member that touches the shared state locks this object, so message
 * delivery, a subclass and readers share one lock, and readers take a shallow copy through
 * PWR_Meas_GetCopy.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using Ixrora.SupportLib;
using Ixrora.SupportLib.XamarinForms.DependencyServices;

using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Bth;
using TestSoftware;

namespace UserSoftware
{
	/// <summary>
	/// Device measurements for power meter.
	/// </summary>
	class DeviceMeas_PWR : IDeviceMeas
	{
		/// <summary>
		/// Snapshot of all readings: a null field means there is no current value, and each
		/// _total/_count pair holds a sum and a number of samples gathered only while the status is
		/// SAVING.
		/// </summary>
		public class DeviceMeas_PWR_Meas
		{
            public double? power_w;
            public double? power_w_max;
            /// <summary>
            /// Power sum and count: in TORQUE_360 mode only nonzero power readings are added, while
            /// in the other modes every ANT_MSG_10 power reading is added, zeros included.
            /// </summary>
            public double power_w_total = 0;
            public double power_w_count = 0;

            public double? power_avg_3s_w;
            public double? power_avg_10s_w;
            public double? power_avg_30s_w;

            public double? cadence_rpm;
            public double? cadence_rpm_max;
            public double cadence_rpm_total = 0;
            public double cadence_rpm_count = 0;

            /// <summary>
            /// In TORQUE_360 mode this is summed when the balance value itself is nonzero, but in
            /// the other modes only when the latest cadence is nonzero.
            /// </summary>
            public double? balance_rigth_percent;
            public double balance_rigth_percent_total = 0;
            public double balance_rigth_percent_count = 0;

            public double? torque_effectiveness_left_percent;
            public double? torque_effectiveness_right_percent;

            public double? pedal_smoothness_left_percent;
            public double? pedal_smoothness_right_percent;

            /// <summary>
            /// Same split as balance: TORQUE_360 skips zero OCA values, while the other modes skip
            /// samples taken while cadence is zero.
            /// </summary>
            public double? oca_deg;
            public double oca_deg_total = 0;
            public double oca_deg_count = 0;

            /// <summary>
            /// Angle and torque are only set in TORQUE_360 mode.
            /// </summary>
            public double? angle_deg;
            public double? torque_nm;

            public DeviceMeas_PWR_Meas ()
			{
			}

			/// <summary>
			/// MemberwiseClone gives a fully independent copy here because every field is a double
			/// or a nullable double value type, so callers can use the copy outside the lock.
			/// </summary>
			public DeviceMeas_PWR_Meas GetCopy()
			{
				return (DeviceMeas_PWR_Meas)this.MemberwiseClone();
			}

			/// <summary>
			/// Set instantaneous values (not resetable values from remote off).
			/// </summary>
			public void NullInstantaneousValues()
            {
                // Clears only current readings; maxima, totals, counts and the 3s/10s/30s averages
                // keep their values.
                power_w = null;
                cadence_rpm = null;
                balance_rigth_percent = null;
                torque_effectiveness_left_percent = null;
                torque_effectiveness_right_percent = null;
                pedal_smoothness_left_percent = null;
                pedal_smoothness_right_percent = null;
                oca_deg = null;
                angle_deg = null;
                torque_nm = null;
            }
        }

        private class POWER_DATA
        {
            public double time_received_sec;
            public double msg10_instantaneous_power_w;
            public double msg10_accumulated_power_w;
            public long msg10_update_event_count;
        }

        private DEVICE_NAME m_device_name;
        private RECORDING_MODE m_recording_mode;
        private RECORDING_TASK_STATUS m_device_status;
        private bool m_is_device_on_fail;
        /// <summary>
        /// First message received of any type, whether accepted or not; its MsgTimeReceived is the
        /// time origin for the moving-average buffer.
        /// </summary>
        private ANT_MSG m_first_msg;

        private List<POWER_DATA> m_list_power_data = new List<POWER_DATA>();
        /// <summary>
        /// Filled only while saving in non-TORQUE_360 modes, with seconds since m_first_msg as the
        /// time and instantaneous power as the value.
        /// </summary>
        private FilterMovingAvg m_power_avg_buff = new FilterMovingAvg(60, 0.25);

        // Torque360
        private byte? m_id_angle;
        /// <summary>
        /// These ids, together with m_id_angle above, are cached once in the constructor, so
        /// configuration changes made later are not seen; a null id means the name is not
        /// configured, and readings of that kind are never routed.
        /// </summary>
        private byte? m_id_torque;
        private byte? m_id_power;
        private byte? m_id_cadence;
        private byte? m_id_oca;
        private byte? m_id_balance_right;

        /// <summary>
        /// Protected so the simulated subclass shares and feeds the same reading state.
        /// </summary>
        protected DeviceMeas_PWR_Meas m_pwr_meas = new DeviceMeas_PWR_Meas();

        // DeviceMeas_PWR_simul
        protected ANT_MSG m_last_msg;

        private ANT_MSG_10 m_last_msg10;

        /// <summary>
        /// Resolves measurement names to ids through CPWRMeasMgr.Instance; each property queries it
        /// again on every read and returns null when the name is not configured.
        /// </summary>
        public static class Torque360Id
        {
            /// <summary>
            /// The configured id of a measurement name, or null when the name is not configured.
            /// </summary>
            static int? GetIdFromName(string name)
            {
                // The name match is case-insensitive, so "POWER" and "Power" both count as
                // configured, and GetIdFromName is only reached for configured names.
                if (!CPWRMeasMgr.Instance.GetAllNames().Exists(n => n.ToUpper() == name.ToUpper()))
                    return null;
                return CPWRMeasMgr.Instance.GetIdFromName(name);
            }

            public static byte? IdAngle
            {
                get
                {
                    int? val = GetIdFromName("Angle");
                    if (val.HasValue)
                    {
                        // The int id is narrowed to byte so it can be compared with the byte type
                        // fields taken from ANT_MSG_F2 messages.
                        return (byte)val.Value;
                    }
                    return null;
                }
            }

            public static byte? IdTorque
            {
                get
                {
                    // "Torque Total" takes precedence; "Torque" is used only when "Torque Total"
                    // is not configured.
                    int? val = GetIdFromName("Torque Total");
                    if (!val.HasValue)
                    {
                        val = GetIdFromName("Torque");
                    }
                    if (val.HasValue)
                    {
                        return (byte)val.Value;
                    }
                    return null;
                }
            }

            public static byte? IdPower
            {
                get
                {
                    int? val = GetIdFromName("Power");
                    if (val.HasValue)
                    {
                        return (byte)val.Value;
                    }
                    return null;
                }
            }

            public static byte? IdCadence
            {
                get
                {
                    int? val = GetIdFromName("Cadence");
                    if (val.HasValue)
                    {
                        return (byte)val.Value;
                    }
                    return null;
                }
            }

            public static byte? IdOca
            {
                get
                {
                    int? val = GetIdFromName("OCA");
                    if (val.HasValue)
                    {
                        return (byte)val.Value;
                    }
                    return null;
                }
            }

            public static byte? IdBalanceRight
            {
                get
                {
                    int? val = GetIdFromName("Balance Right");
                    if (val.HasValue)
                    {
                        return (byte)val.Value;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Byte form of CPWRMeasMgr.MEAS_ID_NONE; it is not used anywhere inside this class.
        /// </summary>
        public static byte IdMeasNone
        {
            get
            {
                return (byte)CPWRMeasMgr.MEAS_ID_NONE;
            }
        }

        public DeviceMeas_PWR (DEVICE_NAME device_name, RECORDING_MODE recording_mode)
		{
            m_device_name = device_name;
			m_recording_mode = recording_mode;

            // Ids are looked up once here; OnMsgReceived compares incoming types against these
            // cached values only.
            m_id_angle = Torque360Id.IdAngle;
            m_id_torque = Torque360Id.IdTorque;
            m_id_power = Torque360Id.IdPower;
            m_id_cadence = Torque360Id.IdCadence;
            m_id_oca = Torque360Id.IdOca;
            m_id_balance_right = Torque360Id.IdBalanceRight;
        }

        public DEVICE_NAME DeviceName
        {
            get
            {
                return m_device_name;
            }
        }

        /// <summary>
        /// Virtual so a subclass can react to status changes. OnMsgReceived reads m_device_status
        /// directly, and only SAVING turns on accumulation, maxima and averages.
        /// </summary>
        public virtual RECORDING_TASK_STATUS DeviceStatus
        {
            get
            {
                lock (this)
                {
                    return m_device_status;
                }
            }
            set
            {
                lock (this)
                {
                    m_device_status = value;
                }
            }
        }

        public bool IsDeviceOnFail
        {
            get
            {
                lock (this)
                {
                    return m_is_device_on_fail;
                }
            }
            set
            {
                lock (this)
                {
                    m_is_device_on_fail = value;
                    // Setting true blanks the current readings so stale values are not shown;
                    // setting false leaves them as they are, and OnMsgReceived clears the flag
                    // itself whenever it accepts a message.
                    if (m_is_device_on_fail)
                    {
                        m_pwr_meas.NullInstantaneousValues();
                    }
                }
            }
        }

        public DateTime? LastMsgReceived
        {
            get
            {
                lock (this)
                {
                    // Receive time of the last message accepted by the current mode; it is null
                    // before then, because messages that are not accepted never set m_last_msg.
                    return (m_last_msg != null) ? m_last_msg.MsgTimeReceived : (DateTime?)null;
                }
            }
        }

        public virtual DeviceMeas_PWR_Meas PWR_Meas_GetCopy()
        {
            lock (this)
			{
                return m_pwr_meas.GetCopy();
			}
        }

        /// <summary>
        /// Always returns true, even for unmapped or ignored messages. The whole update runs under
        /// lock(this), so readers never see a half-updated snapshot.
        /// </summary>
        public bool OnMsgReceived(ANT_MSG msg)
        {
            lock (this)
            {
                // Until a message accepted by the current mode is stored in m_last_msg, each call
                // clears the stored ANT_MSG_10, the power list and the three averages, so these
                // start from the first accepted message.
                if (m_last_msg == null)
                {
                    m_last_msg10 = null;
                    m_list_power_data.Clear();
                    m_pwr_meas.power_avg_3s_w = null;
                    m_pwr_meas.power_avg_10s_w = null;
                    m_pwr_meas.power_avg_30s_w = null;
                }

                // Set from the very first message of any type; later messages leave it alone.
                if (m_first_msg == null)
                {
                    m_first_msg = msg;
                }

                if (m_recording_mode == RECORDING_MODE.TORQUE_360)
                {
                    // The message counts as accepted here: it is stored and the failure flag is
                    // cleared before decoding, so even an unmapped reading below still counts as
                    // device activity.
                    if (msg is ANT_MSG_F2 || msg is ANT_MSG_F3 || msg is ANT_MSG_F4)
                    {
                        // Power meter
                        m_last_msg = msg;
                        m_is_device_on_fail = false;

                        ANT_MSG_F2 msg_f2 = msg as ANT_MSG_F2;
                        long data1_value;
                        // Each type byte selects a CPWRMeasMgr configuration entry, which gives
                        // the digital format and scaling for the matching value.
                        byte data1_type = (byte)msg_f2.msgf2_data1_type;
                        long data2_value;
                        byte data2_type = (byte)msg_f2.msgf2_data2_type;

                        CPWRMeasMgr.PWR_MEAS_CFG_DATA meas1_cfg_data = CPWRMeasMgr.Instance.GetMeasCfgDataFromId(data1_type, false);
                        // If either type is unmapped the method returns early, so neither value is
                        // applied and the SAVING max update at the end is skipped for this
                        // message.
                        if (meas1_cfg_data == null)
                        {
                            // il valore desiderato non è mappato
                            return true;
                        }
                        // UINT16 keeps the raw value unsigned; any other format reinterprets the
                        // low 16 bits as signed, so a raw 65535 becomes -1.
                        if (meas1_cfg_data.dig_type == "UINT16")
                        {
                            data1_value = msg_f2.msgf2_data1_value;
                        }
                        else
                        {
                            data1_value = (short)msg_f2.msgf2_data1_value;
                        }


                        CPWRMeasMgr.PWR_MEAS_CFG_DATA meas2_cfg_data = CPWRMeasMgr.Instance.GetMeasCfgDataFromId(data2_type, false);
                        if (meas2_cfg_data == null)
                        {
                            // il valore desiderato non è mappato
                            return true;
                        }
                        if (meas2_cfg_data.dig_type == "UINT16")
                        {
                            data2_value = msg_f2.msgf2_data2_value;
                        }
                        else
                        {
                            data2_value = (short)msg_f2.msgf2_data2_value;
                        }

                        // GetRealValue turns each raw value into a physical value, using the
                        // configuration of its type.
                        double data1_double = CPWRMeasMgr.Instance.GetRealValue(data1_type, data1_value);
                        double data2_double = CPWRMeasMgr.Instance.GetRealValue(data2_type, data2_value);

                        // pwr_meas
                        for (int i = 0; i < 2; i++)
                        {
                            byte data_type;
                            double? data_value;

                            // Both decoded values go through the same routing: pass 0 handles the
                            // first type/value pair and pass 1 the second.
                            if (i == 0)
                            {
                                data_type = data1_type;
                                data_value = data1_double;
                            }
                            else
                            {
                                data_type = data2_type;
                                data_value = data2_double;
                            }

                            // The first matching id wins, so if two names share an id only the
                            // earlier branch is updated; a type that matches no cached id is
                            // dropped.
                            if (m_id_angle.HasValue && data_type == m_id_angle.Value)
                            {
                                m_pwr_meas.angle_deg = data_value;
                            }
                            else if (m_id_torque.HasValue && data_type == m_id_torque.Value)
                            {
                                m_pwr_meas.torque_nm = data_value;
                            }
                            else if (m_id_power.HasValue && data_type == m_id_power.Value)
                            {
                                m_pwr_meas.power_w = data_value;
                                // While saving, zero readings are left out of the total and count,
                                // so total/count averages only nonzero samples: readings 0, 200
                                // and 100 give a total of 300 and a count of 2.
                                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    if (data_value.Value != 0)
                                    {
                                        m_pwr_meas.power_w_total += data_value.Value;
                                        m_pwr_meas.power_w_count += 1;
                                    }
                                }
                            }
                            else if (m_id_cadence.HasValue && data_type == m_id_cadence.Value)
                            {
                                m_pwr_meas.cadence_rpm = data_value;
                                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    if (data_value.Value != 0)
                                    {
                                        m_pwr_meas.cadence_rpm_total += data_value.Value;
                                        m_pwr_meas.cadence_rpm_count += 1;
                                    }
                                }
                            }
                            else if (m_id_oca.HasValue && data_type == m_id_oca.Value)
                            {
                                m_pwr_meas.oca_deg = data_value;
                                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    if (data_value.Value != 0)
                                    {
                                        m_pwr_meas.oca_deg_total += data_value.Value;
                                        m_pwr_meas.oca_deg_count += 1;
                                    }
                                }
                            }
                            else if (m_id_balance_right.HasValue && data_type == m_id_balance_right.Value)
                            {
                                m_pwr_meas.balance_rigth_percent = data_value;
                                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    if (data_value.Value != 0)
                                    {
                                        m_pwr_meas.balance_rigth_percent_total += data_value.Value;
                                        m_pwr_meas.balance_rigth_percent_count += 1;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Other modes accept only ANT_MSG_10 and ANT_MSG_13; any other message leaves
                    // the readings unchanged.
                    if (msg is ANT_MSG_10 || msg is ANT_MSG_13)
                    {
                        // Power meter
                        m_last_msg = msg;
                        m_is_device_on_fail = false;

                        if (msg is ANT_MSG_10)
                        {
                            ANT_MSG_10 msg10 = msg as ANT_MSG_10;
                            m_pwr_meas.cadence_rpm = msg10.msg10_instantaneous_cadence_rpm;
                            if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                            {
                                // A zero cadence is kept out of the cadence total and count.
                                if (m_pwr_meas.cadence_rpm != 0)
                                {
                                    m_pwr_meas.cadence_rpm_total += msg10.msg10_instantaneous_cadence_rpm;
                                    m_pwr_meas.cadence_rpm_count += 1;
                                }
                            }

                            m_pwr_meas.power_w = msg10.msg10_instantaneous_power_w;
                            if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                            {
                                // Power is summed for every ANT_MSG_10 while saving, zeros
                                // included, and is also fed to the moving average under its time
                                // in seconds since the first message.
                                m_pwr_meas.power_w_total += msg10.msg10_instantaneous_power_w;
                                m_pwr_meas.power_w_count += 1;

                                // For example, a message received 12.5 s after m_first_msg is
                                // stored at time 12.5.
                                double time_received_sec = (msg10.MsgTimeReceived - m_first_msg.MsgTimeReceived).TotalSeconds;
                                m_power_avg_buff.SetValue(time_received_sec, msg10.msg10_instantaneous_power_w);
                            }

                            m_pwr_meas.balance_rigth_percent = msg10.msg10_pedal_power_perc;
                            if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                            {
                                // Balance is summed only while the cadence just read is nonzero,
                                // not according to whether the balance itself is zero.
                                if (m_pwr_meas.cadence_rpm != 0)
                                {
                                    m_pwr_meas.balance_rigth_percent_total += msg10.msg10_pedal_power_perc;
                                    m_pwr_meas.balance_rigth_percent_count += 1;
                                }
                            }

                            m_last_msg10 = msg10;
                        }
                        else if (msg is ANT_MSG_13)
                        {
                            ANT_MSG_13 msg13 = msg as ANT_MSG_13;
                            // Each ANT_MSG_13 field is copied only when its valid flag is set and
                            // is nulled otherwise, so an invalid field never keeps an older value.
                            if (msg13.msg13_left_torque_effectiveness_perc_is_valid)
                            {
                                m_pwr_meas.torque_effectiveness_left_percent = msg13.msg13_left_torque_effectiveness_perc;
                            }
                            else
                            {
                                m_pwr_meas.torque_effectiveness_left_percent = null;
                            }
                            if (msg13.msg13_right_torque_effectiveness_perc_is_valid)
                            {
                                m_pwr_meas.torque_effectiveness_right_percent = msg13.msg13_right_torque_effectiveness_perc;
                            }
                            else
                            {
                                m_pwr_meas.torque_effectiveness_right_percent = null;
                            }
                            if (msg13.msg13_left_pedal_smoothness_perc_is_valid)
                            {
                                m_pwr_meas.pedal_smoothness_left_percent = msg13.msg13_left_pedal_smoothness_perc;
                            }
                            else
                            {
                                m_pwr_meas.pedal_smoothness_left_percent = null;
                            }
                            if (msg13.msg13_right_pedal_smoothness_perc_is_valid)
                            {
                                m_pwr_meas.pedal_smoothness_right_percent = msg13.msg13_right_pedal_smoothness_perc;
                            }
                            else
                            {
                                m_pwr_meas.pedal_smoothness_right_percent = null;
                            }
                            if (msg13.msg13_oca_deg_is_valid)
                            {
                                m_pwr_meas.oca_deg = msg13.msg13_oca_deg;
                                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    // Gated on the cadence from the latest ANT_MSG_10, because
                                    // ANT_MSG_13 carries no cadence; a null cadence compares as
                                    // not equal to 0, so in that case the value is summed.
                                    if (m_pwr_meas.cadence_rpm != 0)
                                    {
                                        m_pwr_meas.oca_deg_total += msg13.msg13_oca_deg;
                                        m_pwr_meas.oca_deg_count += 1;
                                    }
                                }
                            }
                            else
                            {
                                m_pwr_meas.oca_deg = null;
                            }
                        }

                        if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                        {
                            // The three averages are refreshed after each accepted ANT_MSG_10 or
                            // ANT_MSG_13 while saving, from the buffer filled in the ANT_MSG_10
                            // branch.
                            m_pwr_meas.power_avg_3s_w = m_power_avg_buff.GetAvg(3);
                            m_pwr_meas.power_avg_10s_w = m_power_avg_buff.GetAvg(10);
                            m_pwr_meas.power_avg_30s_w = m_power_avg_buff.GetAvg(30);
                        }
                    }
                }


                // Runs for every message that reaches this point while saving, whatever its type,
                // so the maxima track the current readings even when nothing new was decoded.
                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                {
                    m_pwr_meas.power_w_max = GetMax(m_pwr_meas.power_w, m_pwr_meas.power_w_max);
                    m_pwr_meas.cadence_rpm_max = GetMax(m_pwr_meas.cadence_rpm, m_pwr_meas.cadence_rpm_max);
                }
            }
            return true;
        }

        /// <summary>
        /// Null-aware maximum: a null new value keeps the old maximum, and a null old maximum takes
        /// the new value. For example, new 250 with max 300 gives 300, and new 250 with no max
        /// gives 250.
        /// </summary>
        private double? GetMax(double? value_new, double? value_max)
        {
            if (value_new.HasValue)
            {
                if (value_max.HasValue)
                {
                    return Math.Max(value_new.Value, value_max.Value);
                }
                else
                {
                    return value_new.Value;
                }
            }
            return value_max;
        }
    }
}
