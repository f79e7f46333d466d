/*
 * Runs one recording session at a time as a lock-guarded singleton. The status moves from STOP
 * through START and SAVING, to PAUSED and back, and ends at STOP. The Cmd methods change that
 * status and answer each request by publishing a response message. Device driver events pass
 * readings into per-device measurement objects. A one-second timer handles GPS-based auto-pause,
 * flags devices whose data has stopped, and drives periodic recalculation. CalculateMeas runs the
 * calculated measurements into an SI buffer, converts that into a user-unit buffer, writes records
 * to the open files when saving applies, and publishes a copy of the user buffer. Every handler
 * and command that touches state takes Monitor on the instance. Initialize must run before
 * Instance is used, and CmdStart must run before CmdSaving.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;

using Plugin.Geolocator.Abstractions;

using Ixrora.HeartRateMeter_Interfaces;
using Ixrora.HeartRateMeter_Bth;

using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Bth;

using Ixrora.BarometerDrv_Interfaces;

using Ixrora.SupportLib.XamarinForms.DependencyServices;


namespace UserSoftware
{
    /// <summary>
    /// State machine for a recording session. Commands, timer ticks and device callbacks all lock
    /// on this object, because they arrive on different threads and share every field below.
    /// </summary>
    public class RecordingTask
    {
        /// <summary>
        /// Current session phase. STOP means no session, START means devices are connected but
        /// nothing is written, SAVING means records go to files, and PAUSED means files stay open
        /// but periodic records are skipped.
        /// </summary>
        private RECORDING_TASK_STATUS m_recording_task_status = RECORDING_TASK_STATUS.STOP;

        /// <summary>
        /// Platform timer whose tick runs refresh_timer_elapsed. It is enabled only between
        /// CmdStart and CmdStop.
        /// </summary>
        private ITimer m_refresh_timer;
        /// <summary>
        /// Mode chosen at CmdStart. It picks the connected devices, the calculated measurements,
        /// the file formats, and which events trigger recalculation.
        /// </summary>
        private RECORDING_MODE m_recording_mode;

        /// <summary>
        /// True only for a RIDE session whose config enables auto-pause when stopped. While false,
        /// the speed buffer and m_is_auto_paused are ignored.
        /// </summary>
        private bool m_check_auto_pause;
        /// <summary>
        /// Moving average of GPS speed, fed with samples keyed by seconds since m_start_time. Its
        /// average over CGlobal.AUTO_PAUSE_TIME_AVG decides auto-pause.
        /// </summary>
        private FilterMovingAvg m_speed_avg_buff = new FilterMovingAvg(60, 0.25);
        /// <summary>
        /// Auto-pause flag, kept apart from the user's PAUSED status. Periodic records are written
        /// only when the status is SAVING and this flag is false.
        /// </summary>
        private bool m_is_auto_paused;

        /// <summary>
        /// Time base for the auto-pause speed samples, set at CmdStart.
        /// </summary>
        private DateTime m_start_time;

        /// <summary>
        /// Open output files. The list is non-null only from CmdSaving until CmdStop, and
        /// CalculateMeas writes nothing while it is null.
        /// </summary>
        private List<IRecordingFile_SaveEvents> m_list_recording_files;

        /// <summary>
        /// Power meter measurements, or null when the mode does not use a power meter. The same
        /// null rule applies to the heart-rate and GPS fields.
        /// </summary>
        private DeviceMeas_PWR m_device_meas_pwr;
        private DeviceMeas_HR m_device_meas_hr;
        private DeviceMeas_GPS m_device_meas_gps;
        /// <summary>
        /// Elapsed-time source. It is set in every mode, including NONE, and supplies TIME_START to
        /// the header and footer.
        /// </summary>
        private DeviceMeas_TIMER m_device_meas_timer;

        /// <summary>
        /// The non-null device measurement objects of the current session. They are used for status
        /// broadcasts and timeout checks.
        /// </summary>
        private List<IDeviceMeas> m_device_meas_list = new List<IDeviceMeas>();

        /// <summary>
        /// Calculated measurements built for the current mode. Each one was built around
        /// m_meas_buffer_si and writes its results into it.
        /// </summary>
        private List<ICalculatedMeas> m_calculated_meas_list = new List<ICalculatedMeas>();

        /// <summary>
        /// Buffer in SI units that the calculated measurements fill. CmdStart replaces it before
        /// building the calculated list, so both refer to the same instance.
        /// </summary>
        private Meas_Buffer m_meas_buffer_si = new Meas_Buffer();
        /// <summary>
        /// Copy of the SI buffer in the user's units, derived from m_meas_buffer_si by
        /// CUserParamCfg. This is the buffer published to listeners.
        /// </summary>
        private Meas_Buffer m_meas_buffer_user = new Meas_Buffer();

        /// <summary>
        /// Time of the last CalculateMeas. The timer uses it to skip a tick's recalculation when
        /// device events already computed one within 0.9 s.
        /// </summary>
        private DateTime? m_time_last_CalculateMeas = null;

        /// <summary>
        /// Time of the last raw-data command sent to the power meter. It limits those commands to
        /// one per 3 seconds.
        /// </summary>
        private DateTime? m_pwr_cmd_mode_sent = null;
        private bool m_pwr_cmd_configure_fast = false;

        /// <summary>
        /// Time of the last accepted lap. It is used to drop laps requested within 2 seconds of
        /// each other.
        /// </summary>
        private DateTime? m_last_newlap = null;



        /// <summary>
        /// The single instance. It is null before Initialize and after Uninitialize.
        /// </summary>
        static RecordingTask singleton = null;
        //--------------------------------------------------------------------------------------
        public static void Initialize()
        {
            // Creates a fresh instance with its timer disabled. No recording starts until
            // CmdStart.
            singleton = new RecordingTask();
        }
        //--------------------------------------------------------------------------------------
        public static void Uninitialize()
        {
            // Stops any running session first, so open files get their footer and devices are
            // released before the instance is dropped.
            if (singleton != null)
            {
                singleton.CmdStop();

                singleton = null;
            }
        }
        //--------------------------------------------------------------------------------------
        public static bool IsInitialized()
        {
            // Lets callers check for an instance before reading Instance, which throws when there
            // is none.
            if (singleton == null)
                return false;
            return true;
        }
        //--------------------------------------------------------------------------------------
        public static RecordingTask Instance
        {
            get
            {
                // Throws rather than returning null, so callers that use the task before
                // Initialize or after Uninitialize fail immediately.
                if (singleton == null)
                    throw new Exception("RecordingTask not initialized");
                return singleton;
            }
        }
        //--------------------------------------------------------------------------------------
        public void CmdStart(RECORDING_MODE recording_mode)
        {
            // Starts a session: it connects the mode's devices, builds the measurement pipeline,
            // and enables the timer. No file is opened until CmdSaving.
            try
            {
                // Taken inside the try block so the finally releases it on every return path,
                // including the early return below.
                Monitor.Enter(this);

                // A second start while a session exists changes nothing and only answers the
                // request again.
                if (m_recording_task_status != RECORDING_TASK_STATUS.STOP)
                {
                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.START);
                    return;
                }


                // Subscribed before the devices are asked to connect, so the connect events that
                // attach the data handlers are not missed.
                DeviceConnectionMgr.Instance.EventDeviceConnectionStatus += OnEventDeviceConnectionStatus;

                m_recording_mode = recording_mode;

                // A new SI buffer for each session. It must exist before CreateCalculatedMeasList,
                // which binds the calculated measurements to this instance.
                m_meas_buffer_si = new Meas_Buffer();


                // All four measurement objects are built, but the switch below keeps only the ones
                // the mode uses. Unused ones stay null in the fields.
                DeviceMeas_PWR device_meas_pwr = null;
                DeviceMeas_HR device_meas_hr = null;
                DeviceMeas_GPS device_meas_gps = null;
                DeviceMeas_TIMER device_meas_timer = null;

                m_device_meas_pwr = null;
                m_device_meas_hr = null;
                m_device_meas_gps = null;
                m_device_meas_timer = null;

                device_meas_pwr = new DeviceMeas_PWR(DEVICE_NAME.POWER_METER, recording_mode);
                device_meas_hr = new DeviceMeas_HR(DEVICE_NAME.HEART_RATE);
                device_meas_gps = new DeviceMeas_GPS(DEVICE_NAME.GPS);
                device_meas_timer = new DeviceMeas_TIMER(DEVICE_NAME.TIMER);

                // NONE connects no devices and keeps only the timer. BASIC_TRAINING and TORQUE_360
                // use power and heart rate. RIDE adds GPS and the barometer.
                switch (recording_mode)
                {
                    case RECORDING_MODE.NONE:
                        break;
                    case RECORDING_MODE.BASIC_TRAINING:
                    case RECORDING_MODE.TORQUE_360:
                        m_device_meas_pwr = device_meas_pwr;
                        m_device_meas_hr = device_meas_hr;

                        DeviceConnectionMgr.Instance.StartConnectiontToDevices(new DEVICE_NAME[] { DEVICE_NAME.POWER_METER, DEVICE_NAME.HEART_RATE });
                        break;
                    case RECORDING_MODE.RIDE:
                        m_device_meas_pwr = device_meas_pwr;
                        m_device_meas_hr = device_meas_hr;
                        m_device_meas_gps = device_meas_gps;

                        // The barometer gets no measurement object of its own. Its altitude events
                        // are passed into the GPS measurement object.
                        DeviceConnectionMgr.Instance.StartConnectiontToDevices(new DEVICE_NAME[] { DEVICE_NAME.POWER_METER, DEVICE_NAME.HEART_RATE, DEVICE_NAME.GPS, DEVICE_NAME.BARO_METER });
                        break;
                }

                m_device_meas_timer = device_meas_timer;

                // The list is rebuilt from the non-null fields in a fixed order: power, heart
                // rate, GPS, then timer.
                m_device_meas_list.Clear();
                if (m_device_meas_pwr != null)
                    m_device_meas_list.Add(m_device_meas_pwr);
                if (m_device_meas_hr != null)
                    m_device_meas_list.Add(m_device_meas_hr);
                if (m_device_meas_gps != null)
                    m_device_meas_list.Add(m_device_meas_gps);

                if (m_device_meas_timer != null)
                    m_device_meas_list.Add(m_device_meas_timer);

                // Auto-pause can only apply in RIDE, where it needs both config switches. The
                // other modes turn it off.
                switch (recording_mode)
                {
                    case RECORDING_MODE.NONE:
                        break;
                    case RECORDING_MODE.BASIC_TRAINING:
                    case RECORDING_MODE.TORQUE_360:
                        m_check_auto_pause = false;
                        break;
                    case RECORDING_MODE.RIDE:
                        {
                            var cfg_ride = CfgDataMgr.Instance.CfgRide;

                            m_check_auto_pause = cfg_ride.AutoPause.auto_pause_enabled && cfg_ride.AutoPause.when_stoped_enabled;

                            // Clears any auto-pause left from an earlier ride, so the new session
                            // starts out recording.
                            m_is_auto_paused = false;
                        }
                        break;
                }

                // For example, RIDE yields 11 calculated measurements, TORQUE_360 yields 7,
                // BASIC_TRAINING yields 6, and NONE yields none.
                m_calculated_meas_list = CreateCalculatedMeasList(recording_mode, m_device_meas_list, m_meas_buffer_si);


                var cfgUserParam = new CUserParamCfg();
                // The user-unit buffer is derived from the new SI buffer, so both describe the
                // same parameters.
                m_meas_buffer_user = cfgUserParam.GetUserMeasBuffer(m_meas_buffer_si);

                m_recording_task_status = RECORDING_TASK_STATUS.START;

                // Clears the power-meter command throttle, so the first qualifying message of the
                // session sends its command without waiting.
                m_pwr_cmd_mode_sent = null;
                m_pwr_cmd_configure_fast = false;


                // Counts as a fresh calculation, so the first timer tick does not recalculate
                // before any data has arrived.
                m_time_last_CalculateMeas = DateTime.Now;

                m_start_time = DateTime.Now;

                // Enabled last, after every field is ready, because a tick reads most of them.
                m_refresh_timer.Enabled = true;

                SetDeviceStatus(RECORDING_TASK_STATUS.START);

                SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.START);
            }
            catch (Exception ex)
            {
                // Errors are shown on the UI thread, because commands may come from other threads.
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarningAsync(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        public void CmdStop()
        {
            try
            {
                Monitor.Enter(this);

                if (m_recording_task_status == RECORDING_TASK_STATUS.STOP)
                {
                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.STOP);
                    return;
                }

                // The timer stops first so no tick can write a record between the footer and the
                // file close.
                m_refresh_timer.Enabled = false;

                // Devices are told about STOP before the footer is computed.
                SetDeviceStatus(RECORDING_TASK_STATUS.STOP);

                // Set before the footer is written. From here on, device callbacks return early,
                // while forced saves such as the footer still go to the files.
                m_recording_task_status = RECORDING_TASK_STATUS.STOP;

                // Files exist only if CmdSaving ran. A session stopped from START just
                // disconnects.
                if (m_list_recording_files != null)
                {
                    // Forced save, so the footer is written even though the status is now STOP or
                    // the session was paused.
                    CalculateMeas(RECORDING_FILE_EVENT.FOOTER, true);

                    // Closes the files and records the session in history. Clearing the list
                    // afterwards stops any later CalculateMeas from writing to them.
                    CloseRecordingFile(m_recording_mode, m_list_recording_files);
                    m_list_recording_files = null;
                }

                // Device disconnection happens only after the files are closed, so the footer
                // still sees the last device values. The lock is let go meanwhile: a device
                // callback waiting for it inside its driver's lock then sees STOP and returns.
                Monitor.Exit(this);
                try { DeviceConnectionMgr.Instance.StopConnectiontToAllDevices(); }
                finally { Monitor.Enter(this); }

                // Unsubscribed only after disconnection, so the disconnect events can still detach
                // the per-device data handlers.
                DeviceConnectionMgr.Instance.EventDeviceConnectionStatus -= OnEventDeviceConnectionStatus;

                SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.STOP);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarningAsync(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        //--------------------------------------------------------------------------------------
        public void CmdSaving()
        {
            try
            {
                Monitor.Enter(this);

                // Saving can only begin from START. Requests made while saving, paused or stopped
                // only receive a reply.
                if (m_recording_task_status != RECORDING_TASK_STATUS.START)
                {
                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.SAVING);
                    return;
                }

                // Devices switch to SAVING before the files open and the header is written.
                SetDeviceStatus(RECORDING_TASK_STATUS.SAVING);

                // For example, BASIC_TRAINING and RIDE produce one .fit file, TORQUE_360 produces
                // one .csv file, and NONE produces an empty list.
                m_list_recording_files = CreateRecordingFiles(m_recording_mode);

                // The header is computed and forced to the files while the status is still START,
                // before periodic records begin.
                CalculateMeas(RECORDING_FILE_EVENT.HEADER, true);

                // Changed only after the header, so the timer, which is blocked on this lock until
                // now, never writes a record ahead of it.
                m_recording_task_status = RECORDING_TASK_STATUS.SAVING;

                SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.SAVING);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarningAsync(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        public void CmdPause()
        {
            try
            {
                Monitor.Enter(this);

                // A pause is accepted only while saving.
                if (m_recording_task_status != RECORDING_TASK_STATUS.SAVING)
                {
                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.PAUSE);
                    return;
                }

                // When auto-pause has already paused the devices, they are left as they are, so
                // only the task status changes.
                if (!m_check_auto_pause || !m_is_auto_paused)
                    SetDeviceStatus(RECORDING_TASK_STATUS.PAUSED);

                m_recording_task_status = RECORDING_TASK_STATUS.PAUSED;

                // Devices are paused as well as the task. CmdContinue resumes them.
                DeviceConnectionMgr.Instance.PauseConnectiontToAllDevices();

                SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.PAUSE);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarningAsync(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        public void CmdContinue()
        {
            try
            {
                Monitor.Enter(this);

                // Continue is accepted only from PAUSED.
                if (m_recording_task_status != RECORDING_TASK_STATUS.PAUSED)
                {
                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.CONTINUE);
                    return;
                }

                // If the rider is still stopped under auto-pause, the devices stay PAUSED. The
                // timer switches them to SAVING once speed rises.
                if (!m_check_auto_pause || !m_is_auto_paused)
                    SetDeviceStatus(RECORDING_TASK_STATUS.SAVING);

                m_recording_task_status = RECORDING_TASK_STATUS.SAVING;

                // Resumes the device connections paused by CmdPause.
                DeviceConnectionMgr.Instance.ContinueConnectiontToAllDevices();

                SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.CONTINUE);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarningAsync(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        public void CmdLap()
        {
            try
            {
                Monitor.Enter(this);

                // Laps count only while files are open. In other states the method returns without
                // sending a response, unlike the other commands.
                if (m_recording_task_status != RECORDING_TASK_STATUS.SAVING &&
                    m_recording_task_status != RECORDING_TASK_STATUS.PAUSED)
                {
                    return;
                }

                // NewLap may ignore the request if it comes too soon after the previous lap. The
                // response is sent either way.
                NewLap();

                SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.LAP);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarningAsync(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        public void CmdRequireTaskStatus()
        {
            // Takes no lock. It only publishes a response message tagged REQUIRE_TASK_STATUS.
            SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.REQUIRE_TASK_STATUS);
        }
        //--------------------------------------------------------------------------------------
        public bool IsStoped()
        {
            // Reads the status without taking the lock.
            if (m_recording_task_status == RECORDING_TASK_STATUS.STOP)
                return true;
            return false;
        }
        //--------------------------------------------------------------------------------------
        private RecordingTask()
        {
            // A new timer instance per task, so its interval and tick handler belong to this
            // object alone.
            m_refresh_timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
            m_refresh_timer.Enabled = false;
            // One tick per second. The auto-pause speed samples and the 0.9 s recalculation
            // threshold below assume this rate.
            m_refresh_timer.Interval = 1000;
            // The handler is attached once here. CmdStart and CmdStop only toggle Enabled.
            m_refresh_timer.Tick += refresh_timer_elapsed;
        }
        //--------------------------------------------------------------------------------------
        private void refresh_timer_elapsed(object o, EventArgs e)
        {
            try
            {
                Monitor.Enter(this);

                // One timestamp is used for the whole tick, so the speed sample, the timeout
                // checks and the recalculation threshold all agree.
                var now = DateTime.Now;

                // Auto-pause is a hysteresis between two speeds: it pauses at or below
                // AUTO_PAUSE_SPEED_STOP and resumes at or above AUTO_PAUSE_SPEED_START.
                if (m_check_auto_pause)
                {
                    // Seconds since CmdStart, used as the sample position in the moving average.
                    var sec = (now - m_start_time).TotalSeconds;

                    if (m_device_meas_gps != null)
                    {
                        // A GPS reading without a speed adds no sample. The average then uses
                        // whatever samples are already stored.
                        var gps_meas = m_device_meas_gps.GPS_Meas_GetCopy();
                        if (gps_meas != null)
                        {
                            if (gps_meas.speed_mps != null)
                            {
                                m_speed_avg_buff.SetValue(sec, gps_meas.speed_mps.Value);
                            }
                        }
                    }

                    // A null average, for example with no samples yet, leaves the auto-pause state
                    // unchanged.
                    var speed_avg = m_speed_avg_buff.GetAvg(CGlobal.AUTO_PAUSE_TIME_AVG);
                    if (speed_avg != null)
                    {
                        if (!m_is_auto_paused)
                        {
                            // Stopped: the flag is set, and the device status changes only if the
                            // user has not already paused.
                            if (speed_avg.Value <= CGlobal.AUTO_PAUSE_SPEED_STOP)
                            {
                                // --- PARA 
                                m_is_auto_paused = true;

                                if (m_recording_task_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    SetDeviceStatus(RECORDING_TASK_STATUS.PAUSED);

                                    // Sends a SAVING response so listeners refresh after an
                                    // auto-pause change, even though no command was issued.
                                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.SAVING);
                                }
                            }
                        }
                        else
                        {
                            // Moving again: the flag clears, and devices return to SAVING only if
                            // the task is still saving rather than user-paused.
                            if (speed_avg.Value >= CGlobal.AUTO_PAUSE_SPEED_START)
                            {
                                // --- INICIA 
                                m_is_auto_paused = false;

                                if (m_recording_task_status == RECORDING_TASK_STATUS.SAVING)
                                {
                                    SetDeviceStatus(RECORDING_TASK_STATUS.SAVING);

                                    SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD.SAVING);
                                }
                            }
                        }
                    }
                }

                // A device that has never sent data has no LastMsgReceived and is never timed out.
                // A stale one is flagged and reported again on every tick until data resumes.
                foreach (var meas_device in m_device_meas_list)
                {
                    var last_msg_received = meas_device.LastMsgReceived;
                    if (last_msg_received != null)
                    {
                        if ((now - last_msg_received.Value).TotalSeconds > CGlobal.DEVICE_TIMEOUT_SEC)
                        {
                            meas_device.IsDeviceOnFail = true;

                            SendDeviceFailedMessage(meas_device.DeviceName);
                        }
                    }
                }

                // In RIDE, records are computed on every tick while saving, rather than on device
                // events.
                if (m_recording_task_status == RECORDING_TASK_STATUS.SAVING && m_recording_mode == RECORDING_MODE.RIDE)
                {
                    CalculateMeas(RECORDING_FILE_EVENT.RECORD, false);
                }


                // A fallback for ticks without recent device-driven calculations. Right after the
                // RIDE call above, the gap is near zero, so this does not run twice.
                if (m_time_last_CalculateMeas != null)
                {
                    // For example, if the last calculation was 0.8 s ago because of a heart-rate
                    // event, this tick skips it. If it was 1.2 s ago, the tick recalculates.
                    if ((now - m_time_last_CalculateMeas.Value).TotalSeconds >= 0.9)
                    {
                        CalculateMeas(RECORDING_FILE_EVENT.RECORD, false);
                    }
                }


            }
            catch (Exception ex)
            {
                // The timer is turned off on any error, so a repeating fault shows one warning
                // instead of one every second.
                m_refresh_timer.Enabled = false;

                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        private void OnEventDeviceConnectionStatus(object sender, DEVICE_NAME device_name, string user_device_name, bool is_connected)
        {
            try
            {
                // Runs without the task lock and forwards every connect or disconnect event before
                // wiring the handlers.
                SendDeviceConnectedMessage(device_name, user_device_name, is_connected);

                // Data handlers are attached on connect and detached on disconnect. This way each
                // connected device feeds this task, and no handler is left on a dropped device.
                switch (device_name)
                {
                    case DEVICE_NAME.HEART_RATE:
                        {
                            var hrDevice = DeviceConnectionMgr.Instance.HeartRateDevice;
                            if (hrDevice != null)
                            {
                                if (is_connected)
                                    hrDevice.ev_hr_msg += Onev_hr_msg;
                                else
                                    hrDevice.ev_hr_msg -= Onev_hr_msg;
                            }
                        }
                        break;
                    case DEVICE_NAME.POWER_METER:
                        {
                            var pwrDevice = DeviceConnectionMgr.Instance.PowerMeterDevice;
                            if (pwrDevice != null)
                            {
                                if (is_connected)
                                    pwrDevice.ev_ant_msg += Onev_ant_msg;
                                else
                                    pwrDevice.ev_ant_msg -= Onev_ant_msg;
                            }
                        }
                        break;
                    case DEVICE_NAME.GPS:
                        {
                            var gpsDevice = DeviceConnectionMgr.Instance.GpsDevice;
                            if (gpsDevice != null)
                            {
                                if (is_connected)
                                    gpsDevice.PositionChanged += Onev_gps_PositionChanged;
                                else
                                    gpsDevice.PositionChanged -= Onev_gps_PositionChanged;
                            }
                        }
                        break;
                    // Barometer altitude goes to Onev_barometer_AltitudeChanged, which passes it
                    // into the GPS measurement object.
                    case DEVICE_NAME.BARO_METER:
                        {
                            var baroMeterDevice = DeviceConnectionMgr.Instance.BaroMeterDevice;
                            if (baroMeterDevice != null)
                            {
                                if (is_connected)
                                    baroMeterDevice.AltitudeChanged += Onev_barometer_AltitudeChanged;
                                else
                                    baroMeterDevice.AltitudeChanged -= Onev_barometer_AltitudeChanged;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(null, ex, false);
                });
            }
        }
        //--------------------------------------------------------------------------------------
        private void Onev_ant_msg(ANT_MSG msg)
        {
            try
            {
                // Power meter messages come from the driver's thread. The lock keeps them from
                // running at the same time as ticks and commands.
                Monitor.Enter(this);

                // Messages that arrive after CmdStop has set STOP are dropped.
                if (m_recording_task_status == RECORDING_TASK_STATUS.STOP)
                    return;

                // A data-received message goes out only when the measurement object reports that
                // it accepted the message.
                if (m_device_meas_pwr != null)
                {
                    if (m_device_meas_pwr.OnMsgReceived(msg))
                    {
                        SendDeviceDataReceivedMessage(DEVICE_NAME.POWER_METER);
                    }
                }

                // In BASIC_TRAINING and TORQUE_360, each power or heart-rate message triggers a
                // recalculation. RIDE relies on the timer instead.
                if (m_recording_mode == RECORDING_MODE.BASIC_TRAINING || m_recording_mode == RECORDING_MODE.TORQUE_360)
                    CalculateMeas(RECORDING_FILE_EVENT.RECORD, false);


                // In TORQUE_360, ANT_MSG_10 and ANT_MSG_13 messages trigger the raw-data setup
                // sequence. In other modes, F2, F3 and F4 messages trigger a stop-raw-data
                // command.
                if (m_recording_mode == RECORDING_MODE.TORQUE_360)
                {
                    if (msg is ANT_MSG_10 || msg is ANT_MSG_13)
                    {
                        m_pwr_cmd_configure_fast = false;

                        try
                        {
                            // Throttled: for example, qualifying messages at 0 s, 1 s and 3.5 s
                            // send commands only at 0 s and 3.5 s.
                            if (m_pwr_cmd_mode_sent == null || (DateTime.Now - m_pwr_cmd_mode_sent.Value).TotalSeconds > 3)
                            {
                                m_pwr_cmd_mode_sent = DateTime.Now;

                                // The channel IDs are read from the Torque360Id configuration. Any
                                // that are null are replaced by IdMeasNone below, so every command
                                // gets a value.
                                byte? fastdata1 = DeviceMeas_PWR.Torque360Id.IdAngle;
                                byte? fastdata2 = DeviceMeas_PWR.Torque360Id.IdTorque;
                                byte? slowdata1 = DeviceMeas_PWR.Torque360Id.IdPower;
                                byte? slowdata2 = DeviceMeas_PWR.Torque360Id.IdCadence;
                                byte? slowdata3 = DeviceMeas_PWR.Torque360Id.IdOca;
                                byte? slowdata4 = DeviceMeas_PWR.Torque360Id.IdBalanceRight;

                                if (fastdata1 == null)
                                    fastdata1 = DeviceMeas_PWR.IdMeasNone;
                                if (fastdata2 == null)
                                    fastdata2 = DeviceMeas_PWR.IdMeasNone;

                                if (slowdata1 == null)
                                    slowdata1 = DeviceMeas_PWR.IdMeasNone;
                                if (slowdata2 == null)
                                    slowdata2 = DeviceMeas_PWR.IdMeasNone;
                                if (slowdata3 == null)
                                    slowdata3 = DeviceMeas_PWR.IdMeasNone;
                                if (slowdata4 == null)
                                    slowdata4 = DeviceMeas_PWR.IdMeasNone;

                                // The device reference is captured now. The commands then run on a
                                // pool thread outside this lock, so the message handler is not
                                // held up by the delays.
                                var pwr_device = DeviceConnectionMgr.Instance.PowerMeterDevice;

                                // The task is not awaited. Any exception inside it is swallowed,
                                // so a failed setup is simply tried again after the next
                                // qualifying message more than 3 s later.
                                var task = System.Threading.Tasks.Task.Run(() =>
                                {
                                    try
                                    {
                                        // Each setup pair is sent twice, with 250 ms gaps, and raw
                                        // data is started 500 ms after the last setup.
                                        System.Threading.Tasks.Task.Delay(250).Wait(); pwr_device.CmdSetupRawData1(null, fastdata1.Value, fastdata2.Value, slowdata1.Value, slowdata2.Value);
                                        System.Threading.Tasks.Task.Delay(250).Wait(); pwr_device.CmdSetupRawData2(null, slowdata1.Value, slowdata2.Value, slowdata3.Value, slowdata4.Value);

                                        System.Threading.Tasks.Task.Delay(250).Wait(); pwr_device.CmdSetupRawData1(null, fastdata1.Value, fastdata2.Value, slowdata1.Value, slowdata2.Value);
                                        System.Threading.Tasks.Task.Delay(250).Wait(); pwr_device.CmdSetupRawData2(null, slowdata1.Value, slowdata2.Value, slowdata3.Value, slowdata4.Value);

                                        System.Threading.Tasks.Task.Delay(500).Wait(); pwr_device.CmdStartRawData(null, CGlobal.PWR_FREQ_ADVACED_transmission_duration_min, CGlobal.PWR_FREQ_ADVACED_rate_fastdata_samplespersec, CGlobal.PWR_FREQ_ADVACED_rate_slowdata_samplespersec, false);
                                    }
                                    catch (Exception) { }
                                });
                            }
                        }
                        catch (Exception) { }
                    }
                }

                else
                {
                    // Outside TORQUE_360, these raw-data messages cause a stop command, with the
                    // same 3-second throttle as the setup sequence.
                    if (msg is ANT_MSG_F2 || msg is ANT_MSG_F3 || msg is ANT_MSG_F4)
                    {
                        try
                        {
                            if (m_pwr_cmd_mode_sent == null || (DateTime.Now - m_pwr_cmd_mode_sent.Value).TotalSeconds > 3)
                            {
                                m_pwr_cmd_mode_sent = DateTime.Now;
                                // Sent inside the handler while holding the lock. A null
                                // PowerMeterDevice throws here and is swallowed by the surrounding
                                // catch.
                                DeviceConnectionMgr.Instance.PowerMeterDevice.CmdStopRawData(null);
                            }
                        }
                        catch (Exception) { }
                    }
                }


            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        private void Onev_hr_msg(HEART_RATE_MSG msg)
        {
            try
            {
                // Heart-rate messages follow the same pattern as power messages: lock, drop after
                // STOP, update the measurement object, then maybe recalculate.
                Monitor.Enter(this);

                if (m_recording_task_status == RECORDING_TASK_STATUS.STOP)
                    return;

                // In NONE mode the heart-rate measurement object is null, so messages are ignored.
                if (m_device_meas_hr != null)
                {
                    if (m_device_meas_hr.OnMsgReceived(msg))
                    {
                        SendDeviceDataReceivedMessage(DEVICE_NAME.HEART_RATE);
                    }
                }

                if (m_recording_mode == RECORDING_MODE.BASIC_TRAINING || m_recording_mode == RECORDING_MODE.TORQUE_360)
                    CalculateMeas(RECORDING_FILE_EVENT.RECORD, false);


            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        private void Onev_gps_PositionChanged(object sender, PositionEventArgs e)
        {
            try
            {
                Monitor.Enter(this);

                if (m_recording_task_status == RECORDING_TASK_STATUS.STOP)
                    return;


                // GPS positions only update the measurement object here. In RIDE, the timer's
                // auto-pause reads this object and drives recalculation.
                if (m_device_meas_gps != null)
                {
                    if (m_device_meas_gps.OnMsgReceived(e.Position))
                     {
                        SendDeviceDataReceivedMessage(DEVICE_NAME.GPS);
                    }
                }

                // This recalculation applies only to BASIC_TRAINING and TORQUE_360, which do not
                // subscribe to GPS. In RIDE the timer handles recalculation.
                if (m_recording_mode == RECORDING_MODE.BASIC_TRAINING || m_recording_mode == RECORDING_MODE.TORQUE_360)
                    CalculateMeas(RECORDING_FILE_EVENT.RECORD, false);

            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        private void Onev_barometer_AltitudeChanged(object sender, AltitudeEventArgs e)
        {
            try
            {
                Monitor.Enter(this);

                if (m_recording_task_status == RECORDING_TASK_STATUS.STOP)
                    return;

                // Altitude is stored in the GPS measurement object, so when there is no GPS
                // object, as outside RIDE, barometer readings are dropped.
                if (m_device_meas_gps != null)
                {
                    // No data-received message is sent for the barometer.
                    m_device_meas_gps.OnAltitudeMsgReceived(e);
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserWindows.ShowWarning(null, ex, false);
                });
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
        //--------------------------------------------------------------------------------------
        private void SetDeviceStatus(RECORDING_TASK_STATUS device_status)
        {
            // Broadcasts the phase to every active measurement object. Callers pass PAUSED under
            // auto-pause even while the task itself is SAVING.
            foreach (var meas_device in m_device_meas_list)
                meas_device.DeviceStatus = device_status;
        }
        //--------------------------------------------------------------------------------------
        private void NewLap()
        {
            // Drops a lap requested within 2 seconds of the last one. For example, laps at 10.0 s
            // and 11.5 s keep only the first, while a lap at 12.0 s is accepted.
            if (m_last_newlap != null)
            {
                if ((DateTime.Now - m_last_newlap.Value).TotalSeconds < 2)
                {
                    // SALTA (no se permiten muchas marcas de VUELTA seguidas) 
                    return;
                }
            }

            // Stored before the save, so a failing save still counts toward the 2-second limit.
            m_last_newlap = DateTime.Now;


            // The LAP record is forced to the files, so it is written even while paused or
            // auto-paused.
            CalculateMeas(RECORDING_FILE_EVENT.LAP, true);

            // Lap counters reset after the LAP record is saved, so the record holds the values of
            // the lap that just ended.
            foreach (var calculated_meas in m_calculated_meas_list)
                calculated_meas.Lap();
        }

        //--------------------------------------------------------------------------------------
        private void CalculateMeas(RECORDING_FILE_EVENT recording_file_event, bool force_file_save)
        {
            // Clears the SI buffer, so every value comes from this calculation. The calculated
            // measurements refill it in table order.
            m_meas_buffer_si.ResetAllValues();

            // Each calculated measurement writes into m_meas_buffer_si, the buffer it was
            // constructed with in CmdStart.
            foreach (var calculated_meas in m_calculated_meas_list)
                calculated_meas.Calculate();

            // The header gets TIME_START and the footer gets start time plus maxima. These are
            // added before conversion, so the user buffer includes them.
            if (recording_file_event == RECORDING_FILE_EVENT.HEADER)
                Header_AddExtraParam(m_meas_buffer_si);

            if (recording_file_event == RECORDING_FILE_EVENT.FOOTER)
                Footer_AddExtraParam(m_meas_buffer_si);

            // The user buffer is refreshed from the SI buffer on every call, whether or not
            // anything is saved.
            m_meas_buffer_user.ConvertValueFrom(m_meas_buffer_si);

            // With no open files, as in START, the result is only published.
            if (m_list_recording_files != null)
            {
                bool save_files = false;

                // Forced saves (header, lap, footer) are always written. Periodic records are
                // written only while SAVING and not auto-paused.
                if (force_file_save)
                {
                    save_files = true;
                }
                else
                {
                    if (m_recording_task_status == RECORDING_TASK_STATUS.SAVING)
                    {
                        if (!m_check_auto_pause || !m_is_auto_paused)
                            save_files = true;
                    }
                }

                if (save_files)
                {
                    // Every file receives both buffers, so each format can pick SI or user units.
                    foreach (var recording_file in m_list_recording_files)
                        recording_file.SaveMeasurements(recording_file_event, m_meas_buffer_si, m_meas_buffer_user);
                }
            }

            // The published buffer is a fresh copy. The message is sent from a pool thread, while
            // this method overwrites m_meas_buffer_user on the next call.
            var meas_buffer_copy = new Meas_Buffer();
            meas_buffer_copy.CopyFrom(m_meas_buffer_user);
            SendRecordingTaskDataUpdatedMessage(meas_buffer_copy);


            // Stored last, so the timer's 0.9 s check measures from the end of this calculation.
            m_time_last_CalculateMeas = DateTime.Now;
        }
        //--------------------------------------------------------------------------------------
        private void SendDeviceConnectedMessage(DEVICE_NAME DeviceName, string UserDeviceName, bool IsConnected)
        {
            // Publishes on a pool thread, so subscribers do not run under the task lock or on the
            // device thread. Separate calls may therefore arrive out of order.
            var mn_task = System.Threading.Tasks.Task.Run(() =>
            {
                var message = new DeviceConnectedMessage()
                {
                    DeviceName = DeviceName,
                    UserDeviceName = UserDeviceName,
                    IsConnected = IsConnected,
                };

                // The message name string must match what subscribers register for. The other Send
                // helpers below follow the same pattern with their own names.
                MessagingCenter.Send<DeviceConnectedMessage>(message, "DeviceConnectedMessage");
            });
        }
        //--------------------------------------------------------------------------------------
        private void SendDeviceDataReceivedMessage(DEVICE_NAME DeviceName)
        {
            var mn_task = System.Threading.Tasks.Task.Run(() =>
            {
                var message = new DeviceDataReceivedMessage()
                {
                    DeviceName = DeviceName,
                };

                MessagingCenter.Send<DeviceDataReceivedMessage>(message, "DeviceDataReceivedMessage");
            });
        }
        //--------------------------------------------------------------------------------------
        private void SendDeviceFailedMessage(DEVICE_NAME DeviceName)
        {
            var mn_task = System.Threading.Tasks.Task.Run(() =>
            {
                var message = new DeviceFailedMessage()
                {
                    DeviceName = DeviceName,
                };

                MessagingCenter.Send<DeviceFailedMessage>(message, "DeviceFailedMessage");
            });
        }
        //--------------------------------------------------------------------------------------
        private void SendRecordingTaskCmdResponseMessage(RECORDING_TASK_CMD RecordingTaskCmdResponse)
        {
            var mn_task = System.Threading.Tasks.Task.Run(() =>
            {
                var message = new RecordingTaskCmdResponseMessage()
                {
                    RecordingTaskCmdResponse = RecordingTaskCmdResponse,
                };

                MessagingCenter.Send<RecordingTaskCmdResponseMessage>(message, "RecordingTaskCmdResponseMessage");
            });
        }
        //--------------------------------------------------------------------------------------
        private void SendRecordingTaskDataUpdatedMessage(Meas_Buffer UserMeasBuffer)
        {
            var mn_task = System.Threading.Tasks.Task.Run(() =>
            {
                var message = new RecordingTaskDataUpdatedMessage()
                {
                    UserMeasBuffer = UserMeasBuffer,
                };

                MessagingCenter.Send<RecordingTaskDataUpdatedMessage>(message, "RecordingTaskDataUpdatedMessage");
            });
        }

        //--------------------------------------------------------------------------------------
        private List<IRecordingFile_SaveEvents> CreateRecordingFiles(RECORDING_MODE recording_mode)
        {
            var aux_list = new List<IRecordingFile_SaveEvents>();


            // Creates the base directory if it is missing, so the files below can be created
            // inside it.
            string baseDir = CGlobal.AppBaseDir();
            var device_directory = DependencyService.Get<IDirectory>(DependencyFetchTarget.GlobalInstance);
            if (!device_directory.DirectoryExists(baseDir))
                device_directory.DirectoryCreate(baseDir);


            // NONE matches no case, so both flags stay false and an empty list is returned.
            string str_mode = "";
            string filename = "";
            string file_type = "";
            bool save_csv = false;
            bool save_fit = false;

            // Each mode writes exactly one format: FIT for BASIC_TRAINING and RIDE, CSV for
            // TORQUE_360.
            switch (recording_mode)
            {
                case RECORDING_MODE.BASIC_TRAINING:
                    str_mode = "BASIC";
                    save_csv = false;
                    save_fit = true;
                    break;
                case RECORDING_MODE.TORQUE_360:
                    str_mode = "T360";
                    save_csv = true;
                    save_fit = false;
                    break;
                case RECORDING_MODE.RIDE:
                    str_mode = "RIDE";
                    save_csv = false;
                    save_fit = true;
                    break;
            }

            if (save_csv)
            {
                file_type = ".csv";
                // The name is the local start time in yyyyMMdd_HHmmss form, then an underscore and
                // the mode tag, for example a name ending in _T360.csv.
                filename = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + str_mode + file_type;
                var rec_file = new RecordingFile_SaveEvents_csv(System.IO.Path.Combine(baseDir, filename));
                aux_list.Add(rec_file);
            }

            // The FIT name takes its own timestamp, so if both formats were ever enabled the two
            // names could differ by a second.
            if (save_fit)
            {
                file_type = ".fit";
                filename = DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + str_mode + file_type;
                var rec_file = new RecordingFile_SaveEvents_fit(System.IO.Path.Combine(baseDir, filename));
                aux_list.Add(rec_file);
            }

            // The caller stores this list in m_list_recording_files.
            return aux_list;
        }
        //--------------------------------------------------------------------------------------
        private void CloseRecordingFile(RECORDING_MODE recording_mode, List<IRecordingFile_SaveEvents> list_recording_files)
        {
            // Closes each file and then adds one history entry for the whole session.
            if (list_recording_files != null)
            {
                var cfg_history = CfgDataMgr.Instance.CfgHistory;

                // One history item per session, holding the name and type of every file.
                var cfg_history_file_item = new CfgDataMgr.Cfg_History_File_Item();

                // Each file is closed before its footer buffer is read for the summary.
                foreach (var recording_file in list_recording_files)
                {
                    recording_file.CloseFile();

                    // Reduces the footer to the training-summary parameters.
                    var training_summary = Footer_CalculateTrainigSummary(recording_file.Footer_MeasBuffer_si);


                    var cfg_history_file_data = new CfgDataMgr.Cfg_History_File_Item.Cfg_History_File_Data();

                    cfg_history_file_data.file_name = recording_file.FileName;
                    cfg_history_file_data.file_type = recording_file.FileType;

                    cfg_history_file_item.files.Add(cfg_history_file_data);


                    // The mode and summary are set on every pass, so with more than one file the
                    // last file's summary is the one kept.
                    cfg_history_file_item.recording_mode = recording_mode;

                    // The summary's items are kept in SI units. Conversion for display is done
                    // elsewhere.
                    cfg_history_file_item.param_values_si = training_summary.ListItems;
                }


                // The entry is appended to the history list and written back through the
                // CfgHistory property.
                cfg_history.HistoryFiles.list_files.Add(cfg_history_file_item);
                CfgDataMgr.Instance.CfgHistory = cfg_history;
            }
        }
        //--------------------------------------------------------------------------------------


        //--------------------------------------------------------------------------------------
        private void Header_AddExtraParam(Meas_Buffer meas_buffer_si)
        {
            // Adds the session start time to the header record.
            var list_aux = new List<CParamValue>();

            if (m_device_meas_timer != null)
            {
                var timer_meas = m_device_meas_timer.TIMER_Meas_GetCopy();

                if (timer_meas != null)
                {
                    var time_start = new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE, 1);
                    time_start.Value1 = timer_meas.time_start;
                    list_aux.Add(time_start);
                }
            }

            // --- Insert extra measurements ---
            foreach (var item in list_aux)
            {
                // Uses Add when the name is missing and Replace when it exists, so the parameter
                // is never added twice.
                if (!meas_buffer_si.Exist(item.ParamName))
                {
                    meas_buffer_si.Add(item.ParamName, item, false);
                }
                else
                {
                    meas_buffer_si.Replace(item.ParamName, item);
                }
            }
        }
        //--------------------------------------------------------------------------------------
        private void Footer_AddExtraParam(Meas_Buffer meas_buffer_si)
        {
            // Footer extras: start time, maximum power, maximum cadence and maximum speed. Each is
            // added only when its device measurement exists and returns a copy.
            var list_aux = new List<CParamValue>();

            if (m_device_meas_timer != null)
            {
                var timer_meas = m_device_meas_timer.TIMER_Meas_GetCopy();

                if (timer_meas != null)
                {
                    var time_start = new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE, 1);
                    time_start.Value1 = timer_meas.time_start;
                    list_aux.Add(time_start);
                }
            }

            // Power and cadence maxima are read from separate copies of the power measurements.
            if (m_device_meas_pwr != null)
            {
                var pwr_meas = m_device_meas_pwr.PWR_Meas_GetCopy();

                if (pwr_meas != null)
                {
                    var power_max_w = new CParamValueDouble(ID_PARAM_NAME.POWER_MAX, ID_PARAM_UNIT.WATTS, 1);
                    power_max_w.Value1 = pwr_meas.power_w_max;
                    list_aux.Add(power_max_w);
                }
            }

            if (m_device_meas_pwr != null)
            {
                var pwr_meas = m_device_meas_pwr.PWR_Meas_GetCopy();

                if (pwr_meas != null)
                {
                    var cadence_max_rpm = new CParamValueDouble(ID_PARAM_NAME.CADENCE_MAX, ID_PARAM_UNIT.REVOLUTIONS_PER_MINUTE, 1);
                    cadence_max_rpm.Value1 = pwr_meas.cadence_rpm_max;
                    list_aux.Add(cadence_max_rpm);
                }
            }

            // Maximum speed comes from GPS, so it appears only in RIDE sessions.
            if (m_device_meas_gps != null)
            {
                var gps_meas = m_device_meas_gps.GPS_Meas_GetCopy();

                if (gps_meas != null)
                {
                    var speed_max_mps = new CParamValueDouble(ID_PARAM_NAME.SPEED_MAX, ID_PARAM_UNIT.METRES_PER_SECOND, 1);
                    speed_max_mps.Value1 = gps_meas.speed_mps_max;
                    list_aux.Add(speed_max_mps);
                }
            }



            // --- Insert extra measurements ---
            foreach (var item in list_aux)
            {
                // Same add-or-replace rule as in the header, so these extras take priority over
                // any value a calculated measurement wrote under the same name.
                if (!meas_buffer_si.Exist(item.ParamName))
                {
                    meas_buffer_si.Add(item.ParamName, item, false);
                }
                else
                {
                    meas_buffer_si.Replace(item.ParamName, item);
                }
            }
        }


        //--------------------------------------------------------------------------------------
        //--- TRAINING SUMMARY --------------------------------------------------
        //--------------------------------------------------------------------------------------
        public static Meas_Buffer Footer_CalculateTrainigSummary(Meas_Buffer footer_meas_buffer_si)
        {
            // Builds a new buffer containing only the training-summary parameters found in the
            // footer. Missing ones are skipped rather than added empty.
            Meas_Buffer result = new Meas_Buffer();


            // --------------------------------------------
            // LAPS, TOTALS, PARTIALS 
            // --------------------------------------------

            var te_params = frm_training_summary.GetTrainingSummaryParams();
            // The output keeps the order of the summary parameter list, not the order of the
            // footer buffer.
            foreach (var param_name in te_params)
            {
                // A null result means the footer lacks that parameter, so it is left out of the
                // summary.
                var item = footer_meas_buffer_si.Get(param_name, false);
                if (item != null)
                    result.Add(param_name, item, false);
            }

            // --------------------------------------------
            return result;
        }

        //--------------------------------------------------------------------------------------
        //--- CALCULATED MEAS -------------------------------------------
        //--------------------------------------------------------------------------------------
        class CFG_CALCULATED_MEAS
        {
            /// <summary>
            /// Fully qualified type name, resolved with Type.GetType at session start.
            /// </summary>
            public string class_name;

            public bool basic_training;
            public bool torque_360;
            public bool ride;

            public CFG_CALCULATED_MEAS(string class_name, bool basic_training, bool torque_360, bool ride)
            {
                this.class_name = class_name;
                this.basic_training = basic_training;
                this.torque_360 = torque_360;
                this.ride = ride;
            }
        }
        /// <summary>
        /// The table that picks calculated measurements for each mode. Entries are created and run
        /// in this order. Every listed type must implement ICalculatedMeas and have a constructor
        /// taking (List&lt;IDeviceMeas&gt;, Meas_Buffer).
        /// </summary>
        static CFG_CALCULATED_MEAS[] m_cfg_calculated_meas_list =
        {
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Aux_ride", basic_training:false, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Aux_t360", basic_training:false, torque_360: true, ride: false),

            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Cadence", basic_training:true, torque_360: true, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Calories", basic_training:true, torque_360: true, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Distance_ride", basic_training:false, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Elevation_ride", basic_training:false, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_General_ride", basic_training:false, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_HearRate_basic_ride", basic_training:true, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_HearRate_t360", basic_training:false, torque_360: true, ride: false),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_OCA", basic_training:true, torque_360: true, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Power_basic_ride", basic_training:true, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Power_t360", basic_training:false, torque_360: true, ride: false),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Speed_ride", basic_training:false, torque_360: false, ride: true),
            new CFG_CALCULATED_MEAS("UserSoftware.CalculatedMeas_Timer", basic_training:true, torque_360: true, ride: true),
        };

        //--------------------------------------------------------------------------------------
        private static List<ICalculatedMeas> CreateCalculatedMeasList(RECORDING_MODE recording_mode, List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer)
        {
            // Builds the calculated-measurement list for a mode. NONE matches no case, so the list
            // comes back empty.
            var list = new List<ICalculatedMeas>();

            // For example, TORQUE_360 selects Aux_t360, Cadence, Calories, HearRate_t360, OCA,
            // Power_t360 and Timer, in that order.
            foreach (var cfg_item in m_cfg_calculated_meas_list)
            {
                bool use_class = false;

                // Each entry has one flag per mode, and the flag for the current mode decides
                // whether the class is created.
                switch (recording_mode)
                {
                    case RECORDING_MODE.BASIC_TRAINING:
                        use_class = cfg_item.basic_training;
                        break;
                    case RECORDING_MODE.TORQUE_360:
                        use_class = cfg_item.torque_360;
                        break;
                    case RECORDING_MODE.RIDE:
                        use_class = cfg_item.ride;
                        break;
                }

                if (use_class)
                {
                    // A name that no longer resolves gives a null type, and CreateInstance then
                    // throws, which aborts CmdStart. A type that is not ICalculatedMeas yields
                    // null through as, and that null is added to the list.
                    var item = Activator.CreateInstance(Type.GetType(cfg_item.class_name), device_meas_list, meas_buffer) as ICalculatedMeas;
                    list.Add(item);
                }
            }

            // The list is stored in m_calculated_meas_list, and its objects write into the
            // meas_buffer they were given.
            return list;
        }
        //--------------------------------------------------------------------------------------
    }
}
