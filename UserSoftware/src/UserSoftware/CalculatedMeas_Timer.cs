/*
 * Publishes the running time, time since the last lap mark, elapsed time and lap number from the
 * timer device. Calculate reads a copy of the timer on every call, and Lap records the timer value
 * at the lap mark and advances the lap counter. Only one lap snapshot is kept, since lap time is a
 * plain difference.
 */
using System.Collections.Generic;

namespace UserSoftware
{
    internal class CalculatedMeas_Timer : CalculatedMeasBase
    {
        DeviceMeas_TIMER m_device_timer;

        CParamValueDouble m_val_time;
        CParamValueDouble m_val_time_lap;
        CParamValueDouble m_val_time_elapsed;
        CParamValueDouble m_val_laps;

        /// <summary>
        /// Lap counter starts at 1 so the ride before any Lap call counts as the first lap.
        /// </summary>
        int m_num_laps;
        DeviceMeas_TIMER.DeviceMeas_TIMER_Meas m_lap_meas;


        public CalculatedMeas_Timer(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer) :
            base(device_meas_list, meas_buffer)
        {            
            m_device_timer = this.GetDevice<DeviceMeas_TIMER>(DEVICE_NAME.TIMER);

            m_val_time = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.TIME, ID_PARAM_UNIT.NONE, 1);
            m_val_time_lap = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.TIME_LAP, ID_PARAM_UNIT.NONE, 1);
            m_val_laps = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.LAPS, ID_PARAM_UNIT.NONE, 1);
            m_val_time_elapsed = this.CreateParamValue<CParamValueDouble>(ID_PARAM_NAME.TIME_ELAPSED, ID_PARAM_UNIT.NONE, 1);

            m_num_laps = 1;
            // Before the first Lap, lap time is measured against this freshly constructed reading.
            m_lap_meas = new DeviceMeas_TIMER.DeviceMeas_TIMER_Meas();
        }

        public override void Calculate()
        {
            var meas = m_device_timer.TIMER_Meas_GetCopy();
            if (meas == null)
                return;

            m_val_time.Value1 = meas.time_sec;
            // Time since the last lap mark: a timer at 600 s with a lap recorded at 450 s gives
            // 150 s.
            m_val_time_lap.Value1 = meas.time_sec - m_lap_meas.time_sec;
            m_val_time_elapsed.Value1 = meas.time_elapsed_sec;
            m_val_laps.Value1 = (double)m_num_laps;
        }

        public override void Lap()
        {
            var meas = m_device_timer.TIMER_Meas_GetCopy();
            // Without a timer reading the old lap start is kept, but the lap number still goes up.
            if(meas != null)
                m_lap_meas = meas;
            m_num_laps++;
        }
    }
}
