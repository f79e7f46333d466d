/*
 * Gives only the current heart rate and the whole-ride average heart rate from the heart-rate
 * device, with no percentages, zones or lap figures. Calculate copies the latest reading on each
 * call, and Lap does nothing.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_HearRate_t360 : CalculatedMeasBase
    {
        DeviceMeas_HR m_device_hr;

        CParamValueDouble m_val_HEART_RATE;
        CParamValueDouble m_val_HR_AVG;

        public CalculatedMeas_HearRate_t360(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {
            m_device_hr = this.GetDevice<DeviceMeas_HR>(DEVICE_NAME.HEART_RATE);

            m_val_HEART_RATE = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HEART_RATE, ID_PARAM_UNIT.BEETS_PER_MINUTE, 1);
            m_val_HR_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.HR_AVG, ID_PARAM_UNIT.BEETS_PER_MINUTE, 1);
        }

        public override void Calculate()
        {
            DeviceMeas_HR.DeviceMeas_HR_Meas meas = m_device_hr.HR_Meas_GetCopy();
            // With no reading, both parameters keep their previous values.
            if (meas == null)
                return;

            double? param;

            param = meas.heart_rate_bpm;
            if (param != null)
                m_val_HEART_RATE.Value1 = param.Value;

            // The base class computes the mean from the device's running total and count; a null
            // result leaves the average unchanged.
            param = this.CalculateMean(meas.heart_rate_bpm_total, meas.heart_rate_bpm_count);
            if (param != null)
                m_val_HR_AVG.Value1 = param.Value;
        }

        /// <summary>
        /// There are no lap parameters, so a lap needs no snapshot here.
        /// </summary>
        public override void Lap()
        {

        }

    }
}
