/*
 * Lets the user pick Ant+ or Bluetooth and an optional serial number, start or stop a power meter
 * connection through CConnectionStatusMgr, and watch its status. IPanelMain_Show copies the saved
 * config into the controls and starts the 250 ms refresh timer, and IPanelMain_Hide stops it.
 * Connect writes the chosen type and serial into m_cfg_pwr_data and saves it to CfgDataMgr after
 * Ant_Connect returns. Each timer tick refreshes the status text, the Disconnect button and four
 * menu options from the connection state, and stores a newly detected power model. Show and Hide
 * do nothing until the Load handler has set m_form_loaded.
 */
using System;
using System.Windows.Forms;
using Ixrora.SupportLib;
using UserSoftware.Properties;

using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Ant;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.SupportLib.WindowsForms;
using Support;

namespace UserSoftware
{
    public partial class frm_connect_to_pwr : Support.usercontrol_menu, IPanelMain
    {
        /// <summary>
        /// Set only by the Load handler; until then Show, QueryHide and Hide return early, so the
        /// timer cannot start before the localized texts are in place.
        /// </summary>
        bool m_form_loaded;
        /// <summary>
        /// Set true when Connect starts, and false on Show, on Disconnect and when Connect throws.
        /// </summary>
        bool m_connecting_to_pwr;

        public frm_connect_to_pwr()
        {
            InitializeComponent();

            Ixrora.SupportLib.WindowsForms.CTheme.FixColors(this);

            //hide controls with white colors or light colors to avoid chaos when changing themes.
            Support.AppTheme.Instance.FixColors_White(pn_main);

            MainMenu_Initialize();
        }

        /// <summary>
        /// Working copy of the saved power meter config, reloaded on each Show; edits reach
        /// CfgDataMgr only when assigned back to CfgPwrData, as Connect and the timer tick do.
        /// </summary>
        CfgDataMgr.Cfg_PWR_Data m_cfg_pwr_data;


        #region IPanelUser

        public void IPanelMain_Show()
        {
            if (!this.m_form_loaded) return;


            m_connecting_to_pwr = false;


            this.MainMenu_SelectOption(CGlobal.CAPTION_CONNECT_TO_PWR);
            this.MainMenu_Show();


            m_cfg_pwr_data = CfgDataMgr.Instance.CfgPwrData;

            // Any stored type other than Ant+ selects Bluetooth.
            if (m_cfg_pwr_data.comm_type == CConnectionStatusMgr.CONNECTION_CommType.COMMTYPE_ANTPLUS)
                this.radio_ant.Checked = true;
            else
                this.radio_bth.Checked = true;

            this.txt_pwr_serial_number.Text = "";
            // A stored serial of 0 shows as an empty box, the reverse of Connect, which turns an
            // empty box into 0.
            if (m_cfg_pwr_data.power_sn != 0)
            {
                this.txt_pwr_serial_number.Text = m_cfg_pwr_data.power_sn.ToString();
            }
            this.txt_pwr_serial_number.Invalidate();


            this.refresh_timer.Enabled = true;
        }

        /// <summary>
        /// Refuses to hide before load; once loaded, hiding is always allowed.
        /// </summary>
        public bool IPanelMain_QueryHide()
        {
            if (!this.m_form_loaded)
                return false;

            return true;
        }

        public void IPanelMain_Hide()
        {
            if (!this.m_form_loaded) return;
            this.refresh_timer.Enabled = false;
        }

        #endregion


        #region Methods
        private void frm_connect_to_pwr_Load(object sender, EventArgs e)
        {
            lbl_connection_type.Text = MsgLocale.frm_connect_to_pwr_lbl_connection_type;
            // The localized text receives the newline as argument {0}, which splits the label over
            // several lines.
            lbl_enter_serial_number.Text = string.Format(MsgLocale.frm_connect_to_pwr_lbl_enter_serial_number, System.Environment.NewLine);
            lbl_current_connection_status.Text = MsgLocale.frm_connect_to_pwr_lbl_current_connection_status;

            this.btn_pwr_connect.Text_ = MsgLocale.frm_connect_to_pwr_btn_pwr_connect;
            this.btn_pwr_disconnect.Text_ = MsgLocale.frm_connect_to_pwr_btn_pwr_disconnect;

            m_form_loaded = true;
        }

        private void btn_home_Click(object sender, EventArgs e)
        {
            MainForm.Instance.HomeFrm();
        }

        private void frm_documentation_Resize(object sender, EventArgs e)
        {
        }


        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            //launch the webpage
            System.Diagnostics.Process.Start(e.LinkText);
        }

        #endregion

