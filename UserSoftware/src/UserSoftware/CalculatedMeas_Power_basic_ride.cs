/*
 * Builds the power-meter figures for a ride. These are instantaneous and averaged power, percent
 * of FTP, normalized power, intensity factor, training stress score, watts per kilogram, power
 * zone, left/right balance, torque effectiveness and pedal smoothness. The constructor registers
 * the outputs and reads FTP, weight (converted to kilograms) and the power zone table from the
 * user profile once. Calculate copies the latest power reading on every call and derives each
 * figure. The timer device adds elapsed time for the stress score. Lap stores readings at lap
 * marks for the lap averages, and a running sum of fourth powers is kept across calls for
 * normalized power.
 */
using System;
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_Power_basic_ride : CalculatedMeasBase
    {
        DeviceMeas_PWR m_device_pwr;
        DeviceMeas_TIMER m_device_timer;

        CParamValueDouble m_val_POWER;
        CParamValueDouble m_val_POWER_PERCENTFTP;
        CParamValueDouble m_val_POWER_3S_AVG;
        CParamValueDouble m_val_POWER_10S_AVG;
        CParamValueDouble m_val_POWER_30S_AVG;
        CParamValueDouble m_val_POWER_AVG;
        CParamValueDouble m_val_POWER_LAP;
        CParamValueDouble m_val_POWER_IF;
        CParamValueDouble m_val_POWER_NP;
        CParamValueDouble m_val_POWER_TSS;
        CParamValueDouble m_val_POWER_WATTSPERKG;
        CParamValueDouble m_val_POWER_ZONE;
        CParamValueDouble m_val_BALANCE;
        CParamValueDouble m_val_BALANCE_AVG;
        CParamValueDouble m_val_BALANCE_LAP;
        CParamValueDouble m_val_TORQUE_EFFECTIVENESS;
        CParamValueDouble m_val_PEDAL_SMOOTHNESS;

        /// <summary>
        /// Power reading at the latest Lap call; m_lap_prev_meas holds the reading from the Lap
        /// before that.
        /// </summary>
        DeviceMeas_PWR.DeviceMeas_PWR_Meas m_lap_meas;
        DeviceMeas_PWR.DeviceMeas_PWR_Meas m_lap_prev_meas;

        /// <summary>
        /// Running sum of 30-second average power raised to the fourth power, and the number of
        /// terms added. The sum grows on each Calculate call that has a 30-second average, and Lap
        /// does not reset it.
        /// </summary>
        double NormalizedPoer_total;
        double NormalizedPoer_count;

        double UserWeight_kg;
        int UserFtp;
        CfgDataMgr.Cfg_User_Profile_Zones UserPowerZones;



        public CalculatedMeas_Power_basic_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {
            m_device_pwr = this.GetDevice<DeviceMeas_PWR>(DEVICE_NAME.POWER_METER);
            m_device_timer = this.GetDevice<DeviceMeas_TIMER>(DEVICE_NAME.TIMER);

            m_val_POWER = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_PERCENTFTP = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_PERCENTFTP, ID_PARAM_UNIT.PERCENT, 1);
            m_val_POWER_3S_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_3S_AVG, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_10S_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_10S_AVG, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_30S_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_30S_AVG, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_AVG, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_LAP = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_LAP, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_IF = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_IF, ID_PARAM_UNIT.NONE, 1);
            m_val_POWER_NP = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_NP, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_TSS = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_TSS, ID_PARAM_UNIT.NONE, 1);
            m_val_POWER_WATTSPERKG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_WATTSPERKG, ID_PARAM_UNIT.WATTS_PER_KILOGRAM, 1);
            m_val_POWER_ZONE = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_ZONE, ID_PARAM_UNIT.NONE, 1);
            // Balance, torque effectiveness and pedal smoothness are created with 2 and are the
            // parameters that also fill Value2, holding a left and a right figure.
            m_val_BALANCE = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.BALANCE, ID_PARAM_UNIT.PERCENT, 2);
            m_val_BALANCE_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.BALANCE_AVG, ID_PARAM_UNIT.PERCENT, 2);
            m_val_BALANCE_LAP = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.BALANCE_LAP, ID_PARAM_UNIT.PERCENT, 2);

            m_val_TORQUE_EFFECTIVENESS = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.TORQUE_EFFECTIVENESS, ID_PARAM_UNIT.PERCENT, 2);
            m_val_PEDAL_SMOOTHNESS = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.PEDAL_SMOOTHNESS, ID_PARAM_UNIT.PERCENT, 2);

            // Empty readings let the lap averages be computed before the first Lap call.
            m_lap_prev_meas = new DeviceMeas_PWR.DeviceMeas_PWR_Meas();
            m_lap_meas = new DeviceMeas_PWR.DeviceMeas_PWR_Meas();

            this.GetCfgData();
        }

        public override void Calculate()
        {
            var meas = m_device_pwr.PWR_Meas_GetCopy();
            // With no power reading, every parameter keeps its previous value.
            if (meas == null)
                return;

            m_val_POWER.Value1 = meas.power_w;
            // Percent of FTP only changes when a power value is present, so it can hold an older
            // value while the power parameter itself goes null.
            if (meas.power_w != null)
                m_val_POWER_PERCENTFTP.Value1 = this.GetPOWER_PERCENTFTP(meas.power_w.Value);

            m_val_POWER_3S_AVG.Value1 = meas.power_avg_3s_w;
            m_val_POWER_10S_AVG.Value1 = meas.power_avg_10s_w;
            m_val_POWER_30S_AVG.Value1 = meas.power_avg_30s_w;

            m_val_POWER_AVG.Value1 = this.CalculateMean(meas.power_w_total, meas.power_w_count);

            // The lap average is derived by the base class from the current running totals and the
            // totals stored at the last two Lap calls.
            m_val_POWER_LAP.Value1 = this.CalculateMeanDiff(
                meas.power_w_total, meas.power_w_count,
                m_lap_meas.power_w_total, m_lap_meas.power_w_count,
                m_lap_prev_meas.power_w_total, m_lap_prev_meas.power_w_count);

            // Normalized power is the fourth root of the mean of fourth powers. With 30-second
            // averages of 100 and 300 W, (100^4 + 300^4) / 2 = 4.1e9, and its fourth root is about
            // 253 W. Because one term is added per call, the call rate sets the weighting.
            if (m_val_POWER_30S_AVG.Value1 != null)
            {
                this.NormalizedPoer_total += System.Math.Pow(m_val_POWER_30S_AVG.Value1.Value, 4);
                this.NormalizedPoer_count++;

                m_val_POWER_NP.Value1 = System.Math.Pow(NormalizedPoer_total / NormalizedPoer_count, (1.0 / 4.0));
            }

            // Intensity factor is NP over FTP, for example 250 / 200 = 1.25; the double NP makes
            // this a floating-point division.
            if (m_val_POWER_NP.Value1 != null)
                m_val_POWER_IF.Value1 = (m_val_POWER_NP.Value1.Value / this.UserFtp);

            if (m_val_POWER_NP.Value1 != null)
            {
                var timer_meas = m_device_timer.TIMER_Meas_GetCopy();
                if (timer_meas != null)
                {
                    double t = (double)timer_meas.time_sec;
                    double np = m_val_POWER_NP.Value1.Value;
                    // IF is non-null here because it was set just above under the same NP check.
                    double _if = m_val_POWER_IF.Value1.Value;
                    // Seconds × NP × IF × 100 over FTP-hour: with 3600 s, NP 250, IF 1.25 and FTP
                    // 200, the result is 3600 × 250 × 1.25 × 100 / (200 × 3600) = 156.25.
                    m_val_POWER_TSS.Value1 = t * np * _if * 100 / (this.UserFtp * 3600);
                }
            }

            if (m_val_POWER.Value1 != null)
                m_val_POWER_WATTSPERKG.Value1 = this.GetPOWER_WATTSPERKG(m_val_POWER.Value1.Value);

            // The zone is chosen from percent of FTP, so it follows the same staleness as that
            // parameter.
            if (m_val_POWER_PERCENTFTP.Value1 != null)
                m_val_POWER_ZONE.Value1 = this.GetPOWER_ZONE(m_val_POWER_PERCENTFTP.Value1.Value);

            double? param;
            param = meas.balance_rigth_percent;
            // The device reports the right-side share; Value1 becomes the left share, 100 minus
            // right (right 48 gives left 52), and Value2 holds right. Value2 is written even when
            // null, while Value1 keeps its old value then.
            if (param != null)
                m_val_BALANCE.Value1 = 100 - param.Value;
            m_val_BALANCE.Value2 = param;

            // The same left/right split is applied to the whole-ride mean and, below, to the lap
            // mean of the right-side share.
            param = this.CalculateMean(meas.balance_rigth_percent_total, meas.balance_rigth_percent_count);
            if (param != null)
                m_val_BALANCE_AVG.Value1 = 100 - param.Value;
            m_val_BALANCE_AVG.Value2 = param;

            param = this.CalculateMeanDiff(
                meas.balance_rigth_percent_total, meas.balance_rigth_percent_count,
                m_lap_meas.balance_rigth_percent_total, m_lap_meas.balance_rigth_percent_count,
                m_lap_prev_meas.balance_rigth_percent_total, m_lap_prev_meas.balance_rigth_percent_count);
            if (param != null)
                m_val_BALANCE_LAP.Value1 = 100 - param.Value;
            m_val_BALANCE_LAP.Value2 = param;

            m_val_TORQUE_EFFECTIVENESS.Value1 = meas.torque_effectiveness_left_percent;
            m_val_TORQUE_EFFECTIVENESS.Value2 = meas.torque_effectiveness_right_percent;

            m_val_PEDAL_SMOOTHNESS.Value1 = meas.pedal_smoothness_left_percent;
            m_val_PEDAL_SMOOTHNESS.Value2 = meas.pedal_smoothness_right_percent;
        }

        public override void Lap()
        {
            var meas = m_device_pwr.PWR_Meas_GetCopy();
            m_lap_prev_meas = m_lap_meas;
            m_lap_meas = meas;
        }

        /// <summary>
        /// Weight is stored in the profile in the user's chosen unit, so it is converted to
        /// kilograms before use in watts per kilogram.
        /// </summary>
        private void GetCfgData()
        {
            var cfg_user_profile = CfgDataMgr.Instance.CfgUserProfile;

            this.UserFtp = cfg_user_profile.UserFtp;

            var _w = cfg_user_profile.UserWeight;
            this.UserPowerZones = cfg_user_profile.UserPowerZones;

            var cfg_user_param_cfg = new CUserParamCfg();
            var unitW = cfg_user_param_cfg.GetUserWeightUnit();

            this.UserWeight_kg = CParamUnitMgr.Instance.ConvertValue(_w, unitW, ID_PARAM_UNIT.KILOGRAMS);
        }

        /// <summary>
        /// Returns the id of the first zone in list order whose inclusive range holds the
        /// percentage; when nothing matches it returns 0, unlike the heart-rate zone lookup, which
        /// gives null.
        /// </summary>
        private int GetPOWER_ZONE(double power_percent)
        {
            foreach(var zone_item in this.UserPowerZones.list_zones)
            {
                if (power_percent >= zone_item.min && power_percent <= zone_item.max)
                    return zone_item.zone_id;
            }

            return 0;
        }

        private double GetPOWER_PERCENTFTP(double power)
        {
            // For example, 250 W with an FTP of 200 gives 125 percent.
            return (power / this.UserFtp) * 100;
        }


        private double GetPOWER_WATTSPERKG(double power)
        {            
            // For example, 300 W at 75 kg gives 4.0 W/kg.
            return power / this.UserWeight_kg;
        }
    }
}
