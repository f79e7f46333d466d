using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// calculate all ride measires
    /// </summary>
    internal class CalculatedMeas_Aux_ride : CalculatedMeasBase
    {
        // -------
        private DeviceMeas_GPS m_device_gps;
        private CParamValueDouble m_val_LATITUDE;
        private CParamValueDouble m_val_LONGITUDE;

        // -------
        public CalculatedMeas_Aux_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        {
            // Throws during construction if no GPS device is in the list.
            m_device_gps = GetDevice<DeviceMeas_GPS>(DEVICE_NAME.GPS);

            m_val_LATITUDE = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.LATITUDE, ID_PARAM_UNIT.DEGREES_SEXAGESIMAL);
            m_val_LONGITUDE = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.LONGITUDE, ID_PARAM_UNIT.DEGREES_SEXAGESIMAL);
        }

        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public override void Calculate()
        {
            DeviceMeas_GPS.DeviceMeas_GPS_Meas device_gps_meas = m_device_gps.GPS_Meas_GetCopy();
            if (device_gps_meas is null)
                return;


            // Null readings are skipped so the last known position stays shown.
            if (device_gps_meas.latitude != null)
                m_val_LATITUDE.Value1 = device_gps_meas.latitude;

            if (device_gps_meas.longitude != null)
                m_val_LONGITUDE.Value1 = device_gps_meas.longitude;
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
        }
    }
}
