/*
 * Runs one recording session page. It builds device status lights and buttons for the chosen
 * recording mode, sends START as soon as it is constructed, then drives the session with SAVING,
 * PAUSE, CONTINUE, LAP and STOP commands sent over MessagingCenter. While the page is shown,
 * device connection, data and failure messages update the matching status light on the main
 * thread. Exit sends STOP, and the page leaves the navigation stack only when the STOP response
 * arrives, padded to at least two seconds after sending. Derived pages can override
 * OnRecordingTaskDataUpdatedMessage and OnStartSavingClicked.
 */
using System;
using System.Threading.Tasks;
using Usersoftware.FrmExtensions;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using Xamarin.Forms;

namespace UserSoftware
{
    public class frm_generic_recording_task_1w : frm_generic_param_grid_1w
    {

        private NavigationPage m_navigation_page;
        private RECORDING_MODE m_recording_mode;
        /// <summary>
        /// Status panels stay null for devices the mode does not show, since the GPS panel exists
        /// only in RIDE mode; the message handlers skip null panels.
        /// </summary>
        private cntrl_panel_device_status m_device_pwr = null;
        private cntrl_panel_device_status m_device_hr = null;
        private cntrl_panel_device_status m_device_gps = null;
        private FancyButton m_btn_lap = null;
        private FancyButton m_btn_save = null;
        private FancyButton m_btn_exit = null;
        /// <summary>
        /// Set when saving starts and never cleared in this class, so the exit confirmation is
        /// still asked after Pause.
        /// </summary>
        private Boolean m_is_saving = false;
        /// <summary>
        /// Set together with m_stop_send_cmd just before STOP is sent; the response handler closes
        /// the page only when this flag is set.
        /// </summary>
        private Boolean m_is_stoping = false;
        private DateTime? m_stop_send_cmd = null;