        private void btn_pwr_connect_Click(object sender, EventArgs e)
        {
            Cursor old_cursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                m_connecting_to_pwr = true;


                bool b_ant;
                if (this.radio_ant.Checked)
                    b_ant = true;
                else
                    b_ant = false;

                string serial = this.txt_pwr_serial_number.Text;
                // Empty text gives 0; non-numeric, negative or too-large text makes
                // Convert.ToUInt32 throw, so the catch shows a warning before any field of
                // m_cfg_pwr_data is changed.
                uint serial_number = 0;
                if (this.txt_pwr_serial_number.Text.Length > 0)
                    serial_number = Convert.ToUInt32(this.txt_pwr_serial_number.Text);

                m_cfg_pwr_data.comm_type = b_ant ? CConnectionStatusMgr.CONNECTION_CommType.COMMTYPE_ANTPLUS : CConnectionStatusMgr.CONNECTION_CommType.COMMTYPE_BLUETOOTH;
                m_cfg_pwr_data.power_sn = serial_number;

                // The same Ant_Connect call serves both Ant+ and Bluetooth, with the type passed
                // as an argument. The config is saved only after it returns, so a connect that
                // throws is not written to CfgDataMgr.
                CConnectionStatusMgr.Instance.Ant_Connect(m_cfg_pwr_data.power_model, m_cfg_pwr_data.comm_type, m_cfg_pwr_data.power_sn, 0);

                CfgDataMgr.Instance.CfgPwrData = m_cfg_pwr_data;


                return;

            }
            catch (Exception ex)
            {
                m_connecting_to_pwr = false;
                UserWindows.ShowWarning(ex);
            }
            finally
            {
                this.Cursor = old_cursor;
            }
        }


        private void btn_pwr_disconnect_Click(object sender, EventArgs e)
        {
            Cursor old_cursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                m_connecting_to_pwr = false;

                //to be sure is connected
                if (this.btn_pwr_disconnect.Enabled)
                {
                    CConnectionStatusMgr.Instance.Ant_Disconnect();
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex);
            }
            finally
            {
                this.Cursor = old_cursor;
            }

        }

        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                string s = CConnectionStatusMgr.Instance.Ant_GetConnectionStatus_string();
                // Writing only on change avoids resetting the read-only box four times a second.
                if (s != this.lbl_current_status.Text)
                    lbl_current_status.Text = s;

                // Both start true, so a status not listed in the switch enables everything.
                bool b_connect = true;
                bool b_disconnect = true;

                CConnectionStatusMgr.CONNECTION_STATUS status = CConnectionStatusMgr.Instance.ANT_GetConnectionStatus();
                switch (status)
                {
                    // b_connect gates the four menu options below, not the Connect button: they
                    // are enabled when disconnected or connected to InPower, and disabled while
                    // searching or connected to an unknown meter.
                    case CConnectionStatusMgr.CONNECTION_STATUS.DISCONNECTED:
                        {
                            b_connect = true;
                            b_disconnect = false;

                            break;
                        }

                    case CConnectionStatusMgr.CONNECTION_STATUS.CONNECTED_SEARCHING_PWR:
                        {
                            b_connect = false;
                            b_disconnect = true;

                            break;
                        }

                    case CConnectionStatusMgr.CONNECTION_STATUS.CONNECTED_TO_PWR_UNKNOWN:
                        {
                            b_connect = false;
                            b_disconnect = true;

                            break;
                        }

                    case CConnectionStatusMgr.CONNECTION_STATUS.CONNECTED_TO_INPOWER:
                        {
                            b_connect = true;
                            b_disconnect = true;

                            IIxroraBikePowerMeter pwr = CConnectionStatusMgr.Instance.Ant_GetPwr(false);
                            if (pwr != null && pwr.IsConnected())
                            {
                                POWER_MODEL model = pwr.GetPowerModel();
                                // Unknown or unchanged models are skipped, so the config is saved
                                // and the menu reshown once per model change, not on every tick.
                                if (model != POWER_MODEL.POWER_UNKNOWN && m_cfg_pwr_data.power_model != model)
                                {
                                    m_cfg_pwr_data.power_model = model;
                                    CfgDataMgr.Instance.CfgPwrData = m_cfg_pwr_data;

                                    MainMenu_Show();
                                }
                            }

                            break;
                        }
                }

                // Only Disconnect is toggled here; the Connect button stays enabled in every
                // state.
                this.btn_pwr_disconnect.Enabled = b_disconnect;


                // All four options follow b_connect together, so they are either all usable or all
                // blocked.
                MainMenu_EnableOption(CGlobal.CAPTION_DOCUMENTATION, b_connect);
                MainMenu_EnableOption(CGlobal.CAPTION_BASIC_TRAINING_MODE, b_connect);
                MainMenu_EnableOption(CGlobal.CAPTION_ADVANCED_TRAINING_MODE, b_connect);
                MainMenu_EnableOption(CGlobal.CAPTION_SERVICE_MODE, b_connect);
            }
            catch (Exception)
            {
            }
        }
    }
}
