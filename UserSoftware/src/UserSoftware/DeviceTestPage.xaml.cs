using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.HeartRateMeter_Bth;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.HeartRateMeter_Interfaces;

namespace UserSoftware
{
	public partial class DeviceTestPage : ContentPage
	{
		IBthDrv m_bth_drv;
		List<IBthDevice> m_list_hrm;
		List<IBthDevice> m_list_bpm;
		IxroraHeartRateMeter_BthDev m_hrm_connected;
		IxroraBikePowerMeter_BthDev m_bpm_connected;
		int m_hrm_msgs;
		int m_bpm_msgs;

		cntrl_panel_device_status m_device_bth;
		cntrl_panel_device_status m_device_gps;

		public DeviceTestPage()
		{
			m_bth_drv = Program.BthDrv;

			InitializeComponent();
			btn_check_device_status.Clicked += Btn_check_device_status_Clicked;
			btn_scanning_devices_start.Clicked += Btn_scanning_devices_start_Clicked;
			btn_devices_connect.Clicked += Btn_devices_connect_Clicked;
			btn_devices_disconnect.Clicked += Btn_devices_disconnect_Clicked;

			btn_pwr_fast.Clicked += Btn_pwr_fast_Clicked;
			btn_pwr_slow.Clicked += Btn_pwr_slow_Clicked;

			m_device_bth = new cntrl_panel_device_status();
			m_device_bth.DeviceName = "BTH";
			this.layout_devices.Children.Add(m_device_bth);
			m_device_gps = new cntrl_panel_device_status();
			m_device_gps.DeviceName = "GPS";
			this.layout_devices.Children.Add(m_device_gps);
		}

		// Evento usuario: comprobar estado de los dispositivos
		void Btn_check_device_status_Clicked(object sender, EventArgs e)
		{
			try
			{
				IBthDrv bth_drv = Program.BthDrv;
				bool bth_ok = m_bth_drv.IsBluetoothEnabled();
				m_device_bth.DeviceConnected = bth_ok;

				Plugin.Geolocator.Abstractions.IGeolocator gps_drv = Program.GpsDrv;
				bool gps_ok = gps_drv.IsGeolocationAvailable && gps_drv.IsGeolocationEnabled;
				m_device_gps.DeviceConnected = gps_ok;

			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex);
			}
		}

