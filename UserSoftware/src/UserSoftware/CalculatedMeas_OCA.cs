/*
 * Produces the OCA angle and its OCP counterpart from the power meter, each as a current value, a
 * whole-ride average and a current-lap average. Calculate first fills the three angle parameters
 * from the reading. It then maps each angle through COcpMgr to get the matching OCP value. Lap
 * keeps the readings taken at the last two lap marks, which the lap average needs.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_OCA : CalculatedMeasBase
    {
        DeviceMeas_PWR m_device_pwr;

        CParamValueDouble m_val_oca;
        CParamValueDouble m_val_oca_avg;
        CParamValueDouble m_val_oca_lap;
        CParamValueDouble m_val_ocp;
        CParamValueDouble m_val_ocp_avg;
        CParamValueDouble m_val_ocp_lap;

        /// <summary>
        /// Power reading taken at the latest Lap call; m_lap_prev_meas is the one taken at the Lap
        /// before it.
        /// </summary>
        DeviceMeas_PWR.DeviceMeas_PWR_Meas m_lap_meas;
        DeviceMeas_PWR.DeviceMeas_PWR_Meas m_lap_prev_meas;


        public CalculatedMeas_OCA(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {
            m_device_pwr = this.GetDevice<DeviceMeas_PWR>(DEVICE_NAME.POWER_METER);

            m_val_oca = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.OCA, ID_PARAM_UNIT.DEGREES_SEXAGESIMAL, 1);
            m_val_oca_avg = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.OCA_AVG, ID_PARAM_UNIT.DEGREES_SEXAGESIMAL, 1);
            m_val_oca_lap = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.OCA_LAP, ID_PARAM_UNIT.DEGREES_SEXAGESIMAL, 1);
            m_val_ocp = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.OCP, ID_PARAM_UNIT.NONE, 1);
            m_val_ocp_avg = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.OCP_AVG, ID_PARAM_UNIT.NONE, 1);
            m_val_ocp_lap = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.OCP_LAP, ID_PARAM_UNIT.NONE, 1);

            // Empty readings let the lap calculation run before the first Lap call.
            m_lap_prev_meas = new DeviceMeas_PWR.DeviceMeas_PWR_Meas();
            m_lap_meas = new DeviceMeas_PWR.DeviceMeas_PWR_Meas();
        }

        public override void Calculate()
        {
            var meas = m_device_pwr.PWR_Meas_GetCopy();
            if (meas == null)
                return;

            // Set directly even when null, so a missing angle clears the parameter instead of
            // holding the last value.
            m_val_oca.Value1 = meas.oca_deg;

            m_val_oca_avg.Value1 = this.CalculateMean(meas.oca_deg_total, meas.oca_deg_count);

            m_val_oca_lap.Value1 = this.CalculateMeanDiff(
                meas.oca_deg_total, meas.oca_deg_count,
                m_lap_meas.oca_deg_total, m_lap_meas.oca_deg_count,
                m_lap_prev_meas.oca_deg_total, m_lap_prev_meas.oca_deg_count);


            // The OCP values come from the angle parameters just set above, so these lines must
            // stay after them. The current OCP is left unrounded, while the average and lap OCP go
            // through RoundOcp.
            m_val_ocp.Value1 = this.GetOcp(m_val_oca.Value1);

            m_val_ocp_avg.Value1 = this.RoundOcp(this.GetOcp(m_val_oca_avg.Value1));

            m_val_ocp_lap.Value1 = this.RoundOcp(this.GetOcp(m_val_oca_lap.Value1));
        }

        public override void Lap()
        {
            var meas = m_device_pwr.PWR_Meas_GetCopy();
            m_lap_prev_meas = m_lap_meas;
            m_lap_meas = meas;
        }

        /// <summary>
        /// Passes null through so a missing angle gives a missing OCP rather than a lookup.
        /// </summary>
        private double? GetOcp(double? oca)
        {
            if (oca == null)
                return null;

            return COcpMgr.Instance.GetOcp(oca.Value);
        }

        private double? RoundOcp(double? ocp)
        {
            if (ocp == null)
                return null;

            return COcpMgr.Instance.RoundOcp(ocp.Value);
        }
    }
}
