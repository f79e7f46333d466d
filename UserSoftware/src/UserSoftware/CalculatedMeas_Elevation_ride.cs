/*
 * Copies the GPS device's latest measurement into four parameters (elevation, grade, total ascent
 * and total descent) with no further arithmetic. The constructor looks up the GPS device and
 * registers the parameters in the shared buffer. Each Calculate call then overwrites them, and Lap
 * does nothing because none of these values are kept per lap.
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
    internal class CalculatedMeas_Elevation_ride : CalculatedMeasBase
    {
        // -------
        private DeviceMeas_GPS m_device_gps;

        private CParamValueDouble m_val_elevation;
        private CParamValueDouble m_val_grade;
        private CParamValueDouble m_val_ascent;
        private CParamValueDouble m_val_descent;

        // -------
        public CalculatedMeas_Elevation_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        {
            m_device_gps = GetDevice<DeviceMeas_GPS>(DEVICE_NAME.GPS);

            m_val_elevation = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.ELEVATION, ID_PARAM_UNIT.METRES);
            m_val_grade = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.GRADE, ID_PARAM_UNIT.PERCENT);
            m_val_ascent = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.ASCENT, ID_PARAM_UNIT.METRES);
            m_val_descent = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.DESCENT, ID_PARAM_UNIT.METRES);
        }

        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public override void Calculate()
        {
            DeviceMeas_GPS.DeviceMeas_GPS_Meas device_gps_meas = m_device_gps.GPS_Meas_GetCopy();
            // With no measurement copy available, the parameters keep their last values.
            if (device_gps_meas is null)
                return;


            // These assignments are unconditional, so each field of the measurement is written
            // through as it is.
            m_val_elevation.Value1 = device_gps_meas.altitude_m;
            m_val_grade.Value1 = device_gps_meas.grade_percent;
            m_val_ascent.Value1 = device_gps_meas.total_ascent_m;
            m_val_descent.Value1 = device_gps_meas.total_descent_m;
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
        }
    }
}