		// Evento usuario: iniciar escaneo de dispositivos
		void Btn_scanning_devices_start_Clicked(object sender, EventArgs e)
		{
			// The whole scan runs inside BeginInvokeOnMainThread; the two 3000 ms waits are awaited
			// so the UI thread stays free; the Task.Run only defers the start.
			Task.Run(() =>
			{
				// Cambiar en el proceso en el thread principal
				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
						// Escaneo de sensores
						m_bth_drv.StartScanningForDevices(new Guid("00001818-0000-1000-8000-00805f9b34fb"));
						// Espera para descubrir algun dispositivo
						await m_bth_drv.SleepWithEvents(3000);
						// Parar el escaneo de sensores
						m_bth_drv.StopScanningForDevices();
						// Guarda en la lista
						m_list_bpm = m_bth_drv.GetDiscoveredBthDevices();
						// Visualizar en el control
						List<IBthDevice> list_bpm = m_list_bpm;
						// The picker rows are added in the same order as m_list_bpm, so a picker
						// SelectedIndex indexes straight into that list when connecting.
						Label lbl_bpm_count = bpm_lbl_scanning_devices_count;
						Picker lb_bpm = bpm_lb_scanning_devices;
						lb_bpm.Items.Clear();
						foreach(IBthDevice device in list_bpm)
						{
							string text = device.BthDeviceName;
							if (device.BthDeviceRssi_dbm.HasValue)
							{
								text += " rssi=" + device.BthDeviceRssi_dbm.Value;
							}
							lb_bpm.Items.Add(text);
						}
						if (lb_bpm.Items.Count > 0)
						{
							// Preselecting the first device means Connect uses it unless the user
							// picks another; an empty list leaves the index at -1.
							lb_bpm.SelectedIndex = 0;
						}
						lbl_bpm_count.Text = lb_bpm.Items.Count.ToString();
						// Escaneo de sensores
						m_bth_drv.StartScanningForDevices(new Guid("0000180d-0000-1000-8000-00805f9b34fb"));
						// Espera para descubrir algun dispositivo
						await m_bth_drv.SleepWithEvents(3000);
						// Parar el escaneo de sensores
						m_bth_drv.StopScanningForDevices();
						// Guarda en la lista
						m_list_hrm = m_bth_drv.GetDiscoveredBthDevices();
						// Visualizar en el control
						List<IBthDevice> list_hrm = m_list_hrm;
						// Same order rule as for the power meters: picker rows map one to one onto
						// m_list_hrm.
						Label lbl_hrm_count= hrm_lbl_scanning_devices_count;
						Picker lb_hrm = hrm_lb_scanning_devices;
						lb_hrm.Items.Clear();
						foreach(IBthDevice device in list_hrm)
						{
							string text = device.BthDeviceName;
							if (device.BthDeviceRssi_dbm.HasValue)
							{
								text += " rssi=" + device.BthDeviceRssi_dbm.Value;
							}
							lb_hrm.Items.Add(text);
						}
						if (lb_hrm.Items.Count > 0)
						{
							lb_hrm.SelectedIndex = 0;
						}
						lbl_hrm_count.Text = lb_hrm.Items.Count.ToString();
					}
					catch(Exception ex)
					{
						UserWindows.ShowWarning(this, ex);
					}
				});
			});
		}

		// Evento usuario: conectar dispositivos seleccionados
		void Btn_devices_connect_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Antes de realizar una conexion se desconectan los existene
				Btn_devices_disconnect_Clicked(null, null);
				// Obtener sensor de la lista
				IBthDevice bpm = null;
				// An index of -1 means no selection, so that sensor is skipped. An index is only
				// valid against the list from the last scan.
				int index = bpm_lb_scanning_devices.SelectedIndex;
				if (index >= 0)
				{
					bpm = m_list_bpm[index];
				}
				IBthDevice hrm = null;
				index = hrm_lb_scanning_devices.SelectedIndex;
				if (index >= 0)
				{
					hrm = m_list_hrm[index];
				}
				// Poner contador de mensajes a cero
				m_hrm_msgs = 0;
				// Counters are reset before connecting because the message handlers may start
				// counting as soon as Connect subscribes.
				m_bpm_msgs = 0;
				// Si se ha seleccionado bike power meter lo conecto
				if (bpm != null)
				{
					// The new instance is stored before Connect, so if Connect throws, the field
					// still holds an unconnected device that disconnect skips.
					m_bpm_connected = new IxroraBikePowerMeter_BthDev();
					try
					{
						// The handler is attached before Connect so no early message is lost, and
						// it is detached again if Connect fails.
						m_bpm_connected.ev_ant_msg += OnAntMsg;
						m_bpm_connected.Connect(bpm);
					}
					catch (Exception)
					{
						// This is rethrown to the outer catch, so a power meter failure also stops
						// the heart rate meter from being connected.
						m_bpm_connected.ev_ant_msg -= OnAntMsg;
						throw;
					}
				}
				// Si se ha seleccionado heart rate meter lo conecto
				if (hrm != null)
				{
					m_hrm_connected = new IxroraHeartRateMeter_BthDev();
					try
					{
						m_hrm_connected.ev_hr_msg += OnHeartRateMsg;
						m_hrm_connected.Connect(hrm);
					}
					catch (Exception)
					{
						m_hrm_connected.ev_hr_msg -= OnHeartRateMsg;
						throw;
					}
				}
			}
			catch(Exception ex)
			{
				UserWindows.ShowWarning(this, ex);
			}
		}

		// Evento usuario: desconectar dispositivos conectados
		void Btn_devices_disconnect_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Si se ha iniciado la conexion del bike power meter 
				if (m_bpm_connected != null && m_bpm_connected.IsConnected())
				{
					m_bpm_connected.ev_ant_msg -= OnAntMsg;
					m_bpm_connected.Disconnect();
					m_bpm_connected = null;
				}
				// Si se ha iniciado la conexion del heart rate meter
				if (m_hrm_connected != null && m_hrm_connected.IsConnected())
				{
					m_hrm_connected.ev_hr_msg -= OnHeartRateMsg;
					m_hrm_connected.Disconnect();
					m_hrm_connected = null;
				}
			}
			catch(Exception ex)
			{
				UserWindows.ShowWarning(this, ex);
			}
		}

		/// <summary>
		/// Throws NullReferenceException, shown as a warning, when no power meter is connected.
		/// </summary>
		void Btn_pwr_fast_Clicked(object sender, EventArgs e)
		{

			try
			{
				// Enviar comando con CRC por defecto
				m_bpm_connected.CmdStartRawData(
					null,
					CGlobal.PWR_FREQ_ADVACED_transmission_duration_min,
					CGlobal.PWR_FREQ_ADVACED_rate_fastdata_samplespersec,
					CGlobal.PWR_FREQ_ADVACED_rate_slowdata_samplespersec,
					false);
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex);
			}
		}

		/// <summary>
		/// Despite the button name, this stops the raw data stream instead of switching its rate.
		/// </summary>
		void Btn_pwr_slow_Clicked(object sender, EventArgs e)
		{

			try
			{
				// Enviar comando con CRC por defecto
				m_bpm_connected.CmdStopRawData(null);
			}
			catch (Exception ex)
			{
				UserWindows.ShowWarning(this, ex);
			}
		}


		void OnAntMsg(ANT_MSG msg)
		{
			// Driver callbacks may arrive off the UI thread, so the counter and payload text are
			// built under a lock and the labels are set on the main thread.
			lock (this)
			{
				// Cuenta de mensajes
				m_bpm_msgs++;
				// Resumen del mensaje
				string raw_data = "";
				foreach (byte b in msg.MsgPayLoad)
				{
					// Each payload byte becomes two hex digits and a space, e.g. 0x0A, 0xFF gives
					// "0A FF ".
					raw_data = raw_data + b.ToString("X2") + " ";
				}

				Device.BeginInvokeOnMainThread(() =>
				{
					this.lbl_bpm_msg_count.Text = m_bpm_msgs.ToString();
					this.lbl_bpm_msg_raw.Text = raw_data;
					// Only ANT_MSG_10 carries instantaneous power; any other message type shows
					// "-".
					if (msg is ANT_MSG_10)
					{
						ANT_MSG_10 m = msg as ANT_MSG_10;
						this.lbl_bpm_msg_meas.Text = m.msg10_instantaneous_power_w.ToString();
					}
					else
					{
						this.lbl_bpm_msg_meas.Text = "-";
					}
					// The time shows to 0.1 ms with the UTC offset, e.g. 14:05:09.1234+02:00.
					this.lbl_bpm_msg_time.Text = msg.MsgTimeReceived.ToString("HH:mm:ss.ffffzzz");
				});

			}
		}

		void OnHeartRateMsg(HEART_RATE_MSG msg)
		{
			// Same lock and main-thread pattern as OnAntMsg, applied to heart rate messages.
			lock (this)
			{
				// Cuenta de mensajes
				m_hrm_msgs++;
				// Resumen del mensaje
				string raw_data = "";
				foreach (byte b in msg.MsgPayLoad)
				{
					raw_data = raw_data + b.ToString("X2") + " ";
				}

				Device.BeginInvokeOnMainThread(() =>
				{
					this.lbl_hrm_msg_count.Text = m_hrm_msgs.ToString();
					this.lbl_hrm_msg_raw.Text = raw_data;
					this.lbl_hrm_msg_meas.Text = msg.MsgHeartRateMeasurement.ToString();
					this.lbl_hrm_msg_time.Text = msg.MsgTimeReceived.ToString("HH:mm:ss.ffffzzz");
				});

			}
		}

	}
}
