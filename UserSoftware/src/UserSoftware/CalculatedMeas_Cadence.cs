/*
 * Turns the power meter's latest measurement copy into three cadence parameters: the current rpm,
 * the average over the whole session and the average since the last lap. The constructor registers
 * the parameters in the shared buffer, Calculate refreshes them, and Lap stores the current
 * measurement as the lap start while keeping the earlier lap start as a fallback.
 */
using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// calculate all ride measires
    /// </summary>
    internal class CalculatedMeas_Cadence : CalculatedMeasBase
    {
        // -------
        private DeviceMeas_PWR m_device_pwr;
        private CParamValueDouble m_val_cadence;
        private CParamValueDouble m_val_cadence_avg;
        private CParamValueDouble m_val_cadence_lap;

        // -------
        private DeviceMeas_PWR.DeviceMeas_PWR_Meas m_lap_meas;
        private DeviceMeas_PWR.DeviceMeas_PWR_Meas m_lap_prev_meas;
        
        // -------
        public CalculatedMeas_Cadence(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        {
            m_device_pwr = GetDevice<DeviceMeas_PWR>(DEVICE_NAME.POWER_METER);

            m_val_cadence = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.CADENCE, ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE);
            m_val_cadence_avg = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.CADENCE_AVG, ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE);
            m_val_cadence_lap = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.CADENCE_LAP, ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE);

            // Both lap snapshots start as empty measurements so Calculate has something to
            // subtract before the first Lap call.
            m_lap_prev_meas = new DeviceMeas_PWR.DeviceMeas_PWR_Meas();
            m_lap_meas = new DeviceMeas_PWR.DeviceMeas_PWR_Meas();
        }

        /// <summary>
        /// calculate the values of all params
        /// </summary>
        public override void Calculate()
        {
            DeviceMeas_PWR.DeviceMeas_PWR_Meas device_pwr_meas = m_device_pwr.PWR_Meas_GetCopy();
            if (device_pwr_meas is null)
                return;

            // -------
            m_val_cadence.Value1 = device_pwr_meas.cadence_rpm;

            // The session average is the running total divided by the sample count, and it stays
            // null until the count is above zero.
            m_val_cadence_avg.Value1 = CalculateMean(device_pwr_meas.cadence_rpm_total, device_pwr_meas.cadence_rpm_count);

            // The lap average divides the growth in total by the growth in count since the lap
            // start. For example, a total of 9000 over 100 samples now, against 6000 over 60 at
            // the lap, gives 3000 / 40 = 75 rpm. When neither value has grown yet, the previous
            // lap start is used instead.
            m_val_cadence_lap.Value1 = CalculateMeanDiff(device_pwr_meas.cadence_rpm_total, device_pwr_meas.cadence_rpm_count,
                m_lap_meas.cadence_rpm_total, m_lap_meas.cadence_rpm_count, 
                m_lap_prev_meas.cadence_rpm_total, m_lap_prev_meas.cadence_rpm_count);
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
            // copy the last power sensor measurement to the lap variable
            DeviceMeas_PWR.DeviceMeas_PWR_Meas device_pwr_meas = m_device_pwr.PWR_Meas_GetCopy();
            // The old lap start must move to the previous slot before it is overwritten, or the
            // fallback would be lost.
            m_lap_prev_meas = m_lap_meas;
            m_lap_meas = device_pwr_meas;
        }
    }
}
