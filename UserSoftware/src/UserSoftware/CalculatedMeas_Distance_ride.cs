using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// calculate all ride measires
    /// </summary>
    internal class CalculatedMeas_Distance_ride : CalculatedMeasBase
    {
        // -------
        private DeviceMeas_GPS m_device_gps;
        private CParamValueDouble m_val_distance;
        private CParamValueDouble m_val_distance_lap;

        // -------
        private DeviceMeas_GPS.DeviceMeas_GPS_Meas m_lap_meas;

        // -------
        public CalculatedMeas_Distance_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        { 
            m_device_gps = GetDevice<DeviceMeas_GPS>(DEVICE_NAME.GPS);

            m_val_distance = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.DISTANCE, ID_PARAM_UNIT.METRES);
            m_val_distance_lap = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.DISTANCE_LAP, ID_PARAM_UNIT.METRES);

            // Starts as an empty measurement, so before the first lap the lap distance follows the
            // total distance if the empty total reads as zero.
            m_lap_meas = new DeviceMeas_GPS.DeviceMeas_GPS_Meas();
        }


        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public override void Calculate()
        {
            DeviceMeas_GPS.DeviceMeas_GPS_Meas device_gps_meas = m_device_gps.GPS_Meas_GetCopy();
            if (device_gps_meas is null)
                return;


            m_val_distance.Value1 = device_gps_meas.total_distance_m;
            // Lap distance is total distance minus the total at the last lap press, e.g. 12500 -
            // 10000 = 2500 m.
            m_val_distance_lap.Value1 = device_gps_meas.total_distance_m - m_lap_meas.total_distance_m;
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
            // copy the last gps measurement to the lap variable
            DeviceMeas_GPS.DeviceMeas_GPS_Meas device_gps_meas = m_device_gps.GPS_Meas_GetCopy();
            // If the copy is null, the next Calculate dereferences it.
            m_lap_meas = device_gps_meas;
        }
    }
}
