/*
 * Simulates a power meter by feeding synthetic ANT_MSG_10 and ANT_MSG_13 messages from a timer
 * into the base class's OnMsgReceived. Setting DeviceStatus to START enables the timer and STOP
 * disables it; other statuses such as SAVING leave it running and only control accumulation in the
 * base. Each tick builds a new message from the previous one, steps its values and delivers it
 * under the same lock the base uses. An exception in a tick stops the timer and shows a warning on
 * the main thread.
 */
using System;

using Xamarin.Forms;
using Ixrora.SupportLib;

using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Bth;

namespace UserSoftware
{
    /// <summary>
    /// Device measurements for power meter (simulated).
    /// </summary>
    class DeviceMeas_PWR_simul : DeviceMeas_PWR
	{
		/// <summary>
		/// Previous synthetic messages of each kind; every tick derives the next message's values
		/// from these.
		/// </summary>
		private ANT_MSG_10 last_msg10;
		private ANT_MSG_13 last_msg13;
		private ITimer m_refresh_timer;

		public DeviceMeas_PWR_simul (DEVICE_NAME device_name, RECORDING_MODE recording_mode)
			: base(device_name, recording_mode)
		{
			// Each object gets its own new timer instance, created disabled with Interval 500, so
			// no messages flow before START.
			m_refresh_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
			m_refresh_timer.Enabled = false;
			m_refresh_timer.Interval = 500;
			m_refresh_timer.Tick += refresh_timer_elapsed;
        }

        public override RECORDING_TASK_STATUS DeviceStatus
        {
            get
            {
                lock (this)
                {
                    return base.DeviceStatus;
                }
            }
            set
            {
                lock (this)
                {
					// The timer is switched before the base stores the new status; locking the
					// same object again here is allowed because the lock is reentrant.
					if (value == RECORDING_TASK_STATUS.START)
					{
						m_refresh_timer.Enabled = true;
					}
					else if (value == RECORDING_TASK_STATUS.STOP)
					{
						m_refresh_timer.Enabled = false;
					}
					base.DeviceStatus = value;
                }
            }
        }

