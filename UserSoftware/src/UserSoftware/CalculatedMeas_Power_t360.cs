/*
 * Gives current power, whole-ride average power and left/right balance, both current and averaged,
 * from the power meter, without any FTP-, zone- or lap-based figures. Calculate reads a fresh copy
 * of the device reading on each call, and Lap does nothing.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_Power_t360 : CalculatedMeasBase
    {
        DeviceMeas_PWR m_device_pwr;

        CParamValueDouble m_val_POWER;
        CParamValueDouble m_val_POWER_AVG;
        CParamValueDouble m_val_BALANCE;
        CParamValueDouble m_val_BALANCE_AVG;

        public CalculatedMeas_Power_t360(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {
            m_device_pwr = this.GetDevice<DeviceMeas_PWR>(DEVICE_NAME.POWER_METER);

            m_val_POWER = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER, ID_PARAM_UNIT.WATTS, 1);
            m_val_POWER_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.POWER_AVG, ID_PARAM_UNIT.WATTS, 1);
            m_val_BALANCE = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.BALANCE, ID_PARAM_UNIT.PERCENT, 2);
            m_val_BALANCE_AVG = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.BALANCE_AVG, ID_PARAM_UNIT.PERCENT, 2);
        }

        public override void Calculate()
        {
            var meas = m_device_pwr.PWR_Meas_GetCopy();
            // With no reading, every parameter keeps its previous value.
            if (meas == null)
                return;

            m_val_POWER.Value1 = meas.power_w;

            m_val_POWER_AVG.Value1 = this.CalculateMean(meas.power_w_total, meas.power_w_count);

            // Both balance values are updated together and only when a right-side share exists:
            // right 48 gives Value1 52 (left) and Value2 48. Otherwise the pair keeps its last
            // values.
            if (meas.balance_rigth_percent != null)
            {
                m_val_BALANCE.Value1 = 100 - meas.balance_rigth_percent.Value;
                m_val_BALANCE.Value2 = meas.balance_rigth_percent;
            }

            double? param;
            // For the average, Value2 is written even when the mean is null, while Value1 is kept,
            // so the two can disagree in that case.
            param = this.CalculateMean(meas.balance_rigth_percent_total, meas.balance_rigth_percent_count);
            if (param != null)
                m_val_BALANCE_AVG.Value1 = 100 - param.Value;
            m_val_BALANCE_AVG.Value2 = param;
        }

        /// <summary>
        /// There are no lap parameters, so a lap needs no snapshot.
        /// </summary>
        public override void Lap()
        {

        }
    }
}
