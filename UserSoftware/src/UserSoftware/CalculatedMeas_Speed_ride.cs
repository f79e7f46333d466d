/*
 * Produces GPS speed as current, whole-ride average and current-lap average values. Calculate
 * copies the latest GPS reading on each call and derives the averages from the running speed
 * totals and counts it carries. Lap shifts two stored readings so that the base class can isolate
 * the current lap.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_Speed_ride : CalculatedMeasBase
    {
        DeviceMeas_GPS m_device_gps;

        CParamValueDouble m_val_speed;
        CParamValueDouble m_val_speed_avg;
        CParamValueDouble m_val_speed_lap;

        /// <summary>
        /// GPS reading at the latest Lap call; m_lap_prev_meas is the reading from the Lap before.
        /// </summary>
        DeviceMeas_GPS.DeviceMeas_GPS_Meas m_lap_meas;
        DeviceMeas_GPS.DeviceMeas_GPS_Meas m_lap_prev_meas;


        public CalculatedMeas_Speed_ride(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {
            m_device_gps = this.GetDevice<DeviceMeas_GPS>(DEVICE_NAME.GPS);

            m_val_speed = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.SPEED, ID_PARAM_UNIT.METRES_PER_SECOND, 1);
            m_val_speed_avg = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.SPEED_AVG, ID_PARAM_UNIT.METRES_PER_SECOND, 1);
            m_val_speed_lap = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.SPEED_LAP, ID_PARAM_UNIT.METRES_PER_SECOND, 1);

            // Empty readings let the lap average be computed before any Lap call.
            m_lap_prev_meas = new DeviceMeas_GPS.DeviceMeas_GPS_Meas();
            m_lap_meas = new DeviceMeas_GPS.DeviceMeas_GPS_Meas();
        }

        public override void Calculate()
        {
            var meas = m_device_gps.GPS_Meas_GetCopy();
            if (meas == null)
                return;


            // Written straight from the reading, so a missing speed passes null into the
            // parameter.
            m_val_speed.Value1 = meas.speed_mps;

            m_val_speed_avg.Value1 = this.CalculateMean(meas.speed_mps_total, meas.speed_mps_count);

            // The lap average is derived by the base class from current totals and the totals at
            // the last two lap marks.
            m_val_speed_lap.Value1 = this.CalculateMeanDiff(
                meas.speed_mps_total, meas.speed_mps_count,
                m_lap_meas.speed_mps_total, m_lap_meas.speed_mps_count,
                m_lap_prev_meas.speed_mps_total, m_lap_prev_meas.speed_mps_count);

        }

        /// <summary>
        /// The old lap start moves to the previous slot and the current reading becomes the new lap
        /// start.
        /// </summary>
        public override void Lap()
        {
            var meas = m_device_gps.GPS_Meas_GetCopy();
            m_lap_prev_meas = m_lap_meas;
            m_lap_meas = meas;
        }
    }
}
