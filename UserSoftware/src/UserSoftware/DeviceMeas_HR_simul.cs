/*
 * Simulates a heart-rate sensor by feeding synthetic messages into the inherited DeviceMeas_HR
 * processing once per second. The timer starts when DeviceStatus is set to PAUSE and stops on
 * STOP; each tick builds the next value from the previous simulated message and passes it through
 * OnMsgReceived, so totals grow only while the status is SAVING.
 */
using System;

using Xamarin.Forms;

using Ixrora.BthDrv_Interfaces;
using Ixrora.HeartRateMeter_Interfaces;
using Ixrora.SupportLib.XamarinForms.DependencyServices;

namespace UserSoftware
{
    class DeviceMeas_HR_simul : DeviceMeas_HR
    {
        /// <summary>
        /// Kept apart from the base class's private last message so each tick can build on the
        /// previous simulated value.
        /// </summary>
        HEART_RATE_MSG last_msg = null;
        ITimer m_refresh_timer;

        public DeviceMeas_HR_simul(DEVICE_NAME device_name) : base(device_name)
        {
            // NewInstance gives this simulator its own timer rather than a shared one; it starts
            // disabled and ticks every 1000 ms once enabled.
            this.m_refresh_timer = DependencyService.Get<Ixrora.SupportLib.XamarinForms.DependencyServices.ITimer>(DependencyFetchTarget.NewInstance);
            this.m_refresh_timer.Enabled = false;
            this.m_refresh_timer.Interval = 1000;
            this.m_refresh_timer.Tick += refresh_timer_elapsed;
        }

        public override RECORDING_TASK_STATUS DeviceStatus
        {
            get { lock (this) { return base.DeviceStatus; } }
            set
            {
                lock (this)
                {
                    // Other statuses, including SAVING, leave the timer as it is, so it runs from
                    // PAUSE until STOP. C# locks are re-entrant for the owning thread, so calling
                    // the locking base setter inside this lock does not deadlock.
                    if (value == RECORDING_TASK_STATUS.PAUSE)
                    {
                        this.m_refresh_timer.Enabled = true;
                    }
                    else if (value == RECORDING_TASK_STATUS.STOP)
                    {
                        this.m_refresh_timer.Enabled = false;
                    }

                    base.DeviceStatus = value;
                }
            }
        }

        void refresh_timer_elapsed(object o, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    HEART_RATE_MSG msg_hr = null;

                    // Byte 1 of an 8-byte frame carries the value: 10 on the first tick, then the
                    // previous reported measurement plus 10, giving 10, 20, … 220, then 230, which
                    // exceeds 220 and is written as 0.
                    if (last_msg == null)
                    {
                        byte[] trama = new byte[8];
                        trama[1] = 10;

                        last_msg = new HEART_RATE_MSG(trama, DateTime.Now);
                    }
                    else
                    {
                        byte[] trama = new byte[8];
                        trama[1] = (byte)(last_msg.MsgHeartRateMeasurement + 10);//Ramp 10bpm/segundo
                        if (trama[1] > 220)//Overflow
                        {
                            trama[1] = 0;
                        }

                        last_msg = new HEART_RATE_MSG(trama, DateTime.Now);
                    }

                    msg_hr = last_msg;
                    this.OnMsgReceived(msg_hr);
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the simulation until the status is set to PAUSE again; the
                // warning is shown through the main thread.
                m_refresh_timer.Enabled = false;
                Device.BeginInvokeOnMainThread(() => { UserWindows.ShowWarning(null, ex, false); });
            }

        }

    }
}
