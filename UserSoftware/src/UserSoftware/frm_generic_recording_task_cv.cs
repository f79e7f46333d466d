/*
 * Page that runs a recording task through MessagingCenter. Button presses become
 * RecordingTaskCmdMessage sends tagged with the recording mode, and incoming device messages
 * update the status panels. The constructor builds the panels and buttons for the mode, registers
 * the page as modal and sends START right away. Handlers are subscribed only between OnAppearing
 * and OnDisappearing, which also switch the screen-always-on setting. The save button's caption
 * holds the state of a start/pause/continue cycle. Exit sends STOP, and the page closes itself
 * only when a STOP reply arrives after that.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Usersoftware.FrmExtensions;



namespace UserSoftware
{
	public class frm_generic_recording_task_cv: frm_generic_param_grid_cv
	{
		private NavigationPage    m_navigation_page;

		RECORDING_MODE            m_recording_mode;

		cntrl_panel_device_status m_device_pwr;
		cntrl_panel_device_status m_device_hr;
		cntrl_panel_device_status m_device_gps;

		protected FancyButton m_btn_lap;
		private FancyButton m_btn_save;
		private FancyButton m_btn_exit;

		bool m_is_saving;
		bool m_is_stoping;
		DateTime? m_stop_send_cmd;


		//--------------------------------------------------



		public frm_generic_recording_task_cv(NavigationPage navigation_page, string title, RECORDING_MODE recording_mode) : base(title)
		{
			m_navigation_page = navigation_page;

			m_recording_mode = recording_mode;

			// RIDE adds a GPS panel and a lap button. POWER and HR leave m_device_gps and
			// m_btn_lap null, which later code checks for.
			switch (recording_mode)
			{
				case RECORDING_MODE.POWER:
				case RECORDING_MODE.HR:
					m_device_pwr  = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_pwr);
					m_device_hr   = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_hr);
					m_btn_save    = AddButton(MsgLocale.btn_StartSaving);
					m_btn_exit    = AddButton(MsgLocale.btn_Exit);
					break;

				case RECORDING_MODE.RIDE:
					m_device_pwr  = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_pwr);
					m_device_hr   = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_hr);
					m_device_gps  = AddDeviceStatus(MsgLocale.frm_generic_recording_task_device_gps);
					m_btn_lap     = AddButton(MsgLocale.btn_Lap);
					m_btn_save    = AddButton(MsgLocale.btn_StartSaving);
					m_btn_exit    = AddButton(MsgLocale.btn_Exit);
					break;
			}

			m_btn_exit.MinClickTime_sec = 3.0;
			ButtonClicked += frm_ButtonClicked;
			DefBackButton = m_btn_exit;

			// Paired with LeavingModalPage in the STOP reply handler, which is also the only place
			// the page pops itself.
			Program.Instance.EnteringModalPage(this);

			m_is_saving  = false;

			m_is_stoping    = false;

			// Lap stays disabled until saving starts, and is enabled only while the save button
			// shows the Pause caption.
			if (m_btn_lap!=null) m_btn_lap.IsEnabled = false;

			// START goes out before OnAppearing subscribes, and the reply handler reacts only to
			// STOP, so a reply to START is not acted on here.
			SendTaskCommand(RECORDING_TASK_CMD.START);
	    }

		protected override void OnAppearing()
		{
		   base.OnAppearing();

		   // Each subscription is keyed on this instance and message name and is removed in
		   // OnDisappearing, so nothing is handled while the page is hidden.
		   MessagingCenter.Subscribe<RecordingTaskCmdResponseMessage>(this, nameof(RecordingTaskCmdResponseMessage), OnRecordingTaskCmdResponseMessage);

		   MessagingCenter.Subscribe<DeviceConnectedMessage    >(this, nameof(DeviceConnectedMessage)    , OnDeviceConnectedMessage);
		   MessagingCenter.Subscribe<DeviceDataReceivedMessage >(this, nameof(DeviceDataReceivedMessage) , OnDeviceDataReceivedMessage);
		   MessagingCenter.Subscribe<DeviceFailedMessage       >(this, nameof(DeviceFailedMessage)       , OnDeviceFailedMessage);

		   MessagingCenter.Subscribe<RecordingTaskDataUpdatedMessage >(this, nameof(RecordingTaskDataUpdatedMessage) , OnRecordingTaskDataUpdatedMessage);

		   Program.Instance.ScreenAlwaysOn_Enable();
		}

		protected override void OnDisappearing()
		{
		   base.OnDisappearing();

		   MessagingCenter.Unsubscribe<RecordingTaskCmdResponseMessage>(this, nameof(RecordingTaskCmdResponseMessage));

		   MessagingCenter.Unsubscribe<DeviceConnectedMessage>(this, nameof(DeviceConnectedMessage));
		   MessagingCenter.Unsubscribe<DeviceDataReceivedMessage>(this, nameof(DeviceDataReceivedMessage));
		   MessagingCenter.Unsubscribe<DeviceFailedMessage>(this, nameof(DeviceFailedMessage));
		   MessagingCenter.Unsubscribe<RecordingTaskDataUpdatedMessage>(this, nameof(RecordingTaskDataUpdatedMessage));

			Program.Instance.ScreenAlwaysOn_Disable();
		}


		async void OnRecordingTaskCmdResponseMessage(RecordingTaskCmdResponseMessage message)
		{
			// Only a STOP reply received while m_is_stoping is set closes the page. Any other
			// reply is ignored.
			if (message.RecordingTaskCmdResponse == RECORDING_TASK_CMD.STOP)
			{
				if (m_is_stoping)
				{
					if (m_stop_send_cmd.HasValue)
					{
						// A reply less than 1 s after sending waits 2 s first. Sent at t and
						// answered at t+0.4 s gives a 2000 ms delay, while an answer at t+1.5 s
						// closes at once.
						if ((DateTime.Now - m_stop_send_cmd.Value).TotalSeconds < 1)
							await Task.Delay(2000);
					}

					// Closing touches the UI, so it runs on the main thread. It closes the overlay
					// opened by the exit branch, undoes the modal registration, then pops the page
					// without animation.
					Device.BeginInvokeOnMainThread
					(
					    async () =>
						{
							await UserWindows.CloseActivityAsync(this);

						    Program.Instance.LeavingModalPage(this);

						    m_navigation_page.PopAsync(false);
						}
					);
				}
			}
		}

		void OnDeviceConnectedMessage(DeviceConnectedMessage message)
		{
			// MessagingCenter calls handlers on the sender's thread, so panel updates are posted
			// to the main thread.
			Device.BeginInvokeOnMainThread
			(
			    ()=>
				{
					cntrl_panel_device_status device_status = null;

					switch (message.DeviceName)
					{
						case DEVICE_NAME.POWER_METER: device_status = m_device_pwr;  break;
						case DEVICE_NAME.HEART_RATE:  device_status = m_device_hr;   break;
						case DEVICE_NAME.GPS:         device_status = m_device_gps;  break;
					}

					// A device with no panel in this mode, such as GPS in POWER or HR mode, leaves
					// device_status null and the message is dropped.
					if (device_status != null) device_status.DeviceConnected = message.IsConnected;
			    }
			);
		}

		void OnDeviceDataReceivedMessage(DeviceDataReceivedMessage message)
		{
			Device.BeginInvokeOnMainThread
			(
			    ()=>
				{
					cntrl_panel_device_status device_status = null;

					switch (message.DeviceName)
					{
						case DEVICE_NAME.POWER_METER: device_status = m_device_pwr;  break;
						case DEVICE_NAME.HEART_RATE:  device_status = m_device_hr;   break;
						case DEVICE_NAME.GPS:         device_status = m_device_gps;  break;
					}

					// Each data message gives the matching panel one DeviceBeat call and leaves
					// its connection state alone.
					if (device_status != null) device_status.DeviceBeat();
			    }
			);
		}

		void OnDeviceFailedMessage(DeviceFailedMessage message)
		{
			Device.BeginInvokeOnMainThread
			(
			    ()=>
				{
					cntrl_panel_device_status device_status = null;

					switch (message.DeviceName)
					{
						case DEVICE_NAME.POWER_METER: device_status = m_device_pwr;  break;
						case DEVICE_NAME.HEART_RATE:  device_status = m_device_hr;   break;
						case DEVICE_NAME.GPS:         device_status = m_device_gps;  break;
					}

					// A failure only marks the panel FAILED. The task is not stopped and no
					// command is sent.
					if (device_status != null) device_status.DeviceStatus = cntrl_panel_device_status.DEVICE_STATUS.FAILED;
			   }
			);
		}


		/// <summary>
		/// Hook for derived pages to show task data; the base ignores it. It is not marshalled to
		/// the main thread here.
		/// </summary>
		protected virtual void OnRecordingTaskDataUpdatedMessage(RecordingTaskDataUpdatedMessage message)
		{
		}

		/// <summary>
		/// Hook run on the first start-saving press, just before SAVING is sent.
		/// </summary>
		protected virtual void OnStartSavingClicked()
		{
		}

		private async void frm_ButtonClicked(object sender, EventArgs e)
		{
			var button = sender as Button;

			if (button == m_btn_exit)
			{
				bool close_window = true;

				// Only an active saving session asks for confirmation, and a No answer leaves the
				// page open with nothing sent.
				if (m_is_saving)
				{
					string question_text = MsgLocale.frm_generic_recording_task_stop_training_question;

					var ans = await UserWindows.ShowQuestion_YesNoAsync(this, question_text);

					if (UserWindows.IsBtnNo(ans)) close_window = false;
				}

				if (close_window)
				{
					// The stopping flag and send time are set before STOP is sent, so the reply
					// handler can see them and measure how long the reply took.
					await Task.Delay(1000);

					string question_text = MsgLocale.frm_generic_recording_task_stop_question_wait;

					await UserWindows.ShowActivityAsync(this, question_text);

					m_is_stoping = true;
					m_stop_send_cmd = DateTime.Now;

					SendTaskCommand(RECORDING_TASK_CMD.STOP);

					// Every button is disabled so nothing can follow STOP. The page then waits for
					// the STOP reply to close.
					if (m_btn_exit!=null)
						m_btn_exit.IsEnabled = false;

					if (m_btn_save!=null)
						m_btn_save.IsEnabled = false;

					if (m_btn_lap!=null)
						m_btn_lap.IsEnabled  = false;
				}
			}
			else
			if (button == m_btn_save)
			{
				// The caption is the state: StartSaving, then Pause, Continue, Pause and so on.
				// Captions are compared against the TittleToUpper form of the localized texts, so
				// they must be set in that same form.
				if (m_btn_save.Text == MsgLocale.btn_StartSaving.TittleToUpper())
				{
					// m_is_saving stays true through pauses, so once saving has begun, exit always
					// asks for confirmation.
					m_is_saving = true;
					OnStartSavingClicked();
					SendTaskCommand(RECORDING_TASK_CMD.SAVING);

					m_btn_save.Text = MsgLocale.btn_Pause.TittleToUpper();

					if (m_btn_lap!=null)
						m_btn_lap.IsEnabled = true;
				}
				else
				if (m_btn_save.Text == MsgLocale.btn_Pause.TittleToUpper())
				{
					SendTaskCommand(RECORDING_TASK_CMD.PAUSE);

					m_btn_save.Text = MsgLocale.btn_Continue.TittleToUpper();

					if (m_btn_lap!=null)
						m_btn_lap.IsEnabled = false;
				}
				else
				if (m_btn_save.Text == MsgLocale.btn_Continue.TittleToUpper())
				{
					SendTaskCommand(RECORDING_TASK_CMD.CONTINUE);

					m_btn_save.Text = MsgLocale.btn_Pause.TittleToUpper();

					if (m_btn_lap!=null)
						m_btn_lap.IsEnabled = true;
				}
			}
			else
			if (button == m_btn_lap)
			{
				SendTaskCommand(RECORDING_TASK_CMD.LAP);
			}
		}


		//-------------------------------------------------------


		private void SendTaskCommand(RECORDING_TASK_CMD cmd)
		{
			// Each send runs on a thread-pool task after a 50 ms wait, so the caller never blocks.
			// Any exception there is swallowed, leaving a failed send without feedback.
			Task.Run
			(
				()=>
				{
					try
					{
						Task.Delay(50).Wait();

						MessagingCenter.Send(new RecordingTaskCmdMessage() { RecordingTaskCmd = cmd, RecordingMode = m_recording_mode }, nameof(RecordingTaskCmdMessage));
					}
					catch (Exception)
					{
					}

				}
			);
		}
	}
}
