/*
 * Keeps the latest heart-rate reading and, while DeviceStatus is SAVING, a running sum and count
 * of readings, with the same locking and failure handling as the GPS measurement. OnMsgReceived
 * stores each message, clears the failure flag and updates m_hr_meas; readers take snapshots
 * through HR_Meas_GetCopy.
 */
using System;

using Ixrora.HeartRateMeter_Interfaces;

namespace UserSoftware
{
    class DeviceMeas_HR : IDeviceMeas
    {
        DEVICE_NAME m_device_name;
        RECORDING_TASK_STATUS m_device_status;
        bool m_is_device_on_fail;
        /// <summary>
        /// Only its receipt time is exposed, through LastMsgReceived, which is null until the first
        /// message.
        /// </summary>
        HEART_RATE_MSG m_last_msg = null;
        protected DeviceMeas_HR_Meas m_hr_meas = new DeviceMeas_HR_Meas();

        public DeviceMeas_HR(DEVICE_NAME device_name)
        {
            m_device_name = device_name;
        }

        #region EXTERNAL_METHODS_AND_PROPERTIES
        public DEVICE_NAME DeviceName
        {
            get { return m_device_name; }
        }

        /// <summary>
        /// Virtual so a subclass can react to status changes; this setter only stores the value
        /// under the lock.
        /// </summary>
        public virtual RECORDING_TASK_STATUS DeviceStatus
        {
            get { lock (this) { return m_device_status; } }
            set { lock (this) { m_device_status = value; } }
        }

        public bool IsDeviceOnFail
        {
            get { lock (this) { return m_is_device_on_fail; } }
            set
            {
                lock (this)
                {
                    m_is_device_on_fail = value;

                    // Failure clears only heart_rate_bpm; the sum and count are kept.
                    if (m_is_device_on_fail)
                    {
                        m_hr_meas.NullInstantaneousValues();
                    }
                }
            }
        }

        public DateTime? LastMsgReceived
        {
            get
            {
                lock (this)
                {
                    if (m_last_msg == null)
                        return null;

                    return m_last_msg.MsgTimeReceived;
                }
            }
        }

        public virtual DeviceMeas_HR_Meas HR_Meas_GetCopy()
        {
            lock (this)
            {
                return m_hr_meas.GetCopy();
            }
        }
        /// <summary>
        /// Every message is accepted and the method always returns true; the reading is not
        /// range-checked.
        /// </summary>
        public bool OnMsgReceived(HEART_RATE_MSG msg)
        {
            lock (this)
            {
                m_last_msg = msg;
                m_is_device_on_fail = false;

                double heart_rate = msg.MsgHeartRateMeasurement;
                m_hr_meas.heart_rate_bpm = heart_rate;
                // Readings outside SAVING update the displayed value but not the average inputs.
                if (m_device_status == RECORDING_TASK_STATUS.SAVING)
                {
                    m_hr_meas.heart_rate_bpm_total += heart_rate;
                    m_hr_meas.heart_rate_bpm_count++;
                }

                return true;
            }
        }
        #endregion

        #region TYPES
        public class DeviceMeas_HR_Meas
        {
            //INSTANTANEOS NULL-READ
            public double? heart_rate_bpm;

            //MEDIAS
            public double heart_rate_bpm_total;
            public double heart_rate_bpm_count;

            public DeviceMeas_HR_Meas()
            {

            }

            /// <summary>
            /// All fields are value types, so the shallow MemberwiseClone is a full copy.
            /// </summary>
            public DeviceMeas_HR_Meas GetCopy()
            {
                DeviceMeas_HR_Meas copy = (DeviceMeas_HR_Meas)MemberwiseClone();
                return (copy);
            }

            public void NullInstantaneousValues()
            {
                heart_rate_bpm = null;
            }


        }
        #endregion


    }
}
