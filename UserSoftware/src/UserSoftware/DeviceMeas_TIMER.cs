/*
 * Measures recording time from status transitions alone, without any device messages. The
 * DeviceStatus setter acts on each pair of old and new status. START stamps the start time, START
 * to SAVING starts the elapsed clock and clears the paused total, and SAVING to PAUSED marks a
 * pause. PAUSED to SAVING or STOP adds the open pause to the total, and STOP stamps the finish.
 * TIMER_Meas_GetCopy derives elapsed and active seconds from these stamps on each call.
 */
using System;

using Ixrora.SupportLib;

using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Bth;

using Xamarin.Forms;

namespace UserSoftware
{
	/// <summary>
	/// Device measurements for plus timer.
	/// </summary>
	class DeviceMeas_TIMER : IDeviceMeas
	{
	    /// <summary>
	    /// time_elapsed_sec is wall time since SAVING began; time_sec is that time minus all paused
	    /// time.
	    /// </summary>
	    public class DeviceMeas_TIMER_Meas
		{
            public DateTime? time_start;
            public double time_sec;
            public double time_elapsed_sec;

			public DeviceMeas_TIMER_Meas ()
			{
			}

			public DeviceMeas_TIMER_Meas GetCopy()
			{
				return (DeviceMeas_TIMER_Meas)this.MemberwiseClone();
			}
		}

        private DEVICE_NAME m_device_name;
        private RECORDING_TASK_STATUS m_device_status;
        private bool m_is_device_on_fail;

        private DateTime? m_time_start;
        private DateTime m_time_elapsed_sec_start;
        private DateTime m_time_elapsed_sec_finish;
        private double m_time_paused_sec = 0d;     // Tempo totale in pausa
        private DateTime? m_time_paused_sec_start;   // In pausa

        public DeviceMeas_TIMER (DEVICE_NAME device_name)
		{
            m_device_name = device_name;
        }

        public DEVICE_NAME DeviceName
        {
            get
            {
                return m_device_name;
            }
        }

        public RECORDING_TASK_STATUS DeviceStatus
        {
            get
            {
                lock (this)
                {
                    return m_device_status;
                }
            }
            set
            {
                lock (this)
                {
                    DateTime datetime = DateTime.Now;

                    // The switch reads the old status before it is replaced below, so this step
                    // must come before the assignment.
                    switch (m_device_status)
                    {
						case RECORDING_TASK_STATUS.START:
							if (value == RECORDING_TASK_STATUS.SAVING)
							{
								m_time_elapsed_sec_start = DateTime.Now;
								m_time_paused_sec = 0;
							}
							break;

						case RECORDING_TASK_STATUS.SAVING:
							if (value == RECORDING_TASK_STATUS.PAUSED)
							{
								m_time_paused_sec_start = datetime;
							}
							break;

						case RECORDING_TASK_STATUS.PAUSED:
							// SAVING straight to STOP adds no pause, while PAUSED to STOP closes
							// the open pause first.
							if (value == RECORDING_TASK_STATUS.SAVING || value == RECORDING_TASK_STATUS.STOP)
							{
								if (m_time_paused_sec_start.HasValue)
								{
									m_time_paused_sec += (datetime - m_time_paused_sec_start.Value).TotalSeconds;
								}
								m_time_paused_sec_start = null;
							}
							break;

						default:
							break;
					}

					if (value == RECORDING_TASK_STATUS.START)
                    {
                        m_time_start = datetime;
					}
					else if (value == RECORDING_TASK_STATUS.STOP)
                    {
                        m_time_elapsed_sec_finish = datetime;
                    }
                    m_device_status = value;
                }
            }
        }

		public bool IsDeviceOnFail
        {
            get
            {
                lock (this)
                {
                    return m_is_device_on_fail;
                }
            }
            set
            {
                lock (this)
                {
                    m_is_device_on_fail = value;
                }
            }
        }

        public DateTime? LastMsgReceived
		{
			get
			{
				lock (this)
				{
					// This device has no messages, so there is never a receive time.
					return null;
				}
			}
		}

        public DeviceMeas_TIMER_Meas TIMER_Meas_GetCopy()
        {
            lock (this)
			{
                // Returns null while failed, so callers must handle a missing snapshot.
                if (m_is_device_on_fail)
                {
					return null;
				}

				DeviceMeas_TIMER_Meas meas = new DeviceMeas_TIMER_Meas();

				DateTime datetime = DateTime.Now;

				meas.time_start = this.m_time_start;

				switch (m_device_status)
				{
					case RECORDING_TASK_STATUS.SAVING:
					case RECORDING_TASK_STATUS.PAUSED:
						// Example: SAVING at 0 s, PAUSED at 60 s, SAVING at 90 s and a read at 120
						// s give elapsed 120 and time 90. A read at 80 s while still paused gives
						// elapsed 80 minus the open 20 s pause, so time 60.
						meas.time_elapsed_sec = (datetime - m_time_elapsed_sec_start).TotalSeconds;
						meas.time_sec = meas.time_elapsed_sec - m_time_paused_sec; // tolgo il tempo in pausa
						if (m_time_paused_sec_start != null)
						{
							meas.time_sec -= (datetime - m_time_paused_sec_start.Value).TotalSeconds; // tolgo il tempo in pausa dell'istante attuale
						}
						break;
					case RECORDING_TASK_STATUS.STOP:
						// After STOP both values are frozen at the finish stamp.
						meas.time_elapsed_sec = (m_time_elapsed_sec_finish - m_time_elapsed_sec_start).TotalSeconds;
						meas.time_sec = meas.time_elapsed_sec - m_time_paused_sec; // tolgo il tempo in pausa
						break;
					// In START both values stay 0 and only time_start is filled.
					case RECORDING_TASK_STATUS.START:
						break;
				}

                return meas;
			}
        }
    }
}
