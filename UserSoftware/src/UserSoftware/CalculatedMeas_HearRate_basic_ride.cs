/*
 * Turns the heart-rate device's latest reading into current, whole-ride average and current-lap
 * heart rate, each also given as a percentage of heart-rate reserve and of maximum heart rate,
 * plus the heart-rate zone. The constructor registers the ten output parameters and copies the
 * user's maximum heart rate, resting pulse and zone table from the profile once. Calculate pulls a
 * copy of the device reading on every call and fills the parameters. Lap rotates two stored
 * readings so that Calculate can work out figures for the current lap only.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_HearRate_basic_ride : CalculatedMeasBase
    {
        DeviceMeas_HR m_device_hr;

        CParamValueDouble m_val_HEART_RATE;
        CParamValueDouble m_val_HR_PERCENTHRR;
        CParamValueDouble m_val_HR_PERCENTMAX;
        CParamValueDouble m_val_HR_AVG;
        CParamValueDouble m_val_HR_AVG_PERCENTHRR;
        CParamValueDouble m_val_HR_AVG_PERCENTMAX;
        CParamValueDouble m_val_HR_LAP;
        CParamValueDouble m_val_HR_LAP_PERCENTHRR;
        CParamValueDouble m_val_HR_LAP_PERCENTMAX;
        CParamValueDouble m_val_HR_ZONE;

        /// <summary>
        /// Reading taken at the most recent Lap call; m_lap_prev_meas holds the one taken at the
        /// Lap before it, and both are passed to the base class to derive the lap average.
        /// </summary>
        DeviceMeas_HR.DeviceMeas_HR_Meas m_lap_meas;
        DeviceMeas_HR.DeviceMeas_HR_Meas m_lap_prev_meas;

        /// <summary>
        /// Copied from the user profile at construction, so profile edits made later are not seen
        /// by this object.
        /// </summary>
        int UserMaxHr;
        int UserRestingPulses;
        CfgDataMgr.Cfg_User_Profile_Zones UserHrZones;

        public CalculatedMeas_HearRate_basic_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {
            m_device_hr = this.GetDevice<DeviceMeas_HR>(DEVICE_NAME.HEART_RATE);

            m_val_HEART_RATE = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HEART_RATE, ID_PARAM_UNIT.BEETS_PER_MINUTE, 1);
            m_val_HR_PERCENTHRR = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_PERCENTHRR, ID_PARAM_UNIT.PERCENT, 1);
            m_val_HR_PERCENTMAX = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_PERCENTMAX, ID_PARAM_UNIT.PERCENT, 1);
            m_val_HR_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_AVG, ID_PARAM_UNIT.BEETS_PER_MINUTE, 1);
            m_val_HR_AVG_PERCENTHRR = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_AVG_PERCENTHRR, ID_PARAM_UNIT.PERCENT, 1);
            m_val_HR_AVG_PERCENTMAX = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_AVG_PERCENTMAX, ID_PARAM_UNIT.PERCENT, 1);
            m_val_HR_LAP = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_LAP, ID_PARAM_UNIT.BEETS_PER_MINUTE, 1);
            m_val_HR_LAP_PERCENTHRR = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_LAP_PERCENTHRR, ID_PARAM_UNIT.PERCENT, 1);
            m_val_HR_LAP_PERCENTMAX = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_LAP_PERCENTMAX, ID_PARAM_UNIT.PERCENT, 1);
            m_val_HR_ZONE = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_ZONE, ID_PARAM_UNIT.NONE, 1);

            // Both snapshots start as empty readings so the lap-average call has something to read
            // before the first Lap.
            m_lap_prev_meas = new DeviceMeas_HR.DeviceMeas_HR_Meas();
            m_lap_meas = new DeviceMeas_HR.DeviceMeas_HR_Meas();

            this.GetCfgData();
        }

        public override void Calculate()
        {
            DeviceMeas_HR.DeviceMeas_HR_Meas meas = m_device_hr.HR_Meas_GetCopy();
            // With no reading available, every parameter keeps the value it had from the previous
            // call.
            if (meas == null)
                return;

            double? param;

            param = meas.heart_rate_bpm;
            if (param != null)
            {
                m_val_HEART_RATE.Value1 = param.Value;
                m_val_HR_PERCENTHRR.Value1 = this.GetHR_PERCENTHRR(param.Value);
                m_val_HR_PERCENTMAX.Value1 = this.GetHR_PERCENTMAX(param.Value);

                // The zone is looked up from percent of maximum, not percent of reserve; when no
                // zone matches, GetHR_ZONE returns null and the zone is cleared.
                if (m_val_HR_PERCENTMAX.Value1 != null)
                    m_val_HR_ZONE.Value1 = this.GetHR_ZONE(m_val_HR_PERCENTMAX.Value1.Value);
            }

            // Average over the whole ride, taken from the running total and sample count the
            // device keeps; the percentages are only refreshed when the base class returns a mean.
            param = this.CalculateMean(meas.heart_rate_bpm_total, meas.heart_rate_bpm_count);
            if (param != null)
            {
                m_val_HR_AVG.Value1 = param.Value;
                m_val_HR_AVG_PERCENTHRR.Value1 = this.GetHR_PERCENTHRR(param.Value);
                m_val_HR_AVG_PERCENTMAX.Value1 = this.GetHR_PERCENTMAX(param.Value);
            }


            // Lap average, derived by the base class from the current running totals and the
            // totals stored at the last two Lap calls.
            param = this.CalculateMeanDiff(
                meas.heart_rate_bpm_total, meas.heart_rate_bpm_count,
                m_lap_meas.heart_rate_bpm_total, m_lap_meas.heart_rate_bpm_count,
                m_lap_prev_meas.heart_rate_bpm_total, m_lap_prev_meas.heart_rate_bpm_count);

            if (param != null)
            {
                m_val_HR_LAP.Value1 = param.Value;
                m_val_HR_LAP_PERCENTHRR.Value1 = this.GetHR_PERCENTHRR(param.Value);
                m_val_HR_LAP_PERCENTMAX.Value1 = this.GetHR_PERCENTMAX(param.Value);
            }
        }

        /// <summary>
        /// Shifts the snapshots: the old lap start becomes the previous one and the current device
        /// reading becomes the new lap start.
        /// </summary>
        public override void Lap()
        {
            DeviceMeas_HR.DeviceMeas_HR_Meas meas  = m_device_hr.HR_Meas_GetCopy();
            m_lap_prev_meas = m_lap_meas;
            m_lap_meas = meas;
        }


        private void GetCfgData()
        {
            var cfg_user_profile = CfgDataMgr.Instance.CfgUserProfile;

            this.UserMaxHr = cfg_user_profile.UserMaxHr;
            this.UserRestingPulses = cfg_user_profile.UserRestingPulses;
            this.UserHrZones = cfg_user_profile.UserHrZones;
        }


        /// <summary>
        /// Returns the id of the first zone in list order whose inclusive min..max range holds the
        /// percentage, so on a shared boundary the earlier zone wins; no match gives null.
        /// </summary>
        private double? GetHR_ZONE(double heart_rate_percent)
        {
            foreach (var zone_item in this.UserHrZones.list_zones)
            {
                if (heart_rate_percent >= zone_item.min && heart_rate_percent <= zone_item.max)
                    return zone_item.zone_id;
            }

            return null;
        }

        private double GetHR_PERCENTHRR(double heart_rate_bpm)
        {
            // Percent of heart-rate reserve: with resting 50, max 190 and 150 bpm, (150 - 50) /
            // 140 * 100 = 71.4; the double numerator keeps the division in floating point even
            // though the denominator is an int.
            return ((heart_rate_bpm - this.UserRestingPulses) / (this.UserMaxHr - this.UserRestingPulses)) * 100;
        }

        private double GetHR_PERCENTMAX(double heart_rate_bpm)
        {
            // Percent of maximum: 150 bpm with a maximum of 190 gives 150 / 190 * 100 = 78.9.
            return (heart_rate_bpm / this.UserMaxHr) * 100;
        }
    }
}