        /// <summary>
        /// Alternates message kinds by the type of m_last_msg: none or ANT_MSG_13 yields an
        /// ANT_MSG_10, and anything else yields an ANT_MSG_13. In TORQUE_360 mode the base never
        /// stores these types in m_last_msg, so every tick sends an ANT_MSG_10.
        /// </summary>
        private void refresh_timer_elapsed(object o, EventArgs e)
		{
            try
            {
                lock (this)
                {
                    if (m_last_msg == null || m_last_msg is ANT_MSG_13)
                    {
                        if (last_msg10 == null)
                        {
                            byte[] msg10 = new byte[8];
                            last_msg10 = new ANT_MSG_10(msg10, DateTime.Now);
                            last_msg10.msg10_instantaneous_power_w = 0;
                            last_msg10.msg10_accumulated_power_w = 0;
                            last_msg10.msg10_instantaneous_cadence_is_valid = true;
                            last_msg10.msg10_instantaneous_cadence_rpm = 0;
                            last_msg10.msg10_pedal_power_is_valid = true;
                            last_msg10.msg10_pedal_power_perc = 30;
                            last_msg10.msg10_pedal_power_right_pedal_contribution = true;
                            last_msg10.msg10_update_event_count = 1;
                        }
                        else
                        {
                            // A fresh message is built instead of editing last_msg10, because the
                            // base keeps the previous instance as m_last_msg and m_last_msg10.
                            ANT_MSG_10 msg_new = new ANT_MSG_10(new byte[8], DateTime.Now);
                            msg_new.msg10_instantaneous_power_w = last_msg10.msg10_instantaneous_power_w;
                            msg_new.msg10_accumulated_power_w = last_msg10.msg10_accumulated_power_w;
                            msg_new.msg10_instantaneous_cadence_is_valid = last_msg10.msg10_instantaneous_cadence_is_valid;
                            msg_new.msg10_instantaneous_cadence_rpm = last_msg10.msg10_instantaneous_cadence_rpm;
                            msg_new.msg10_pedal_power_is_valid = last_msg10.msg10_pedal_power_is_valid;
                            msg_new.msg10_pedal_power_perc = last_msg10.msg10_pedal_power_perc;
                            msg_new.msg10_pedal_power_right_pedal_contribution = last_msg10.msg10_pedal_power_right_pedal_contribution;
                            msg_new.msg10_update_event_count = last_msg10.msg10_update_event_count;
                            last_msg10 = msg_new;
                        }

                        last_msg10.MsgTimeReceived = DateTime.Now;
                        // Power and cadence rise by 1 per tick and wrap after 200: 200 becomes 201
                        // and is then reset to 0, so values cycle through 1..200, 0, 1 and so on.
                        // The first message sent carries 1, since the seed starts at 0.
                        last_msg10.msg10_instantaneous_power_w += 1;
                        if (last_msg10.msg10_instantaneous_power_w > 200)
                        {
                            last_msg10.msg10_instantaneous_power_w = 0;
                        }
                        // Accumulated power adds each stepped instantaneous value, e.g. 1, then
                        // 1+2=3, then 3+3=6.
                        last_msg10.msg10_accumulated_power_w += last_msg10.msg10_instantaneous_power_w;
                        last_msg10.msg10_instantaneous_cadence_is_valid = true;
                        last_msg10.msg10_instantaneous_cadence_rpm += 1;
                        if (last_msg10.msg10_instantaneous_cadence_rpm > 200)
                        {
                            last_msg10.msg10_instantaneous_cadence_rpm = 0;
                        }
                        last_msg10.msg10_pedal_power_is_valid = true;
                        last_msg10.msg10_pedal_power_perc = 30;
                        last_msg10.msg10_pedal_power_right_pedal_contribution = true;
                        // The event count is seeded at 1 and stepped before sending, so the first
                        // message carries 2.
                        last_msg10.msg10_update_event_count += 1;

                        OnMsgReceived(last_msg10);
                    }
                    else
                    {
                        if (last_msg13 == null)
                        {
                            byte[] msg13 = new byte[8];
                            last_msg13 = new ANT_MSG_13(msg13, DateTime.Now);
                            last_msg13.msg13_left_pedal_smoothness_perc = 30;
                            last_msg13.msg13_right_pedal_smoothness_perc = 40;
                            last_msg13.msg13_left_torque_effectiveness_perc = 50;
                            last_msg13.msg13_right_torque_effectiveness_perc = 60;
                            last_msg13.msg13_oca_deg_is_valid = true;
                            last_msg13.msg13_oca_deg = 75;
                        }
                        else
                        {
							ANT_MSG_13 msg_new = new ANT_MSG_13(new byte[8], DateTime.Now);
							msg_new.msg13_left_pedal_smoothness_perc = last_msg13.msg13_left_pedal_smoothness_perc;
							msg_new.msg13_right_pedal_smoothness_perc = last_msg13.msg13_right_pedal_smoothness_perc;
							msg_new.msg13_left_torque_effectiveness_perc = last_msg13.msg13_left_torque_effectiveness_perc;
							msg_new.msg13_right_torque_effectiveness_perc = last_msg13.msg13_right_torque_effectiveness_perc;
							msg_new.msg13_oca_deg_is_valid = last_msg13.msg13_oca_deg_is_valid;
							msg_new.msg13_oca_deg = last_msg13.msg13_oca_deg;
							last_msg13 = msg_new;
                        }

                        last_msg13.MsgTimeReceived = DateTime.Now;
                        // OCA starts at 75 and rises by 0.5 per ANT_MSG_13; above 111 it restarts
                        // at 72, so the first value sent is 75.5. The other ANT_MSG_13 percentages
                        // stay fixed at 30, 40, 50 and 60.
                        last_msg13.msg13_oca_deg += 0.5;
                        if (last_msg13.msg13_oca_deg > 111)
                        {
                            last_msg13.msg13_oca_deg = 72;
                        }

                        OnMsgReceived(last_msg13);
                    }
                }
            }
            catch (Exception ex)
            {
                // Disabling the timer keeps the same error from repeating on every tick; the
                // warning is handed to the main thread for display.
                m_refresh_timer.Enabled = false;
                Device.BeginInvokeOnMainThread (
                    () => { UserWindows.ShowWarning(null, ex, false); }
                    );
            }
        }
    }
}
