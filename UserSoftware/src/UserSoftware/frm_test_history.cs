/*
 * Menu page that simulates recording sessions by broadcasting recording commands with fixed delays
 * between them, producing history entries. The class is itself the menu page, so the caller pushes
 * the instance directly. Each test is async void: the selection handler returns at once while the
 * sequence keeps running. Throughout, an activity indicator is shown on this page, and any
 * exception is reported as a warning.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UserSoftware
{
	public class frm_test_history : frm_generic_menu
	{
		private const int ID_HISTORY_100 = 0;
		private const int ID_HISTORY_30SEC = 1;
		private const int ID_HISTORY_LAPS = 2;
		private const int ID_HISTORY_LAPSPAUSE = 3;

		private NavigationPage m_navigation_page;

		public frm_test_history(NavigationPage navigation_page) : base("History Test")
		{
			m_navigation_page = navigation_page;

			List<MENU_OPTION_DATA> list_option_menu_data = new List<MENU_OPTION_DATA>();
			list_option_menu_data.Add(new MENU_OPTION_DATA(ID_HISTORY_100, "History 100", null));
			list_option_menu_data.Add(new MENU_OPTION_DATA(ID_HISTORY_30SEC, "History 30sec", null));
			list_option_menu_data.Add(new MENU_OPTION_DATA(ID_HISTORY_LAPS, "History Laps", null));
			list_option_menu_data.Add(new MENU_OPTION_DATA(ID_HISTORY_LAPSPAUSE, "History Laps+Pause", null));

			AddButtons(list_option_menu_data);

			EventMenuOptionSelected += frm_EventMenuOptionSelected;
		}

		private void frm_EventMenuOptionSelected(MENU_OPTION_DATA menu_option_pressed)
		{
			switch (menu_option_pressed.id)
			{
				case ID_HISTORY_100:
					TestHistory100();
					break;

				case ID_HISTORY_30SEC:
					TestHistory30sec();
					break;

				case ID_HISTORY_LAPS:
					TestHistoryLaps();
					break;

				case ID_HISTORY_LAPSPAUSE:
					TestHistoryLapsPause();
					break;

				default:
					break;
			}
		}
		
		/// <summary>
		/// Sends START, then SAVING after 2.5 s, then STOP after 30 s, then waits 2 s before
		/// closing the indicator: about 34.5 s in all.
		/// </summary>
		private async void TestHistory30sec()
		{
			try
			{
				await UserWindows.ShowActivityAsync(this, "Añandiendo un history ...");

				SendTaskCommand(RECORDING_TASK_CMD.START, RECORDING_MODE.RIDE);
				await Task.Delay(2500);

				SendTaskCommand(RECORDING_TASK_CMD.SAVING, RECORDING_MODE.RIDE);
				await Task.Delay(30000);

				SendTaskCommand(RECORDING_TASK_CMD.STOP, RECORDING_MODE.RIDE);
				await Task.Delay(2000);

				await UserWindows.CloseActivityAsync(this);
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex, false);
			}
		}

		/// <summary>
		/// Sends five LAP commands 3 s apart after SAVING; with the 2.5 s lead-in and the 1 s plus
		/// 2 s tail it runs about 20.5 s.
		/// </summary>
		private async void TestHistoryLaps()
		{
			try
			{
				await UserWindows.ShowActivityAsync(this, "Añandiendo un history (laps) ...");

				SendTaskCommand(RECORDING_TASK_CMD.START, RECORDING_MODE.RIDE);
				await Task.Delay(2500);

				SendTaskCommand(RECORDING_TASK_CMD.SAVING, RECORDING_MODE.RIDE);

				for (int lap=0; lap<5; lap++)
				{
					await Task.Delay(3000);
					SendTaskCommand(RECORDING_TASK_CMD.LAP, RECORDING_MODE.RIDE);
				}

				await Task.Delay(1000);
				SendTaskCommand(RECORDING_TASK_CMD.STOP, RECORDING_MODE.RIDE);
				await Task.Delay(2000);

				await UserWindows.CloseActivityAsync(this);
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex, false);
			}
		}

		/// <summary>
		/// Each of the 3 rounds sends PAUSE, CONTINUE and LAP 2 s apart, 6 s per round, so with the
		/// lead-in and tail the whole run takes about 23.5 s.
		/// </summary>
		private async void TestHistoryLapsPause()
		{
			try
			{
				await UserWindows.ShowActivityAsync(this, "Añandiendo un history (laps+pause) ...");

				SendTaskCommand(RECORDING_TASK_CMD.START, RECORDING_MODE.RIDE);
				await Task.Delay(2500);

				SendTaskCommand(RECORDING_TASK_CMD.SAVING, RECORDING_MODE.RIDE);

				for (int lap=0; lap<3; lap++)
				{
					await Task.Delay(2000);
					SendTaskCommand(RECORDING_TASK_CMD.PAUSE, RECORDING_MODE.RIDE);

					await Task.Delay(2000);
					SendTaskCommand(RECORDING_TASK_CMD.CONTINUE, RECORDING_MODE.RIDE);

					await Task.Delay(2000);
					SendTaskCommand(RECORDING_TASK_CMD.LAP, RECORDING_MODE.RIDE);
				}

				await Task.Delay(1000);
				SendTaskCommand(RECORDING_TASK_CMD.STOP, RECORDING_MODE.RIDE);
				await Task.Delay(2000);

				await UserWindows.CloseActivityAsync(this);
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex, false);
			}
		}

		/// <summary>
		/// Repeats a short START, SAVING, STOP cycle 100 times with 3.5 s of delays each, about 350
		/// s plus UI updates; the label counts down from 100 to 1.
		/// </summary>
		private async void TestHistory100()
		{
			try
			{
				await UserWindows.ShowActivityAsync(this, "Añandiendo 100 history ...");

				for (int i=100; i>0; i--)
				{
					string text = string.Format("History {0} ...", i);
					await UserWindows.ModifyActivityAsync(this, text, true);

					SendTaskCommand(RECORDING_TASK_CMD.START, RECORDING_MODE.RIDE);

					await Task.Delay(500);
					SendTaskCommand(RECORDING_TASK_CMD.SAVING, RECORDING_MODE.RIDE);

					await Task.Delay(1000);
					SendTaskCommand(RECORDING_TASK_CMD.STOP, RECORDING_MODE.RIDE);
					await Task.Delay(2000);
				}

				await UserWindows.CloseActivityAsync(this);
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex, false);
			}
		}

		/// <summary>
		/// The message object itself is passed as sender, so TSender is RecordingTaskCmdMessage; a
		/// subscriber only receives it when it subscribes with that sender type and the name
		/// "RecordingTaskCmdMessage".
		/// </summary>
		private void SendTaskCommand(RECORDING_TASK_CMD cmd, RECORDING_MODE recording_mode)
		{
			MessagingCenter.Send(new RecordingTaskCmdMessage()
			{
				RecordingTaskCmd = cmd,
				RecordingMode = recording_mode
			},
			"RecordingTaskCmdMessage");
		}
	}
}
