/*
 * Keeps one shared manager that opens an ANT+ or Bluetooth link to a power meter, tracks its
 * connection status and working mode, and passes device traffic to the main form. Device callbacks
 * only append messages and log lines to two lists under lock(this). A WinForms refresh timer
 * drains the message list on the UI thread, switches the transmission frequency and working mode,
 * identifies the model and serial, and updates the form. A one-second log timer drains the log
 * list into a file. Initialize must run before Instance, and Ant_Connect is what attaches the
 * device events and starts the refresh timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Ixrora.SupportLib;
using TestSoftware;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Ant;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.BthDrv_Interfaces;
using Support;
using UserSoftware.Properties;
using System.IO;
using System.Text;
using Timer = System.Windows.Forms.Timer;

namespace UserSoftware
{
    /// <summary>
    /// Saves the ant connection status
    /// </summary>
    public class CConnectionStatusMgr
    {
        /// <summary>
        /// ANT+ connection status
        /// </summary>
        public enum CONNECTION_STATUS
        {
            /// <summary>
            /// Status moves forward as data arrives: Ant_Connect sets SEARCHING, the first refresh
            /// tick with data sets PWR_UNKNOWN, and CONNECTED_TO_INPOWER follows once both a model
            /// and a serial number are known; a disconnect event or a failed connect returns it to
            /// DISCONNECTED.
            /// </summary>
            DISCONNECTED = 0, //not connected to any power meter
            CONNECTED_SEARCHING_PWR = 1, //finding ant device
            CONNECTED_TO_PWR_UNKNOWN = 2, //ant connected, but not yet identified power meter device
            CONNECTED_TO_INPOWER = 3 //ant connected to a power meter device
        };

        /// <summary>
        /// Methods available for commiunication
        /// </summary>
        public enum CONNECTION_CommType
        {
            /// <summary>
            /// Ant_Connect builds an ANT device only for COMMTYPE_ANTPLUS; any other value takes
            /// the Bluetooth scan path.
            /// </summary>
            COMMTYPE_ANTPLUS = 0,
	        COMMTYPE_BLUETOOTH
        };

            /// <summary>
            /// Working mode
            /// </summary>
            private enum WORKING_MODE
        {
            /// <summary>
            /// The refresh tick sets STANDARD when an ANT_MSG_10 arrives and the expected rate is
            /// standard, sets ADVANCED when an F2/F3/F4 message arrives and the expected rate is
            /// not standard, and falls back to UNKNOWN while it asks the device to switch.
            /// </summary>
            UNKNOWN = 0, //when ant connects, it still not knows if is in standard o streaming mode
            STANDARD = 1,
            ADVANCED = 2
        };

        /// <summary>
        /// Each Initialize call replaces this reference with a new manager.
        /// </summary>
        private static CConnectionStatusMgr singleton; //this class only can be instatiated by "Initialize"
        private bool m_enablelog;
        private LogFile m_log_file;
        private IIxroraBikePowerMeter m_power_meter;
        /// <summary>
        /// Chooses the measurement configuration in UpdatePwrMeas; Ant_Connect resets it to UNKNOWN
        /// so the first identified model always counts as a change.
        /// </summary>
        private POWER_MODEL m_power_model;
        private Timer m_refresh_timer;
        private Timer m_log_timer;
        /// <summary>
        /// Filled by OnAntMsg from device callbacks and emptied by refresh_timer_Tick; both touch
        /// it only inside lock(this).
        /// </summary>
        private System.Collections.Generic.List<ANT_MSG> m_list_ant_msg = new System.Collections.Generic.List<ANT_MSG>();
        /// <summary>
        /// Filled by OnAntLog only when logging is on and emptied by log_timer_Tick, under the same
        /// lock as the message list.
        /// </summary>
        private System.Collections.Generic.List<string> m_list_log_msg = new System.Collections.Generic.List<string>();
        private CONNECTION_STATUS m_connection_status;
        /// <summary>
        /// Written only through UpdateStatus, so any status change made without a serial number
        /// clears it.
        /// </summary>
        private long? m_serial_number = null;
        private bool m_led_on;
        private WORKING_MODE m_working_mode;
        /// <summary>
        /// Rate asked for through Ant_SetRate; the refresh tick compares it with PWR_FREQ_STANDARD
        /// to decide whether to start or stop raw data.
        /// </summary>
        private UInt16 m_power_meter_exp_freq = CGlobal.PWR_FREQ_STANDARD;
        private bool m_show_toast_notifications;
        /// <summary>
        /// Start of the 10-second wait before the refresh tick resends an identification command.
        /// </summary>
        private DateTime m_datetime_last_cmd_get_id;

        /// <summary>
        /// Initializes the class
        /// </summary>
        /// <param name="power_model"></param>
        /// <param name="enablelog"></param>
        private CConnectionStatusMgr(POWER_MODEL power_model, bool enablelog)
        {
            m_power_model = power_model;
            m_enablelog = enablelog;

            // The file name holds the local date and time as yyyyMMdd_HHmmss, so each run writes
            // its own file in a folder named after the product inside My Documents.
            if (m_enablelog)
            {
                string filename = "Log_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
                string uri_log = Path.Combine(Path.Combine(OS.GetMyDocumentsDirectory(), CGlobal.GetVersionInfo().ProductName), filename);
                m_log_file = new LogFile(uri_log);
            }

            // UpdateStatus and UpdateWorkingMode touch the form only when MainForm is initialized,
            // so here they may just set the fields.
            UpdateStatus(CONNECTION_STATUS.DISCONNECTED);
            UpdateWorkingMode(WORKING_MODE.UNKNOWN);

            m_show_toast_notifications = true;

            // Stays disabled until Ant_Connect enables it; WinForms timer ticks run on the UI
            // thread, so the 1 ms interval means as often as the message loop allows.
            m_refresh_timer = new Timer();
            m_refresh_timer.Enabled = false;
            m_refresh_timer.Tick += new EventHandler(refresh_timer_Tick);
            m_refresh_timer.Interval = 1; //1ms

            m_log_timer = new Timer();
            // The log timer runs only when logging was asked for, matching the only case in which
            // a log file exists.
            m_log_timer.Enabled = m_enablelog;
            m_log_timer.Tick += new EventHandler(log_timer_Tick);
            m_log_timer.Interval = 1000; //1000ms

            // Loads the measurement configuration for the model passed to Initialize; unknown
            // models use the default branch.
            UpdatePwrMeas();
        }

        /// <summary>
        /// Initializes the instance
        /// </summary>
        public static void Initialize(POWER_MODEL power_model, bool enablelog = false)
        {
            singleton = new CConnectionStatusMgr(power_model, enablelog);
        }

        /// <summary>
        /// Singleton methods for easy access
        /// </summary>
        public static CConnectionStatusMgr Instance
        {
            get
            {
                // Throws until Initialize has been called once.
                if (singleton == null) throw new Exception("CConnectionStatusMgr not initialized");
                return singleton;
            }
        }

        /// <summary>
        /// Connects to ant+ power meter
        /// </summary>
        public void Ant_Connect(POWER_MODEL power_model, CONNECTION_CommType comm_type, uint serial_number_32bits, UInt16 rate_hz)
        {
            IxroraBikePowerMeter_AntDev antd = null;
            IxroraBikePowerMeter_BthDev bth = null;
            IBthDevice bth_dev = null;

            try
            {
                // The timer is stopped first so a tick cannot use m_power_meter while it is being
                // replaced.
                m_refresh_timer.Enabled = false;
                // An open link is closed with the full reset and teardown before a new device is
                // built.
                if (m_power_meter != null && m_power_meter.IsConnected())
                {
                    Ant_Disconnect();
                }

                if (comm_type == CONNECTION_CommType.COMMTYPE_ANTPLUS)
                {
                    antd = new IxroraBikePowerMeter_AntDev();
                    m_power_meter = antd;
                }
                else
                {
                    bth = new IxroraBikePowerMeter_BthDev();
                    if (!BthMgr.IsInitialized()) BthMgr.Initialize();
                    // Looks for a device matching the full 32-bit serial, passing 8000 as the scan
                    // limit; a null result becomes an exception caught by the outer handler.
                    bth_dev = BthMgr.Instance.ScanForDeviceInpower(serial_number_32bits, 8000);
                    if (bth_dev == null) throw new Exception(string.Format(MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_NOT_CONNECTED_TO, CGlobal.GetPwr_ModelName_ToString(CfgDataMgr.Instance.CfgPwrData.power_model)));
                    m_power_meter = bth;
                }

                //attach events
                try
                {
                    // Handlers are attached before Connect so that connect and log events raised
                    // during Connect are seen.
                    m_power_meter.ev_connect += OnAntConnected;
                    m_power_meter.ev_disconnect += OnAntDisconnected;
                    m_power_meter.ev_log += OnAntLog;
                    m_power_meter.ev_ant_msg += OnAntMsg;

                    //connect
                    if (comm_type == CONNECTION_CommType.COMMTYPE_ANTPLUS)
                    {
                        UInt16 serial_number_16bits = Convert.ToUInt16(serial_number_32bits & 0x0000FFFF);
                        antd.Connect(serial_number_32bits, rate_hz);
                        // Connect swallows a failed open and leaves the device disconnected.
                        if (!antd.IsConnected()) throw new Exception(string.Format(MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_NOT_CONNECTED_TO, CGlobal.GetPwr_ModelName_ToString(power_model)));
                    }
                    else
                    {
                        bth.Connect(bth_dev);
                    }
                }
                catch (Exception)
                {
                    // Handlers are removed again before rethrowing, so the outer handler only
                    // needs to dispose the device and reset the status.
                    m_power_meter.ev_connect -= OnAntConnected;
                    m_power_meter.ev_disconnect -= OnAntDisconnected;
                    m_power_meter.ev_log -= OnAntLog;
                    m_power_meter.ev_ant_msg -= OnAntMsg;
                    throw;
                }

                // Only records the expected rate; the refresh tick acts on it when the next mode
                // message arrives.
                Ant_SetRate(rate_hz);

                // With the model reset, the first tick that identifies any model updates the
                // status, reloads the measurement configuration and shows the toast.
                m_power_model = POWER_MODEL.UNKNOWN;
                m_refresh_timer.Enabled = true;
                m_refresh_timer.Start();
                // Starts the 10-second identification wait from the moment of connection.
                m_datetime_last_cmd_get_id = DateTime.Now;

                // The status stays SEARCHING until the first refresh tick that drains at least one
                // message.
                UpdateStatus(CONNECTION_STATUS.CONNECTED_SEARCHING_PWR);
            }
            catch (Exception)
            {
                // On any failure the current device is disposed and dropped, the status becomes
                // DISCONNECTED, and the exception still reaches the caller.
                if (m_power_meter != null)
                {
                    if (m_power_meter is IDisposable)
                    {
                        (m_power_meter as IDisposable).Dispose();
                    }
                    m_power_meter = null;
                }
                UpdateStatus(CONNECTION_STATUS.DISCONNECTED);
                throw;
            }
        }

        /// <summary>
        /// Disconnects from ant device and performs a protocol reset
        /// </summary>
        public void Ant_Disconnect()
        {
            // Does nothing unless a device exists and reports connected, so a device that is
            // already disconnected is not disposed here.
            if (m_power_meter != null && m_power_meter.IsConnected())
            {
                // Stops the refresh tick first so it does not send commands to a device that is
                // closing.
                m_refresh_timer.Enabled = false;

                //we want to reset to standard working mode
                if (m_working_mode != WORKING_MODE.STANDARD)
                {
                    try
                    {
                        // Sends a reset so the device returns to standard mode; if the reset
                        // fails, the disconnect still goes ahead.
                        m_power_meter.CmdReset(null, true);
                    }
                    catch { }
                }

                //wait 500ms before closing the connections
                m_power_meter.Disconnect();
                // Keeps the UI message loop running for about 500 ms (10 × 50 ms) after
                // Disconnect, before the handlers are removed.
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                //remove events and dispose object
                m_power_meter.ev_connect -= OnAntConnected;
                m_power_meter.ev_disconnect -= OnAntDisconnected;
                m_power_meter.ev_log -= OnAntLog;
                m_power_meter.ev_ant_msg -= OnAntMsg;

                if (m_power_meter is IDisposable)
                {
                    (m_power_meter as IDisposable).Dispose();
                }
                m_power_meter = null;
            }
        }

        /// <summary>
        /// Returns if sensor is connected
        /// </summary>
        public bool Ant_IsConnected()
        {
            // True only when a device object exists and reports an open link.
            bool ret = false;
            if (m_power_meter != null && m_power_meter.IsConnected())
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Sets ANT messages frequency
        /// </summary>
        public void Ant_SetRate(UInt16 rate_hz)
        {
            try
            {
                // Takes effect later: the refresh tick reads this value when an ANT_MSG_10 or an
                // F2/F3/F4 message arrives.
                m_power_meter_exp_freq = rate_hz;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the connection status
        /// </summary>
        public CONNECTION_STATUS ANT_GetConnectionStatus()
        {
            return m_connection_status;
        }

        /// <summary>
        /// Gets the connection status
        /// </summary>
        public string Ant_GetConnectionStatus_string()
        {
            // Returns an empty string for any status value not listed below.
            string val = "";
            switch (m_connection_status)
            {
                case CONNECTION_STATUS.DISCONNECTED:
                    val = MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_DISCONNECTED;
                    break;
                case CONNECTION_STATUS.CONNECTED_SEARCHING_PWR:
                    val = MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_CONNECTED_SEARCHING_PWR;
                    break;
                case CONNECTION_STATUS.CONNECTED_TO_PWR_UNKNOWN:
                    // Uses the generic label "PWR" while the model is not yet known.
                    val = string.Format(MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_CONNECTED_TO, "PWR");
                    // The serial is padded to at least five digits, so 123 shows as "00123";
                    // longer numbers are shown in full.
                    if (m_serial_number.HasValue) val = val + " " + m_serial_number.Value.ToString("00000");
                    break;
                case CONNECTION_STATUS.CONNECTED_TO_INPOWER:
                    // The model name comes from m_power_model, which the refresh tick sets just
                    // before it moves to this status.
                    val = string.Format(MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_CONNECTED_TO, CGlobal.GetPwr_ModelName_ToString(m_power_model));
                    if (m_serial_number.HasValue) val = val + " " + m_serial_number.Value.ToString("00000");
                    break;
            }
            return val;
        }

        /// <summary>
        /// Returns the power meter class.
        /// </summary>
        public IIxroraBikePowerMeter Ant_GetPwr(bool exception_not_connected = true)
        {
            // Throws only when there is no open link and the flag is set; with the flag cleared it
            // can return null.
            if ((!Ant_IsConnected()) && (exception_not_connected))
            {
                throw new Exception(string.Format(MsgLocale.CConnectionStatusMgr_CONNECTION_STATUS_NOT_CONNECTED_TO, CGlobal.GetPwr_ModelName_ToString(m_power_model)));
            }
            return m_power_meter;
        }

        /// <summary>
        /// Sets toast notification visibility
        /// </summary>
        public bool Show_Toast_Notification
        {
            set
            {
                // Read before each connect or disconnect toast.
                m_show_toast_notifications = value;
            }
            get
            {
                return m_show_toast_notifications;
            }
        }

        /// <summary>
        /// Updates form when is connected to power
        /// </summary>
        private bool Connected
        {
            set
            {
                // Setting true does nothing; only false resets the status and working mode and
                // then shows the toast with the now-disconnected status text.
                if (!value)
                {
                    UpdateStatus(CONNECTION_STATUS.DISCONNECTED);
                    UpdateWorkingMode(WORKING_MODE.UNKNOWN);
                    if (Show_Toast_Notification) UserWindows.ShowToastNotification(Ant_GetConnectionStatus_string()); //notificacion de dispositivo no encontrado al desconectarse
                }
            }
        }

        /// <summary>
        /// Blinks connection image
        /// </summary>
        private void Blink()
        {
            // Switches between the two "on" images on every tick that drained data; while
            // disconnected the LED is left as UpdateStatus set it.
            if (m_connection_status != CONNECTION_STATUS.DISCONNECTED)
            {
                // UpdateStatus sets m_led_on to true, so the first blink after a status change
                // shows the blink image.
                m_led_on = !m_led_on;
                Image img;
                if (m_led_on)
                {
                    img = Resources.led_connection_on;
                }
                else
                {
                    img = Resources.led_connection_on_blink;
                }
                MainForm.Instance.Ant_SetConnectionStatus("", img);
            }
        }


        /// <summary>
        /// Message received from ant+ device
        /// </summary>
        private void OnAntConnected()
        {
            // Only the form notification happens here, on its own thread; any exception it throws
            // is ignored.
            Instance.Connected = true;

            System.Threading.Thread worker = new Thread(delegate ()
            {
                try
                {
                    MainForm.Instance.IPanelAntMsg_AntConnected();
                }
                catch (Exception)
                {
                }
            });
            worker.Start();
        }

        /// <summary>
        /// Message received from ant+ device
        /// </summary>
        private void OnAntDisconnected(bool signal_lost)
        {
            // The status is reset on the thread that raised the event, and the form is then told
            // on a new thread whether the signal was lost.
            Instance.Connected = false;

            System.Threading.Thread worker = new Thread(delegate ()
            {
                try
                {
                    MainForm.Instance.IPanelAntMsg_AntDisconnected(signal_lost);
                }
                catch (Exception)
                {
                }
            });
            worker.Start();
        }

        /// <summary>
        /// Called from the device; only queues the text, and the log timer writes it.
        /// </summary>
        private void OnAntLog(string text)
        {
            lock (this)
            {
                if (m_enablelog)
                {
                    m_list_log_msg.Add(text);
                }
            }
        }

        /// <summary>
        /// Message received from ant+ device
        /// </summary>
        private void OnAntMsg(ANT_MSG msg)
        {
            // Messages are queued whether or not logging is on; the refresh tick handles them on
            // the UI thread.
            lock (this)
            {
                m_list_ant_msg.Add(msg);
            }
        }

        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            System.Collections.Generic.List<ANT_MSG> list_ant_msg = new System.Collections.Generic.List<ANT_MSG>();

            lock (this)
            {
                // Copies and clears the shared list under the lock, so device callbacks can keep
                // appending while this snapshot is handled without it.
                list_ant_msg = m_list_ant_msg.ToList();
                m_list_ant_msg.Clear();
            }

            try
            {
                int cnt = 0;
                bool form_update_notified = false;
                bool data_received = (list_ant_msg.Count > 0);
                IPanelAntMsg main_form = MainForm.Instance;

                // Messages are handled in arrival order; any return below drops the rest of this
                // snapshot, which was already removed from the shared list.
                while (list_ant_msg.Count > 0)
                {
                    ANT_MSG msg = list_ant_msg[0];

                    //get working mode
                    if (msg is ANT_MSG_10)
                    {
                        //if power meter is in other mode, send command to change transmission frequency to standard mode
                        if (m_power_meter != null && m_power_meter.IsConnected() && m_power_meter.WorkingFrequency != CGlobal.PWR_FREQ_STANDARD)
                        {
                            try
                            {
                                // If the device cannot be set back to the standard rate, the tick
                                // ends at once.
                                m_power_meter.WorkingFrequency = CGlobal.PWR_FREQ_STANDARD;
                            }
                            catch (Exception)
                            {
                                return;
                            }
                        }

                        //send cmd for advanced communication mode
                        if (m_power_meter_exp_freq != CGlobal.PWR_FREQ_STANDARD)
                        {
                            bool err_sending_msg = false;
                            //sending the command at 2 Hz is a special case that the mcu doesnt know if the communication mode will not change (its in the refresh timer)
                            UpdateWorkingMode(WORKING_MODE.UNKNOWN);
                            Thread worker = new Thread(delegate ()
                            {
                                try
                                {
                                    m_power_meter.CmdStartRawData(null, CGlobal.PWR_FREQ_ADVACED_transmission_duration_min, CGlobal.PWR_FREQ_ADVACED_rate_fastdata_samplespersec, CGlobal.PWR_FREQ_ADVACED_rate_slowdata_samplespersec, false);
                                }
                                catch (Exception)
                                {
                                    err_sending_msg = true;
                                }
                            });
                            worker.Start();
                            while (!worker.Join(1));
                            return; //maybe the response comes with the timer, let other events to be attended and reintent
                        }
                        else
                        {
                            // The expected rate is standard, so a standard-mode message confirms
                            // standard mode.
                            if (m_working_mode != WORKING_MODE.STANDARD)
                            {
                                UpdateWorkingMode(WORKING_MODE.STANDARD);
                            }
                        }
                    }
                    else if (msg is ANT_MSG_F2 || msg is ANT_MSG_F3 || msg is ANT_MSG_F4)
                    {
                        //change transmission frequency (not sent in BTH)
                        if (m_power_meter != null && m_power_meter.IsConnected() && m_power_meter.WorkingFrequency == CGlobal.PWR_FREQ_STANDARD)
                        {
                            try
                            {
                                // Moves the device to the advanced rate when advanced messages
                                // arrive while it is set to standard.
                                m_power_meter.WorkingFrequency = CGlobal.PWR_FREQ_ADVACED;
                            }
                            catch (Exception)
                            {
                                return;
                            }
                        }

                        //if frequency is low, we have reset the protocol in background and we wont get working mode 2, then exit
                        if (m_power_meter_exp_freq == CGlobal.PWR_FREQ_STANDARD)
                        {
                            UpdateWorkingMode(WORKING_MODE.UNKNOWN);
                            try
                            {
                                m_power_meter.CmdStopRawData(null);
                            }
                            catch (Exception) { }

                            return;
                        }
                        else
                        {
                            if (m_working_mode != WORKING_MODE.ADVANCED)
                            {
                                UpdateWorkingMode(WORKING_MODE.ADVANCED);
                            }
                        }
                    }

                    // Each message that gets this far is handed to the form, in order, after any
                    // mode change.
                    if (main_form != null) main_form.IPanelAntMsg_AntMsgHandler(msg);
                    list_ant_msg.RemoveAt(0);
                    cnt++;
                    form_update_notified = false;
                }

                //actualizamos datos cada vez que recibimos paquetes y cuando no hay datos nuevos
                if (data_received)
                {
                    Instance.Blink();

                    //if connected, search for power meter type
                    if (m_connection_status == CONNECTION_STATUS.CONNECTED_SEARCHING_PWR)
                    {
                        UpdateStatus(CONNECTION_STATUS.CONNECTED_TO_PWR_UNKNOWN);
                    }

                    //ICI_detected
                    long? ant_serial_number = m_power_meter.Serial_Number_Long;
                    POWER_MODEL new_powermodel = m_power_meter.GetPowerModel();
                    if ((new_powermodel != POWER_MODEL.UNKNOWN) && ant_serial_number.HasValue)
                    {
                        if (m_power_model != new_powermodel)
                        {
                            m_power_model = new_powermodel;
                            UpdateStatus(CONNECTION_STATUS.CONNECTED_TO_INPOWER, ant_serial_number.Value);
                            UpdatePwrMeas();

                            //Notify using win10 notifications
                            if (Show_Toast_Notification)
                            {
                                UserWindows.ShowToastNotification(Ant_GetConnectionStatus_string()); //notificacion de dispositivo encontrado
                            }
                        }
                    }
                    // While the device is still unidentified, an identification request is sent at
                    // most once every 10 seconds: a reset for ANT and a get-id command for
                    // Bluetooth.
                    if (m_connection_status == CONNECTION_STATUS.CONNECTED_TO_PWR_UNKNOWN)
                    {
                        if ((DateTime.Now - m_datetime_last_cmd_get_id).TotalSeconds > 10)
                        {
                            // The timestamp is updated before sending, so a failed command also
                            // waits another 10 seconds.
                            m_datetime_last_cmd_get_id = DateTime.Now;
                            if (m_power_meter is IxroraBikePowerMeter_AntDev)
                            {
                                try
                                {
                                    m_power_meter.CmdReset(null, false);
                                }
                                catch
                                {
                                    //if not in standard mode, this command is rejected
                                }
                            }
                            else if (m_power_meter is IxroraBikePowerMeter_BthDev)
                            {
                                try
                                {
                                    m_power_meter.CmdGetId(null);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                //at the end, update form
                if (data_received && !form_update_notified)
                {
                    // The form is asked to redraw its data once per tick that had data, after all
                    // messages were handled.
                    if (main_form != null) main_form.IPanelAntMsg_UpdateData();
                    form_update_notified = true;
                }
            }
            catch (Exception ex)
            {
                // Any unhandled error stops the refresh timer until the next Ant_Connect enables
                // it, then shows the exception and a general warning.
                m_refresh_timer.Enabled = false;
                m_refresh_timer.Stop();
                UserWindows.ShowWarning(ex);
                UserWindows.ShowWarning(MsgLocale.error_refresh_timer_Tick_Exception);
            }
        }

        private void log_timer_Tick(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> list_log_msg = null;

            lock (this)
            {
                // The same snapshot-and-clear under the lock as the message list, so OnAntLog can
                // keep adding lines during the file writes.
                list_log_msg = m_list_log_msg.ToList();
                m_list_log_msg.Clear();
            }

            try
            {
                if (m_log_file != null)
                {
                    // A tick with no new lines saves the file; otherwise the new lines are passed
                    // to Log one at a time. Any error is ignored.
                    if (list_log_msg.Count == 0)
                    {
                        m_log_file.SaveToFile();
                    }
                    else
                    {
                        foreach (string text in list_log_msg)
                        {
                            m_log_file.Log(text);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Updates the connection status
        /// </summary>
        private void UpdateStatus(CONNECTION_STATUS connection_status, long? sn = null)
        {
            //actualizamos led en la interfaz grafica
            Image img;
            // The off image is used only for DISCONNECTED; every other status shows the steady on
            // image, and Blink later switches between the on images.
            string txt = "";
            if (connection_status == CONNECTION_STATUS.DISCONNECTED)
            {
                img = Resources.led_connection_off;
            }
            else
            {
                img = Resources.led_connection_on;
            }
            m_led_on = true;

            //salvamos estado
            m_connection_status = connection_status;
            // A call without sn clears the stored serial, so only the identified-model call keeps
            // a number.
            m_serial_number = sn;

            //obtenemos la informacion para tooltip del label
            txt = Ant_GetConnectionStatus_string();

            if (MainForm.IsInitialized()) MainForm.Instance.Ant_SetConnectionStatus(txt, img);
        }

        /// <summary>
        /// Updates the connection status
        /// </summary>
        private void UpdateWorkingMode(WORKING_MODE working_mode)
        {
            // Any value outside the three cases leaves the mode text empty.
            string txt = "";
            switch (working_mode)
            {
                case WORKING_MODE.UNKNOWN:
                    txt = MsgLocale.CConnectionStatusMgr_WORKING_MODE_UNKNOWN;
                    break;

                case WORKING_MODE.STANDARD:
                    txt = MsgLocale.CConnectionStatusMgr_WORKING_MODE_STANDARD;
                    break;

                case WORKING_MODE.ADVANCED:
                    txt = MsgLocale.CConnectionStatusMgr_WORKING_MODE_ADVANCED;
                    break;
            }

            //salvamos estado
            m_working_mode = working_mode;

            // The form label shows the localized "Mode" prefix, a colon, and the mode text.
            if (MainForm.IsInitialized()) MainForm.Instance.Ant_SetConnectionMode(MsgLocale.CConnectionStatusMgr_UpdateWorkingMode_Mode + ": " + txt);
        }

        private void UpdatePwrMeas()
        {
            // Each known model loads its own embedded configuration by turning the resource string
            // into a UTF-8 stream for CPWRMeasMgr.Initialize; INPOWER_v1 and any other model share
            // the same configuration.
            switch (m_power_model)
            {
                case POWER_MODEL.POWER_MODEL_2INpower:
                    using (Stream st = new MemoryStream(Encoding.UTF8.GetBytes(Resources.raw_meas_cfg_2INpower)))
                    {
                        CPWRMeasMgr.Initialize(st, "raw_meas_cfg_2INpower");
                    }
                    break;

                case POWER_MODEL.INPOWER_v1:
                    using (Stream st = new MemoryStream(Encoding.UTF8.GetBytes(Resources.raw_meas_cfg_INpower)))
                    {
                        CPWRMeasMgr.Initialize(st, "raw_meas_cfg_INpower");
                    }
                    break;

                case POWER_MODEL.INPOWER_DM:
                    using (Stream st = new MemoryStream(Encoding.UTF8.GetBytes(Resources.raw_meas_cfg_INpowerDM)))
                    {
                        CPWRMeasMgr.Initialize(st, "raw_meas_cfg_INpowerDM");
                    }
                    break;

                case POWER_MODEL.INSPIDER:
                    using (Stream st = new MemoryStream(Encoding.UTF8.GetBytes(Resources.raw_meas_cfg_INspider)))
                    {
                        CPWRMeasMgr.Initialize(st, "raw_meas_cfg_INspider");
                    }
                    break;

                default:
                    using (Stream st = new MemoryStream(Encoding.UTF8.GetBytes(Resources.raw_meas_cfg_INpower)))
                    {
                        CPWRMeasMgr.Initialize(st, "raw_meas_cfg_INpower");
                    }
                    break;
            }
        }
    }
}
