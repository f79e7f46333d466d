using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// calculate all ride measires
    /// </summary>
    internal class CalculatedMeas_Calories : CalculatedMeasBase
    {
        // -------
        private DeviceMeas_PWR m_device_pwr;
        private DeviceMeas_TIMER m_device_timer;
        private CParamValueDouble m_val_calories;

        // -------
        public CalculatedMeas_Calories(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        {
            m_device_pwr = GetDevice<DeviceMeas_PWR>(DEVICE_NAME.POWER_METER);
            m_device_timer = GetDevice<DeviceMeas_TIMER>(DEVICE_NAME.TIMER);

            m_val_calories = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.CALORIES, ID_PARAM_UNIT.KILOCALORIES);
        }

        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public override void Calculate()
        {
            DeviceMeas_PWR.DeviceMeas_PWR_Meas device_pwr_meas = m_device_pwr.PWR_Meas_GetCopy();
            DeviceMeas_TIMER.DeviceMeas_TIMER_Meas device_timer_meas = m_device_timer.TIMER_Meas_GetCopy();
            // Nothing is updated until both the power meter and the timer have a reading.
            if (device_pwr_meas is null || device_timer_meas is null)
                return;

            // -------
            double? power_w_mean = CalculateMean(device_pwr_meas.power_w_total, device_pwr_meas.power_w_count);
            double time_sec = device_timer_meas.time_sec;

            // For example, 200 W mean over 3600 s gives 200 * 3600 / 1000 = 720.
            if (power_w_mean != null)
                m_val_calories.Value1 = power_w_mean.Value * time_sec / 1000;
            else
                m_val_calories.Value1 = null;
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
        }
    }
}
