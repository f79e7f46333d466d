/*
 * Service panel for a connected power meter, refreshed by a timer on the UI thread. Each tick
 * shows the meter's identity, firmware and battery data, reads the filter level, the gauge offset
 * and the left balance, and sends a pending balance change. Button handlers pick and load a
 * firmware file, run a three-step manual calibration, and queue a new balance value for the timer
 * to send. ANT connect and disconnect callbacks reset the flags and the calibration state so that
 * each value is read again for the newly connected meter. The firmware load runs on a worker
 * thread while the UI thread pumps messages, and the progress callbacks marshal back onto the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Ixrora.SupportLib;
using Ixrora.SupportLib.WindowsForms;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Ant;

using Support;

namespace UserSoftware
{
    public partial class frm_service_mode : usercontrol_menu, IPanelMain, IPanelAntMsg, IxroraBikePowerMeter_FwLoadProgressEvents
    {
        /// <summary>
        /// Set only by the Load event; until then Show and Hide do nothing and QueryHide returns
        /// false, so the panel cannot be left.
        /// </summary>
        bool m_form_loaded;
        /// <summary>
        /// True between Show and Hide; AntConnected resets the ANT rate only while the panel is on
        /// screen.
        /// </summary>
        bool m_form_showed;
        /// <summary>
        /// True while a firmware load is running; it blocks both file buttons and makes QueryHide
        /// refuse to hide the panel.
        /// </summary>
        bool m_fw_loading;
        /// <summary>
        /// Once true, the timer stops asking for the filter level; only AntConnected clears it.
        /// </summary>
        bool m_filter_level_read;
        /// <summary>
        /// Cleared on connect and after a balance update succeeds, so the next tick reads TPC_left
        /// again and shows the value the meter now holds.
        /// </summary>
        bool m_balance_read;
        /// <summary>
        /// Set by the Program button once the input passes the range check; the timer keeps sending
        /// the update on every tick until one send succeeds.
        /// </summary>
        bool m_balance_to_program;
        /// <summary>
        /// Left balance in hundredths of a percent, so 45.5 % is kept as 4550.
        /// </summary>
        long m_balance_left_to_program;
        /// <summary>
        /// Gauge offset reading sequence; the START states ask the timer tick to read the offset,
        /// and the FINISHED states only decide which text boxes show values.
        /// </summary>
        private enum READ_CALIBRATION_STATE
        {
            START_CURR_CAL_READ = 0,
            FINISHED_CURR_CAL_READ = 1,
            START_LAST_CAL_READ = 2,
            FINISHED_LAST_CAL_READ = 3
        };
        /// <summary>
        /// Starts at START_CURR_CAL_READ (value 0), so the first tick after creation reads the
        /// offset.
        /// </summary>
        READ_CALIBRATION_STATE m_calibration_state;
        /// <summary>
        /// Filled when the first read after a connect succeeds; the display switch reads it only in
        /// states that come after that read.
        /// </summary>
        int? m_calibration_value;
        int? m_last_calibration_value;

        /// <summary>
        /// Captions are localised before the theme colours are applied, and the nested group boxes
        /// then get the second group box palette over the theme defaults.
        /// </summary>
        public frm_service_mode()
        {
            InitializeComponent();
            ApplyLanguage();

            CTheme.FixColors(this);
            Support.AppTheme.Instance.FixColors_White(pn_back);

            MainMenu_Initialize();
            gb_manid.CaptionBackColor = Support.AppTheme.GroupBox2BackColor;
            gb_manid.CaptionForeColor = Support.AppTheme.GroupBox2ForeColor;
            gb_productid.CaptionBackColor = Support.AppTheme.GroupBox2BackColor;
            gb_productid.CaptionForeColor = Support.AppTheme.GroupBox2ForeColor;
            gb_batteryid.CaptionBackColor = Support.AppTheme.GroupBox2BackColor;
            gb_batteryid.CaptionForeColor = Support.AppTheme.GroupBox2ForeColor;

            gb_fwfile.CaptionBackColor = Support.AppTheme.GroupBox2BackColor;
            gb_fwfile.CaptionForeColor = Support.AppTheme.GroupBox2ForeColor;
            gb_upgrade_proccess.CaptionBackColor = Support.AppTheme.GroupBox2BackColor;
            gb_upgrade_proccess.CaptionForeColor = Support.AppTheme.GroupBox2ForeColor;
        }

        /// <summary>
        /// Selects this panel's menu entry, sets the standard ANT rate and shows the balance group
        /// for INPOWER1 and INPOWER3 only. INPOWER2, INPOWER4 and any other model leave
        /// balance_visible false, which hides the group.
        /// </summary>
        public void IPanelMain_Show()
        {
            if (!m_form_loaded) return;
            MainMenu_SelectOption(CGlobal.CAPTION_SERVICE_MODE);
            MainMenu_Show();

            CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);

            bool balance_visible = false;
            switch(CfgDataMgr.Instance.CfgPwrData.power_model)
            {
                case POWER_MODEL.INPOWER1:
                case POWER_MODEL.INPOWER3:
                    balance_visible = true;
                    break;
                case POWER_MODEL.INPOWER2:
                case POWER_MODEL.INPOWER4:
                    balance_visible = false;
                    break;
            }
            WindowsFormsUtils.SetVisible(gb_balance_program, balance_visible);
            
            // The 250 ms refresh timer runs only while the panel is shown; Hide stops it.
            refresh_timer.Enabled = true;
            m_form_showed = true;
        }
        /// <summary>
        /// Refuses to hide while a firmware load is running.
        /// </summary>
        public bool IPanelMain_QueryHide()
        {
            if (!m_form_loaded) return false;
            return !m_fw_loading;
        }
        public void IPanelMain_Hide()
        {
            if (!m_form_loaded) return;
            refresh_timer.Enabled = false;
            m_form_showed = false;
        }

        /// <summary>
        /// A new connection may be a different meter, so the filter level, the balance and the
        /// gauge offset are read again, and any balance change that has not been sent yet is
        /// dropped.
        /// </summary>
        public void IPanelAntMsg_AntConnected()
        {
            if(m_form_showed) CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);
            m_filter_level_read = false;
            m_balance_read = false;
            m_balance_to_program = false;
            m_calibration_state = READ_CALIBRATION_STATE.START_CURR_CAL_READ;
        }
        /// <summary>
        /// Only the calibration state is reset here; the other read flags stay as they are until
        /// the next connect.
        /// </summary>
        public void IPanelAntMsg_AntDisconnected(bool signal_lost)
        {
            m_calibration_state = READ_CALIBRATION_STATE.START_CURR_CAL_READ;
        }
        public void IPanelAntMsg_AntMsgHandler(ANT_MSG msg)
        {}
        public void IPanelAntMsg_UpdateData()
        {}

        /// <summary>
        /// Labels get a trailing colon appended to the localised text.
        /// </summary>
        private void ApplyLanguage()
        {
            gb_id_data.Caption = MsgLocale.frm_service_mode_gb_id_data;
            gb_manid.Caption = MsgLocale.frm_service_mode_gb_manid;
            gb_productid.Caption = MsgLocale.frm_service_mode_gb_productid;
            gb_batteryid.Caption = MsgLocale.frm_service_mode_gb_batteryid;
            gb_firmware_upgrade.Caption = MsgLocale.frm_service_mode_gb_firmware_upgrade;
            gb_fwfile.Caption = MsgLocale.frm_service_mode_gb_fwfile;
            gb_upgrade_proccess.Caption = MsgLocale.frm_service_mode_gb_upgrade_proccess;
            gb_calibration.Caption = MsgLocale.frm_service_mode_gb_calibration;
            gb_balance_program.Caption = MsgLocale.frm_service_mode_gb_balance_program;

            lbl_manid_manufacturer.Text = MsgLocale.frm_service_mode_lbl_manid_manufacturer + ":";
            lbl_manid_model_number.Text = MsgLocale.frm_service_mode_lbl_manid_model_number + ":";
            lbl_manid_hw_revision.Text = MsgLocale.frm_service_mode_lbl_manid_hw_revision + ":";
            lbl_productid_serial_number.Text = MsgLocale.frm_service_mode_lbl_productid_serial_number + ":";
            lbl_productid_firmware_revision.Text = MsgLocale.frm_service_mode_lbl_productid_firmware_revision + ":";
            lbl_batteryid_battery_status.Text = MsgLocale.frm_service_mode_lbl_batteryid_battery_status + ":";
            lbl_batteryid_estimated_battery.Text = MsgLocale.frm_service_mode_lbl_batteryid_estimated_battery + ":";
            lbl_fwfile_name.Text = MsgLocale.frm_service_mode_lbl_fwfile_name + ":";
            lbl_fwfile_firmware_revison.Text = MsgLocale.frm_service_mode_lbl_fwfile_firmware_revison + ":";
            lbl_upgrade_proccess_status.Text = MsgLocale.frm_service_mode_lbl_upgrade_proccess_status + ":";
            lbl_calibration_calibration_value.Text = MsgLocale.frm_service_mode_lbl_calibration_calibration_value + ":";
            lbl_calibration_last_calibration_value.Text = MsgLocale.frm_service_mode_lbl_calibration_last_calibration_value + ":";
            lbl_balance_program_balance_left.Text = MsgLocale.frm_service_mode_lbl_balance_program_balance_left + ":";
            lbl_balance_program_balance_right.Text = MsgLocale.frm_service_mode_lbl_balance_program_balance_right + ":";
            lbl_balance_program_current_value.Text = MsgLocale.frm_service_mode_lbl_balance_program_current_value + ":";
            lbl_balance_program_new_value.Text = MsgLocale.frm_service_mode_lbl_balance_program_new_value + ":";

            // Each button caption is a format string whose {0} receives a line break, so the
            // caption can wrap onto two lines inside the flat button.
            btn_select_file.Text_ = String.Format(MsgLocale.frm_service_mode_btn_select_file, Environment.NewLine);
            btn_load_file.Text_ = String.Format(MsgLocale.frm_service_mode_btn_load_file, Environment.NewLine);
            btn_calibration_calibrate.Text_ = String.Format(MsgLocale.frm_service_mode_btn_calibration_calibrate, Environment.NewLine);
            btn_balance_program.Text_ = String.Format(MsgLocale.frm_service_mode_btn_balance_program, Environment.NewLine);

            chk_ignore_revision_check.Text = MsgLocale.frm_service_mode_chk_ignore_revision_check;
        }
        private void ResetData()
        {
        }
        /// <summary>
        /// Sends a fixed value under the "IxroraPassword" calibration id. It is called right before
        /// each TPC_left update.
        /// </summary>
        private void SendIxroraPassword()
        {
            string cal_name = "IxroraPassword";
            int cal_id = CCalibrationMgr.Instance.GetIdFromCalName(cal_name);
            long calibration_u16_data = 28599033;

            IIxroraBikePowerMeter pwr = CConnectionStatusMgr.Instance.Ant_GetPwr(true);
            // The return value is not checked, so the TPC_left update that follows is sent whether
            // or not this call succeeded.
            pwr.SendCalibrationUpdate(cal_id, calibration_u16_data);
        }

        private void frm_service_mode_Load(object sender, EventArgs e)
        {
            m_form_loaded = true;
        }

        /// <summary>
        /// Lets the user choose a .fw file and parses its header to show the file's firmware
        /// version; the file itself is read again when Load File is clicked.
        /// </summary>
        private void btn_select_file_Click(object sender, EventArgs e)
        {
            if (m_fw_loading) return;
            try
            {
                // The timer is stopped while the modal dialog is open, and the finally block turns
                // it back on even when the header cannot be parsed.
                refresh_timer.Enabled = false;

                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = MsgLocale.file_fw + " (.fw)|*.fw|" + MsgLocale.file_all + " (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.Title = MsgLocale.frm_service_mode_btn_select_file_Click_load_msg;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string file_name = dlg.FileName;
                    long magic_number; long file_dev_sw_version; long load_constant_a; long load_constant_b;
                    long firmware_file_crc; long firmware_type; long firmware_file_size; long firmware_version;
                    long hw_m; long hw_version_flags; long manuf_m; long manuf_id; long hw_sub; long manuf_dev_flags; long file_count;
                    List<long> manufid_list;
                    byte[] file_buffer;

                    IxroraBikePowerMeter_AntDev.ReadFile(file_name, out file_buffer);
                    // Of all the header fields, only firmware_version is used; a bad or unreadable
                    // file throws here and is shown as a warning, leaving the previous file name
                    // in place.
                    IxroraBikePowerMeter_AntDev.FwLoadFile_ReadHeader(file_buffer, out magic_number, out file_dev_sw_version,
                        out load_constant_a, out load_constant_b, out firmware_file_crc, out firmware_type,
                        out firmware_file_size, out firmware_version, out hw_m, out hw_version_flags,
                        out manuf_m, out manuf_id, out hw_sub, out manuf_dev_flags, out file_count, out manufid_list);
                        
                    txt_file_name.Text = file_name;
                    // Puts the caret after the last character of the path.
                    txt_file_name.SelectionStart = txt_file_name.Text.Length;
                    // The version is kept in thousandths, so 2123 is shown as "2.123" with the
                    // current culture's decimal separator.
                    txt_file_firmware_version.Text = String.Format("{0:.000}", ((double)firmware_version)/1000.0);
                    txt_upgrade_status.Text = "";
                    progbar_upgrade.Value = progbar_upgrade.Minimum;
                }
            }
            catch(Exception ex)
            {
                UserWindows.ShowWarning(ex, null, false);
            }
            finally
            {
                refresh_timer.Enabled = true;
            }
        }
        /// <summary>
        /// Loads the chosen file into the meter on a worker thread and reports the result once the
        /// thread ends. The click returns without loading when no file is selected or no meter is
        /// available.
        /// </summary>
        private void btn_load_file_Click(object sender, EventArgs e)
        {
            if (m_fw_loading) return;
            Cursor form_cursor = this.Cursor;

            try
            {
                bool loading_result = false;
                string loading_result_msg = "";
                string toast_err_msg = "";
                IxroraBikePowerMeterFwLoadSwVersionException loading_IxroraBikePowerMeterFwLoadSwVersionException = null;
                Exception loading_Exception = null;

                string file_name = txt_file_name.Text;
                // The file name box is read-only and filled only by Select File, so empty means
                // nothing has been chosen yet.
                if (file_name == "")
                {
                    UserWindows.ShowWarning(MsgLocale.frm_service_mode_btn_load_file_Click_no_file_selected, null, false);
                    return;
                }
                bool ignore_revision_check = chk_ignore_revision_check.Checked;
                IIxroraBikePowerMeter pwr = CConnectionStatusMgr.Instance.Ant_GetPwr(true);
                // This return and the one above still pass through the finally block, which
                // restores the cursor, the timer and the toast setting.
                if (pwr == null) return;

                Cursor = Cursors.WaitCursor;
                refresh_timer.Enabled = false;
                m_fw_loading = true;
                // Cleared before each load so that the failure log holds only this attempt's
                // progress messages.
                m_fwload_log = "";

                // The worker reports back only through the captured local variables, and the UI
                // thread reads them after Join returns.
                Thread thrd = new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            // Toast notifications are turned off for the length of the load and
                            // turned back on in the outer finally block.
                            CConnectionStatusMgr.Instance.Show_Toast_Notification = false;
                            byte[] file_buffer;
                            IxroraBikePowerMeter_AntDev.ReadFile(file_name, out file_buffer);
                            loading_result = pwr.FwLoadFile(file_buffer, this, ignore_revision_check, MsgLocale.frm_service_mode_btn_load_file_Click_loading_firmware_file_caption);
                            if (loading_result)
                            {
                                loading_result_msg = MsgLocale.frm_service_mode_btn_load_file_Click_msg_firmware_loaded;
                            }
                            else
                            {
                                // On failure, the serial number, the time and the collected
                                // progress log are written to firmware_upgrade.log in a folder
                                // named after the product under My Documents; an error while
                                // writing the log is ignored.
                                string log_path = OS.GetMyDocumentsDirectory();
                                log_path = Path.Combine(log_path, CGlobal.GetVersionInfo().ProductName);
                                if (!Directory.Exists(log_path)) Directory.CreateDirectory(log_path);
                                log_path = Path.Combine(log_path, "firmware_upgrade.log");
                                try
                                {
                                    using (StreamWriter sw = new StreamWriter(log_path))
                                    {
                                        sw.Write("INpower Serial Number : " + pwr.Serial_Number.ToString() + Environment.NewLine);
                                        sw.Write("Upgrade Date          : " + DateTime.Now.ToString("HH:mm:ss dd-MMM-yyyy") + Environment.NewLine);
                                        sw.Write(m_fwload_log);
                                    }
                                }
                                catch
                                {
                                }

                                loading_result_msg = MsgLocale.frm_service_mode_btn_load_file_Click_msg_firmware_not_loaded;
                                toast_err_msg = loading_result_msg + Environment.NewLine + Environment.NewLine +
                                    String.Format(MsgLocale.frm_service_mode_btn_load_file_Click_msg_firmware_not_loaded_notification,
                                    Environment.NewLine, log_path);
                            }
                        }
                        catch(IxroraBikePowerMeterFwLoadSwVersionException ex)
                        {
                            // A version exception is kept apart so that only its message is shown,
                            // while any other exception is shown in full.
                            loading_IxroraBikePowerMeterFwLoadSwVersionException = ex;
                        }
                        catch(Exception ex)
                        {
                            loading_Exception = ex;
                        }
                    }));
                thrd.Start();
                // Waiting in steps of 1 ms while calling DoEvents keeps the window responsive and
                // lets the BeginInvoke progress updates run during the load.
                for (; ; )
                {
                    if (thrd.Join(1)) break;
                    Application.DoEvents();
                }

                // Only one outcome is reported: a version exception comes first, then any other
                // exception, then success as an info box, and otherwise a long toast that names
                // the log file.
                txt_upgrade_status.Text = loading_result_msg;
                if (loading_IxroraBikePowerMeterFwLoadSwVersionException != null)
                    UserWindows.ShowWarning(loading_IxroraBikePowerMeterFwLoadSwVersionException.Message, MainForm.Instance, false);
                else if (loading_Exception != null)
                    UserWindows.ShowWarning(loading_Exception, MainForm.Instance, false);
                else if (loading_result)
                    UserWindows.ShowInfo(loading_result_msg, MainForm.Instance, true);
                else
                    UserWindows.ShowToastNotification(toast_err_msg, CGlobal.NOTIFICATION_DURATION_LONG, null);
            }
            catch(Exception ex)
            {
                UserWindows.ShowWarning(ex, null, false);
            }
            finally
            {
                // Runs for every exit path, so the flags and the timer are restored even after an
                // early return or an exception.
                this.Cursor = form_cursor;
                m_fw_loading = false;
                refresh_timer.Enabled = true;
                CConnectionStatusMgr.Instance.Show_Toast_Notification = true;
            }
        }

        /// <summary>
        /// Filled through AddLog during a load and written to the log file only if the load fails.
        /// </summary>
        string m_fwload_log = "";
        public void IxroraBikePowerMeter_FwLoadProgressEvents_SetCaption(string caption)
        {}
        /// <summary>
        /// Progress callbacks can arrive from the loader thread; these setters post the change to
        /// the UI thread with BeginInvoke and set it directly only when already on that thread.
        /// </summary>
        public void IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg(string retry_msg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    txt_upgrade_status.Text = retry_msg;
                }));
                return;
            }
            txt_upgrade_status.Text = retry_msg;
        }
        /// <summary>
        /// Same marshalling pattern for the progress bar's minimum, maximum and value.
        /// </summary>
        public void IxroraBikePowerMeter_FwLoadProgressEvents_SetMin(int value)
        {
            if (progbar_upgrade.InvokeRequired)
            {
                progbar_upgrade.BeginInvoke(new Action(() =>
                {
                    progbar_upgrade.Minimum = value;
                }));
                return;
            }
            progbar_upgrade.Minimum = value;
        }
        public void IxroraBikePowerMeter_FwLoadProgressEvents_SetMax(int value)
        {
            if (progbar_upgrade.InvokeRequired)
            {
                progbar_upgrade.BeginInvoke(new Action(() =>
                {
                    progbar_upgrade.Maximum = value;
                }));
                return;
            }
            progbar_upgrade.Maximum = value;
        }
        public void IxroraBikePowerMeter_FwLoadProgressEvents_SetValue(int value)
        {
            if (progbar_upgrade.InvokeRequired)
            {
                progbar_upgrade.BeginInvoke(new Action(() =>
                {
                    progbar_upgrade.Value = value;
                }));
                return;
            }
            progbar_upgrade.Value = value;
        }
        /// <summary>
        /// Appends the text as it is, with no separator; the caller's messages supply any line
        /// breaks.
        /// </summary>
        public void IxroraBikePowerMeter_FwLoadProgressEvents_AddLog(string msg)
        {
            m_fwload_log += msg;
        }

        /// <summary>
        /// Each tick fills the text boxes from the latest messages and clears every group whose
        /// message or read result is missing. For example, with no connection all flags stay false
        /// and every field is blanked.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            bool show_msg50 = false;
            bool show_msg51 = false;
            bool show_msg52 = false;
            bool show_filterlevel = false;
            bool show_balance = false;
            bool do_nothing = false;

            try
            {
                gb_balance_program.Refresh();

                if (CConnectionStatusMgr.Instance.Ant_IsConnected())
                {
                    IIxroraBikePowerMeter pwr = CConnectionStatusMgr.Instance.Ant_GetPwr(true);
                    if (pwr != null)
                    {
                        #region Parse message
                        // LastMsg50 and the other two messages may be null when the meter has not
                        // sent them yet; their groups are blanked further down.
                        ANT_MSG_50 msg50 = pwr.LastMsg50;
                        if (msg50 != null)
                        {
                            show_msg50 = true;
                            msg50_txt_hwrev.Text = String.Format("{0}", msg50.msg50_hw_revision);
                            // A recognised manufacturer is shown by name; any other ID is shown as
                            // its number.
                            msg50_txt_manid.Text = String.Format("{0}", pwr.IsValidManufacturer() ? "KESTREL" : msg50.msg50_manufacturer_id.ToString());
                            POWER_MODEL pm = pwr.GetPowerModel();
                            if (pm != POWER_MODEL.UNKNOWN) msg50_txt_modelnum.Text = CGlobal.GetPwr_ModelName_ToString(pm);
                            else msg50_txt_modelnum.Text = String.Format("{0}", msg50.msg50_model_number.ToString());
                        }

                        ANT_MSG_51 msg51 = pwr.LastMsg51;
                        if (msg51 != null)
                        {
                            show_msg51 = true;
                            // A revision below 1000 shows as a loader version, for example 950
                            // gives "LOADER (.950)". Loader mode then skips every calibration read
                            // and write for this tick.
                            double fw_version = (((double)msg51.msg51_sw_revision) / 1000.0);
                            if (fw_version < 1.0)
                            {
                                msg51_txt_swrev.Text = "LOADER (" + String.Format("{0:.000}", fw_version) + ")";
                                do_nothing = true;
                            }
                            else
                            {
                                msg51_txt_swrev.Text = String.Format("{0:.000}", fw_version);
                            }
                            msg51_txt_serialnum.Text = msg51.msg51_serial_number.ToString();
                        }

                        ANT_MSG_52 msg52 = pwr.LastMsg52;
                        if (msg52 != null)
                        {
                            show_msg52 = true;
                            string desc_field = "";
                            // Each battery status picks a text, an icon and an hour range. A
                            // status outside these five cases leaves the description empty and
                            // keeps the previous icon and range.
                            switch (msg52.msg52_battery_status)
                            {
                                case ANT_MSG_52.BATTERY_STATUS.BATTERY_NEW:
                                    desc_field = MsgLocale.battery_status_New;
                                    picturebox_battery_estimated.Image = Properties.Resources.battery_3_3;
                                    lbl_battery_estimated.Text = "/ 240 .. 300 " + CDataConversionMgr.Instance.ApplyLanguage("hours", 
                                        CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                                    break;
                                case ANT_MSG_52.BATTERY_STATUS.BATTERY_GOOD:
                                    desc_field = MsgLocale.battery_status_Good;
                                    picturebox_battery_estimated.Image = Properties.Resources.battery_2_3;
                                    lbl_battery_estimated.Text = "/ 180 .. 240 " + CDataConversionMgr.Instance.ApplyLanguage("hours", 
                                        CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                                    break;
                                case ANT_MSG_52.BATTERY_STATUS.BATTERY_OK:
                                    desc_field = MsgLocale.battery_status_Ok;
                                    picturebox_battery_estimated.Image = Properties.Resources.battery_1_3;
                                    lbl_battery_estimated.Text = "/ 120 .. 180 " + CDataConversionMgr.Instance.ApplyLanguage("hours", 
                                        CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                                    break;
                                case ANT_MSG_52.BATTERY_STATUS.BATTERY_LOW:
                                    desc_field = MsgLocale.battery_status_Low;
                                    picturebox_battery_estimated.Image = Properties.Resources.battery_0_3;
                                    lbl_battery_estimated.Text = "/ 60 .. 120 " + CDataConversionMgr.Instance.ApplyLanguage("hours", 
                                        CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                                    break;
                                case ANT_MSG_52.BATTERY_STATUS.BATTERY_CRITICAL:
                                    desc_field = MsgLocale.battery_status_Critical;
                                    picturebox_battery_estimated.Image = Properties.Resources.battery_critical;
                                    lbl_battery_estimated.Text = "/ 0 .. 60 " + CDataConversionMgr.Instance.ApplyLanguage("hours", 
                                        CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                                    break;
                            }

                            // For example, "Good (3.05 V)" shows the voltage with two decimals.
                            msg52_txt_descfield.Text = desc_field + " (" + msg52.msg52_battery_voltage_volt.ToString("0.00") + " V)";
                            if(!picturebox_battery_estimated.Visible) picturebox_battery_estimated.Visible = true;
                            if(!lbl_battery_estimated.Visible) lbl_battery_estimated.Visible = true;
                        }

                        if (!do_nothing)
                        {
                            if (!m_filter_level_read)
                            {
                                bool read_filter_level = true;
                                // Every model reads the filter level, except INPOWER1, which reads
                                // it only once message 51 has arrived and its revision is at least
                                // 2123.
                                if (pwr.GetPowerModel() == POWER_MODEL.INPOWER1)
                                {
                                    if ((msg51 != null) && (msg51.msg51_sw_revision >= 2123)) read_filter_level = true;
                                    else read_filter_level = false;
                                }
                                if (read_filter_level)
                                {
                                    try
                                    {
                                        string cal_name = "FilterLevel";
                                        int cal_id = CCalibrationMgr.Instance.GetIdFromCalName(cal_name);
                                        long calibration_u16_data;
                                        if (pwr.SendCalibrationRequest(cal_id, out calibration_u16_data))
                                        {
                                            m_filter_level_read = true;
                                            txt_filter_level.Text = calibration_u16_data.ToString();
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                            show_filterlevel = m_filter_level_read;

                            // Only one read runs per tick. A read that moves the state from
                            // START_CURR to FINISHED_CURR does not also meet the START_LAST test,
                            // and a failed read keeps the START state so the next tick tries
                            // again.
                            if ((m_calibration_state == READ_CALIBRATION_STATE.START_CURR_CAL_READ) || (m_calibration_state == READ_CALIBRATION_STATE.START_LAST_CAL_READ))
                            {
                                try
                                {
                                    int calibration_data;
                                    ReadCalibration(pwr, out calibration_data);
                                    if (m_calibration_state == READ_CALIBRATION_STATE.START_CURR_CAL_READ)
                                    {
                                        m_calibration_value = calibration_data;
                                        m_calibration_state = READ_CALIBRATION_STATE.FINISHED_CURR_CAL_READ;
                                    }
                                    if (m_calibration_state == READ_CALIBRATION_STATE.START_LAST_CAL_READ)
                                    {
                                        m_last_calibration_value = calibration_data;
                                        m_calibration_state = READ_CALIBRATION_STATE.FINISHED_LAST_CAL_READ;
                                    }
                                }
                                catch
                                { }
                            }

                            // The balance is handled only while its group is visible, which Show
                            // decides from the power model.
                            if (gb_balance_program.Visible)
                            {
                                if (!m_balance_read)
                                {
                                    try
                                    {
                                        string cal_name = "TPC_left";
                                        int cal_id = CCalibrationMgr.Instance.GetIdFromCalName(cal_name);
                                        long calibration_u16_data;
                                        if (pwr.SendCalibrationRequest(cal_id, out calibration_u16_data))
                                        {
                                            m_balance_read = true;
                                            // The meter holds hundredths, so 4550 is shown as
                                            // "45.50" with invariant formatting.
                                            double balance_left = calibration_u16_data / 100.0;
                                            txt_balance_left_curr.Text = balance_left.ToString(".00", System.Globalization.CultureInfo.InvariantCulture);
                                            txt_balance_right_curr.Text = "100 - " + MsgLocale.frm_service_mode_lbl_balance_program_balance_left;
                                        }
                                    }
                                    catch
                                    { }
                                }
                                show_balance = m_balance_read;

                                // The password call comes first on every attempt; when the update
                                // succeeds, the read flag is cleared so the next tick reads back
                                // the new value.
                                if (m_balance_to_program)
                                {
                                    SendIxroraPassword();
                                    string cal_name = "TPC_left";
                                    int cal_id = CCalibrationMgr.Instance.GetIdFromCalName(cal_name);
                                    if (pwr.SendCalibrationUpdate(cal_id, m_balance_left_to_program))
                                    {
                                        m_balance_to_program = false;
                                        m_balance_read = false;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }

                // Fields whose data did not arrive on this tick are cleared, so stale values from
                // a lost connection do not stay on screen.
                if (!show_msg50)
                {
                    msg50_txt_hwrev.Text = "";
                    msg50_txt_manid.Text = "";
                    msg50_txt_modelnum.Text = "";
                }
                if (!show_msg51)
                {
                    msg51_txt_swrev.Text = "";
                    msg51_txt_serialnum.Text = "";
                }
                if (!show_msg52)
                {
                    msg52_txt_descfield.Text = "";
                    picturebox_battery_estimated.Visible = false;
                    lbl_battery_estimated.Visible = false;
                }
                if (!show_filterlevel) txt_filter_level.Text = "";

                // START_CURR shows nothing, FINISHED_CURR and START_LAST show the current value
                // only, and FINISHED_LAST shows both values.
                switch (m_calibration_state)
                {
                    case READ_CALIBRATION_STATE.START_CURR_CAL_READ:
                        txt_calibration_value.Text = "";
                        txt_last_calibration_value.Text = "";
                        break;
                    case READ_CALIBRATION_STATE.FINISHED_CURR_CAL_READ:
                    case READ_CALIBRATION_STATE.START_LAST_CAL_READ:
                        txt_calibration_value.Text = m_calibration_value.Value.ToString();
                        txt_last_calibration_value.Text = "";
                        break;
                    case READ_CALIBRATION_STATE.FINISHED_LAST_CAL_READ:
                        txt_calibration_value.Text = m_calibration_value.Value.ToString();
                        txt_last_calibration_value.Text = m_last_calibration_value.Value.ToString();
                        break;
                }
                if (!show_balance)
                {
                    txt_balance_left_curr.Text = "";
                    txt_balance_right_curr.Text = "";
                }
            }
            catch (Exception ex)
            {
                // The timer stays off after an error until Show or one of the file buttons turns
                // it back on, so the warnings are not repeated every 250 ms.
                refresh_timer.Enabled = false;
                UserWindows.ShowWarning(ex, null, false);
                UserWindows.ShowWarning(MsgLocale.error_refresh_timer_Tick_Exception, null, false);
            }
        }

        /// <summary>
        /// Validates the new left balance and only queues it; the actual send happens on a later
        /// timer tick.
        /// </summary>
        private void btn_balance_program_Click(object sender, EventArgs e)
        {
            try
            {
                if(txt_balance_left_new.Text == "")
                {
                    UserWindows.ShowInfo(String.Format(MsgLocale.input_value_is_empty, MsgLocale.frm_service_mode_lbl_balance_program_balance_left), null, false);
                    return;
                }
                // The text is parsed with the invariant culture, so a dot is the decimal
                // separator; "45.5" becomes 4550, and anything outside 100 to 10000 (1 % to 100 %)
                // is rejected.
                m_balance_left_to_program = (long)(Convert.ToDouble(txt_balance_left_new.Text, System.Globalization.CultureInfo.InvariantCulture) * 100.0);
                if ((m_balance_left_to_program < 100) || (m_balance_left_to_program > 10000))
                {
                    m_balance_to_program = false;
                    UserWindows.ShowInfo(String.Format(MsgLocale.input_value_is_out_or_range, MsgLocale.frm_service_mode_lbl_balance_program_balance_left)+" (0 .. 100)", null, false);
                }
                else
                {
                    m_balance_to_program = true;
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null, false);
            }
        }

        /// <summary>
        /// Blocks the UI thread through three steps: it reads the current gauge offset, sends a
        /// manual calibration until the meter returns 1000, asks the user to confirm, then sends a
        /// second manual calibration. Each step allows 50 tries with a 100 ms sleep after each
        /// exception; a try that returns a value other than 1000 is repeated without sleeping.
        /// </summary>
        private void btn_calibration_calibrate_Click(object sender, EventArgs e)
        {
            IIxroraBikePowerMeter pwr = null;
            int calibration_data;
            int calibration_current_data = 0;
            bool finished;
            try
            {
                Cursor = Cursors.WaitCursor;
                if (!CConnectionStatusMgr.Instance.Ant_IsConnected()) return;
                pwr = CConnectionStatusMgr.Instance.Ant_GetPwr(true);

                finished = false;
                // The offset read before calibrating is kept so that it can be stored as the last
                // value once all steps succeed.
                for (int i = 0; (i < 50) && (!finished); i++)
                {
                    try
                    {
                        ReadCalibration(pwr, out calibration_data);
                        calibration_current_data = calibration_data;
                        finished = true;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                if (!finished)
                    throw new Exception(MsgLocale.frm_service_mode_btn_calibration_calibrate_Click_error_reading_current_calibration);

                finished = false;
                for (int i = 0; (i < 50) && (!finished); i++)
                {
                    try
                    {
                        SendManualCalibration(pwr, out calibration_data);
                        if (calibration_data == 1000) finished = true;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                if (!finished)
                    throw new Exception(MsgLocale.frm_service_mode_btn_calibration_calibrate_Click_error_first_calibration_step);

                // Cancelling here leaves the calibration state unchanged, so the displayed values
                // stay as they were.
                string message = String.Format(MsgLocale.frm_service_mode_btn_calibration_calibrate_Click_calibration_question_msg, Environment.NewLine);
                string caption = MsgLocale.frm_service_mode_btn_calibration_calibrate_Click_calibration_question_caption;
                if (!UserWindows.ShowQuestion_OkCancel(message, null, false, caption)) return;

                finished = false;
                for (int i = 0; (i < 50) && (!finished); i++)
                {
                    try
                    {
                        SendManualCalibration(pwr, out calibration_data);
                        finished = true;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                if (!finished)
                    throw new Exception(MsgLocale.frm_service_mode_btn_calibration_calibrate_Click_error_second_calibration_step);

                // START_LAST_CAL_READ makes the next timer tick read the offset again and store
                // that reading in m_last_calibration_value.
                m_last_calibration_value = calibration_current_data;
                m_calibration_state = READ_CALIBRATION_STATE.START_LAST_CAL_READ;
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null, false);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Converts the 16-bit calibration result from two's complement to a signed value, and
        /// throws if the meter does not acknowledge the request.
        /// </summary>
        void SendManualCalibration(IIxroraBikePowerMeter pwr, out int calibration_data)
        {
            calibration_data = 0;
            ANT_MSG_01_AC_AF msg_result;
            if (pwr.SendManualCalibration(out msg_result))
            {
                calibration_data = msg_result.msg01_ac_af_cal_data;
                // With bit 15 set the value is negative; for 0xFFFE, (~0xFFFE + 1) & 0xFFFF gives
                // 2, and the result is -2.
                if ((calibration_data & 0x8000) != 0)
                {
                    calibration_data = ((~calibration_data) + 1) & 0xffff;
                    calibration_data = -1 * calibration_data;
                }
            }
            else
                throw new Exception(MsgLocale.frm_service_mode_SendManualCalibration_error);
        }
        /// <summary>
        /// Reads the GaugeOffset calibration value and throws when the request fails, which lets
        /// callers retry by catching the exception.
        /// </summary>
        void ReadCalibration(IIxroraBikePowerMeter pwr, out int calibration_data)
        {
            calibration_data = 0;
            string cal_name = "GaugeOffset";
            int cal_id = CCalibrationMgr.Instance.GetIdFromCalName(cal_name);
            long calibration_u16_data;
            if (pwr.SendCalibrationRequest(cal_id, out calibration_u16_data))
            {
                calibration_data = (int)calibration_u16_data;
            }
            else
                throw new Exception(MsgLocale.frm_service_mode_ReadCalibration_error);
        }
    }
}
