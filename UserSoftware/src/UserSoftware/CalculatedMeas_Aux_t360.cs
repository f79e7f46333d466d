using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// calculate all ride measires
    /// </summary>
    internal class CalculatedMeas_Aux_t360 : CalculatedMeasBase
    {
        // -------
        private DeviceMeas_PWR m_device_pwr;
        private CParamValueDouble m_val_ANGLE;
        private CParamValueDouble m_val_TORQUE;

        // -------
        public CalculatedMeas_Aux_t360(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        {
            // Throws during construction if no power meter device is in the list.
            m_device_pwr = GetDevice<DeviceMeas_PWR>(DEVICE_NAME.POWER_METER);

            m_val_ANGLE = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.ANGLE, ID_PARAM_UNIT.DEGREES_SEXAGESIMAL);
            m_val_TORQUE = CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.TORQUE, ID_PARAM_UNIT.NEWTON_METRE);
        }

        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public override void Calculate()
        {
            DeviceMeas_PWR.DeviceMeas_PWR_Meas device_pwr_meas = m_device_pwr.PWR_Meas_GetCopy();
            if (device_pwr_meas is null)
                return;


            // Each value is updated on its own, so one can be newer than the other.
            if (device_pwr_meas.angle_deg != null)
                m_val_ANGLE.Value1 = device_pwr_meas.angle_deg;

            if (device_pwr_meas.torque_nm != null)
                m_val_TORQUE.Value1 = device_pwr_meas.torque_nm;
        }


        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
        }
    }
}