        /// <summary>
        /// Device lights and buttons are created in a fixed order, so in RIDE mode the buttons sit
        /// left to right as lap, save, exit.
        /// </summary>
        public frm_generic_recording_task_1w(NavigationPage navigation_page, String title, RECORDING_MODE recording_mode) : base(title)
        {
            m_navigation_page = navigation_page;
            m_recording_mode = recording_mode;
            // Training and torque modes show power and heart rate only, while RIDE also adds GPS
            // and a lap button.
            switch (recording_mode)
            {
                case RECORDING_MODE.PRE_TRAINING:
                case RECORDING_MODE.FREE_TRAINING:
                case RECORDING_MODE.TORQUE_360:
                    m_device_pwr = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_pwr);
                    m_device_hr = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_hr);
                    m_btn_save = AddButton(MsgLocale.btn_StartSaving);
                    m_btn_exit = AddButton(MsgLocale.btn_Exit);
                    break;
                case RECORDING_MODE.RIDE:
                    m_device_pwr = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_pwr);
                    m_device_hr = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_hr);
                    m_device_gps = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_gps);
                    m_btn_lap = AddButton(MsgLocale.btn_Lap);
                    m_btn_save = AddButton(MsgLocale.btn_StartSaving);
                    m_btn_exit = AddButton(MsgLocale.btn_Exit);
                    break;
            }
            // Set after AddButton, so this 3 s value is the one that stays on the exit button.
            m_btn_exit.MinClickTime_sec = 3.0f;
            ButtonClicked += frm_ButtonClicked;
            DefBackButton = m_btn_exit;

            // Paired with LeavingModalPage, which runs only after the STOP response closes the
            // page.
            Program.Instance.EnteringModalPage(this);
            m_is_saving = false;
            m_is_stoping = false;
            if (m_btn_lap != null)
            {
                // Lap stays disabled until saving starts, so no LAP can be sent before SAVING.
                m_btn_lap.IsEnabled = false;
            }
            // The session starts as soon as the page is built, before it is shown; of all command
            // responses, only STOP is acted on.
            SendTaskCommand(RECORDING_TASK_CMD.START);
        }
        //===========================================================================
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscriptions use the message type name as key and last only while the page is
            // visible, paired with the unsubscribes in OnDisappearing; the screen is kept on for
            // that same span.
            MessagingCenter.Subscribe<RecordingTaskCmdResponseMessage>(this, typeof(RecordingTaskCmdResponseMessage).Name, OnRecordingTaskCmdResponseMessage);
            MessagingCenter.Subscribe<DeviceConnectedMessage>(this, typeof(DeviceConnectedMessage).Name, OnDeviceConnectedMessage);
            MessagingCenter.Subscribe<DeviceDataReceivedMessage>(this, typeof(DeviceDataReceivedMessage).Name, OnDeviceDataReceivedMessage);
            MessagingCenter.Subscribe<DeviceFailedMessage>(this, typeof(DeviceFailedMessage).Name, OnDeviceFailedMessage);
            MessagingCenter.Subscribe<RecordingTaskDataUpdatedMessage>(this, typeof(RecordingTaskDataUpdatedMessage).Name, OnRecordingTaskDataUpdatedMessage);
            Program.Instance.ScreenAlwaysOn_Enable();
        }
        //===========================================================================
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<RecordingTaskCmdResponseMessage>(this, typeof(RecordingTaskCmdResponseMessage).Name);
            MessagingCenter.Unsubscribe<DeviceConnectedMessage>(this, typeof(DeviceConnectedMessage).Name);
            MessagingCenter.Unsubscribe<DeviceDataReceivedMessage>(this, typeof(DeviceDataReceivedMessage).Name);
            MessagingCenter.Unsubscribe<DeviceFailedMessage>(this, typeof(DeviceFailedMessage).Name);
            MessagingCenter.Unsubscribe<RecordingTaskDataUpdatedMessage>(this, typeof(RecordingTaskDataUpdatedMessage).Name);
            Program.Instance.ScreenAlwaysOn_Disable();
        }
        //===========================================================================
        private async void OnRecordingTaskCmdResponseMessage(RecordingTaskCmdResponseMessage message)
        {
            // STOP responses that arrive while m_is_stoping is false are ignored, as are all other
            // responses.
            if (message.RecordingTaskCmdResponse == RECORDING_TASK_CMD.STOP)
            {
                if (m_is_stoping)
                {
                    if (m_stop_send_cmd.HasValue)
                    {
                        // Pads the close so that at least 2000 ms pass after STOP was sent. For
                        // example, a response at 600 ms waits another 1400 ms, while one at 2500
                        // ms closes at once.
                        int elapsed_ms = (int)((DateTime.Now - m_stop_send_cmd.Value).TotalSeconds * 1000);
                        if (elapsed_ms < 2000)
                        {
                            await Task.Delay(2000 - elapsed_ms);
                        }
                    }
                    // The UI work goes to the main thread because the message may arrive on
                    // another thread. It closes the wait indicator shown on exit, releases the
                    // modal state and pops the page without animation.
                    Device.BeginInvokeOnMainThread(async () => {
                        await UserWindows.CloseActivityAsync(this);
                        Program.Instance.LeavingModalPage(this);
                        m_navigation_page.PopAsync(false);
                    });
                }
            }
        }
        //==========================================================================
        private void OnDeviceConnectedMessage(DeviceConnectedMessage message)
        {
            // Maps the device to its panel on the main thread. A device with no panel in this
            // mode, such as GPS outside RIDE, leaves panel_device_status null and is ignored.
            Device.BeginInvokeOnMainThread(() =>
            {
                cntrl_panel_device_status panel_device_status = null;
                switch (message.DeviceName)
                {
                    case DEVICE_NAME.POWER_METER:
                        panel_device_status = m_device_pwr;
                        break;
                    case DEVICE_NAME.HEART_RATE:
                        panel_device_status = m_device_hr;
                        break;
                    case DEVICE_NAME.GPS:
                        panel_device_status = m_device_gps;
                        break;
                }
                if (panel_device_status != null)
                {
                    panel_device_status.DeviceConnected = message.IsConnected;
                }
            });
        }
        //==========================================================================
        private void OnDeviceDataReceivedMessage(DeviceDataReceivedMessage message)
        {
            // Each data message makes the matching light beat, using the same device-to-panel
            // mapping as the connection handler.
            Device.BeginInvokeOnMainThread(() =>
            {
                cntrl_panel_device_status panel_device_status = null;
                switch (message.DeviceName)
                {
                    case DEVICE_NAME.POWER_METER:
                        panel_device_status = m_device_pwr;
                        break;
                    case DEVICE_NAME.HEART_RATE:
                        panel_device_status = m_device_hr;
                        break;
                    case DEVICE_NAME.GPS:
                        panel_device_status = m_device_gps;
                        break;
                }
                if (panel_device_status != null)
                {
                    panel_device_status.DeviceBeat();
                }
            });
        }
        //===========================================================================
        private void OnDeviceFailedMessage(DeviceFailedMessage message)
        {
            // A failure marks the matching light FAILED, using the same mapping and null check.
            Device.BeginInvokeOnMainThread(() =>
            {
                cntrl_panel_device_status panel_device_status = null;
                switch (message.DeviceName)
                {
                    case DEVICE_NAME.POWER_METER:
                        panel_device_status = m_device_pwr;
                        break;
                    case DEVICE_NAME.HEART_RATE:
                        panel_device_status = m_device_hr;
                        break;
                    case DEVICE_NAME.GPS:
                        panel_device_status = m_device_gps;
                        break;
                }
                if (panel_device_status != null)
                {
                    panel_device_status.DeviceStatus = cntrl_panel_device_status.DEVICE_STATUS.FAILED;
                }
            });
        }
        //===========================================================================
        protected virtual void OnRecordingTaskDataUpdatedMessage(RecordingTaskDataUpdatedMessage message)
        {
        }
        //==========================================================================
        protected virtual void OnStartSavingClicked()
        {
        }
        //===========================================================================
        private async void frm_ButtonClicked(object sender, EventArgs e)
        {
            // The clicked button is identified by reference against the stored fields; any other
            // sender falls through every branch.
            Xamarin.Forms.Button btn = (sender as Xamarin.Forms.Button);
            if (btn == m_btn_exit)
            {
                bool close_window = true;
                // While saving, the user must confirm the stop; answering No keeps the page open
                // and sends nothing.
                if(m_is_saving)
                {
                    var response = await UserWindows.ShowQuestion_YesNoAsync(this, MsgLocale.frm_generic_recording_task_stop_training_question);
                    if(UserWindows.IsBtnNo(response))
                    {
                        close_window = false;
                    }
                }
                if(close_window)
                {
                    // Waits 1 s and shows a wait indicator, then records the stop state before
                    // sending STOP, so the response handler already finds the flag and timestamp
                    // set.
                    await Task.Delay(1000);
                    await UserWindows.ShowActivityAsync(this, MsgLocale.frm_generic_recording_task_stop_question_wait);
                    m_is_stoping = true;
                    m_stop_send_cmd = DateTime.Now;
                    SendTaskCommand(RECORDING_TASK_CMD.STOP);
                    // All buttons are disabled so no further command can follow STOP; the page
                    // stays until the response closes it.
                    if (m_btn_exit != null)
                    {
                        m_btn_exit.IsEnabled = false;
                    }
                    if (m_btn_save != null)
                    {
                        m_btn_save.IsEnabled = false;
                    }
                    if (m_btn_lap != null)
                    {
                        m_btn_lap.IsEnabled = false;
                    }
                }
            }
            else if (btn == m_btn_save)
            {
                // The save button's state is held in its text, cycling from Start Saving to Pause,
                // then between Pause and Continue. Each comparison uses the same TittleToUpper
                // form written below, so the initial text must be in that form too.
                if(m_btn_save.Text == MsgLocale.btn_StartSaving.TittleToUpper())
                {
                    m_is_saving = true;
                    // OnStartSavingClicked is called before SAVING is queued, so derived pages run
                    // their preparation first.
                    OnStartSavingClicked();
                    SendTaskCommand(RECORDING_TASK_CMD.SAVING);
                    m_btn_save.Text = MsgLocale.btn_Pause.TittleToUpper();
                    // Lap is enabled only while recording is active, not before saving and not
                    // during a pause.
                    if (m_btn_lap != null)
                    {
                        m_btn_lap.IsEnabled = true;
                    }
                }
                else if (m_btn_save.Text == MsgLocale.btn_Pause.TittleToUpper())
                {
                    SendTaskCommand(RECORDING_TASK_CMD.PAUSE);
                    m_btn_save.Text = MsgLocale.btn_Continue.TittleToUpper();
                    if (m_btn_lap != null)
                    {
                        m_btn_lap.IsEnabled = false;
                    }
                }
                else if (m_btn_save.Text == MsgLocale.btn_Continue.TittleToUpper())
                {
                    SendTaskCommand(RECORDING_TASK_CMD.CONTINUE);
                    m_btn_save.Text = MsgLocale.btn_Pause.TittleToUpper();
                    if (m_btn_lap != null)
                    {
                        m_btn_lap.IsEnabled = true;
                    }
                }
            }
            else if (btn == m_btn_lap)
            {
                SendTaskCommand(RECORDING_TASK_CMD.LAP);
            }
        }
        //===========================================================================
        private void SendTaskCommand(RECORDING_TASK_CMD cmd)
        {
            // Sends on a thread-pool task after a 50 ms delay, so the caller returns at once; any
            // exception while building or sending the message is discarded.
            Task.Run(() =>
            {
                try
                {
                    Task.Delay(50).Wait();
                    RecordingTaskCmdMessage rtcm = new RecordingTaskCmdMessage();
                    rtcm.RecordingTaskCmd = cmd;
                    // Every command carries the page's recording mode along with it.
                    rtcm.RecordingMode = m_recording_mode;
                    MessagingCenter.Send<RecordingTaskCmdMessage>(rtcm, typeof(RecordingTaskCmdMessage).Name);
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
