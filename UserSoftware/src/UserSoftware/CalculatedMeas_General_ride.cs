using System;
using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// calculate all ride measires
    /// </summary>
    internal class CalculatedMeas_General_ride : CalculatedMeasBase
    {
        // -------
        private CParamValueDateTime m_val_TIME_OF_DAY;

        // -------
        public CalculatedMeas_General_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) : base(device_meas_list, meas_buffer)
        {
            m_val_TIME_OF_DAY = CreateParamValue<CParamValueDateTime>(ID_PARAM_NAME.TIME_OF_DAY, ID_PARAM_UNIT.NONE);
        }

        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public override void Calculate()
        {
            // Local device time, taken at each calculation.
            m_val_TIME_OF_DAY.Value1 = DateTime.Now;
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public override void Lap()
        {
        }
    }
}
