/*
 * Live training screen for a bike power meter. ANT messages of types 10 and 13 become MSG_DATA
 * samples, which feed several displays: a 30-second power and cadence plot, bars for left pedal
 * smoothness and torque effectiveness, live and average labels, and, while recording, a semicolon
 * CSV that can later be turned into a FIT activity. IPanelAntMsg_AntMsgHandler builds and stores
 * samples and running sums, refresh_timer_Tick turns them into display values every 250 ms, and
 * IPanelAntMsg_UpdateData redraws the plots. Every entry point waits for the Load event. ResetData
 * must run before the first message because it creates m_list_msg, and a non-null m_log_file means
 * a recording is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ixrora.SupportLib;
using Ixrora.BikePowerMeter_Interfaces;

using System.IO;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Annotations;
using OxyPlot.Series;
using Dynastream.Fit;
using Support;
using DateTime = System.DateTime;

namespace UserSoftware
{
    public partial class frm_basic_training : usercontrol_menu, IPanelMain, IPanelAntMsg
    {
        #region private declarations
        //--
        private bool m_form_loaded = false;
        /// <summary>
        /// True from IPanelMain_Show until IPanelMain_Hide; IPanelAntMsg_AntConnected only requests
        /// the standard ANT rate while this is true.
        /// </summary>
        private bool m_form_showed = false;
        /// <summary>
        /// Gate for IPanelAntMsg_AntMsgHandler and IPanelAntMsg_UpdateData, both of which return at
        /// once when it is false; ResetData sets it back to true on every reset.
        /// </summary>
        private bool m_refresh_graph = true;

        private CfgDataMgr.Cfg_Basic_Training_Data m_cfg_data;

        //--
        private string PARAM_TIME_NAME;
        /// <summary>
        /// PARAM_TIME_NAME and PARAM_TIME_UNIT hold untranslated keys; every display use passes
        /// them through ApplyLanguage before showing them.
        /// </summary>
        private string PARAM_TIME_UNIT;

        /// <summary>
        /// Measurement names set in ApplyLanguage; they also serve as keys for
        /// CDataConversionMgr.ConvertToUser and CPWRMeasMgr.GetUnitFromName, so the same name must
        /// be used when converting a value and when labelling it.
        /// </summary>
        private string m_msg10_power_name = "";
        private string m_msg10_power_unit = "";
        private string m_msg10_cadence_name = "";
        private string m_msg10_cadence_unit = "";

        private string m_msg13_oca_name = "";
        private string m_msg13_oca_unit = "";

        System.Drawing.Color m_timer_backcolor = System.Drawing.Color.LightGray;

        /// <summary>
        /// Alpha 255 for the curve line and the label swatch, alpha 64 for the area fill under the
        /// power curve; the cadence pair below follows the same split.
        /// </summary>
        System.Drawing.Color m_power_backcolor = System.Drawing.Color.FromArgb(255, 134, 173, 00);    // 92D050-100%
        System.Drawing.Color m_power_fillcolor = System.Drawing.Color.FromArgb(064, 134, 173, 00);    // 92D050- 25%

        System.Drawing.Color m_cadence_backcolor = System.Drawing.Color.FromArgb(255, 250, 174, 02); // FAAE02-100%
        System.Drawing.Color m_cadence_fillcolor = System.Drawing.Color.FromArgb(064, 250, 174, 02); // FAAE02- 25%

        System.Drawing.Color m_balance_backcolor = System.Drawing.Color.FromArgb(128, 127, 024, 231);
        /// <summary>
        /// Fill colours of the two bars in the lower plot and of the matching colour swatches in
        /// the value panels beside it.
        /// </summary>
        System.Drawing.Color m_torque_effectiveness_backcolor = System.Drawing.Color.FromArgb(192, 255, 146, 239);
        System.Drawing.Color m_pedal_smoothness_backcolor = System.Drawing.Color.FromArgb(192, 210, 145, 245);

        //--
        ANT_MSG m_first_ant_msg;
        /// <summary>
        /// Together with m_first_ant_msg and m_num_cycles this gives the update rate shown in
        /// lbl_rate.
        /// </summary>
        ANT_MSG m_last_ant_msg;
        /// <summary>
        /// Number of IPanelAntMsg_UpdateData calls since the last ResetData, counted only while
        /// lbl_rate is visible.
        /// </summary>
        int m_num_cycles = 0;

        //--
        List<MSG_DATA> m_list_msg;

        // Msg10
        int m_msg10_count = 0;
        /// <summary>
        /// Sticky validity flag: one type 10 message marking pedal power invalid turns it false
        /// until the next ResetData, and from then on both balance columns of the CSV are written
        /// empty.
        /// </summary>
        bool m_right_pedal_power_is_valid = true;
        /// <summary>
        /// Accumulated power of the first type 10 message after a reset, kept as the baseline that
        /// later readings are measured against; null means no type 10 message has arrived yet.
        /// </summary>
        double? m_first_msg10_accumulated_power_w = null;
        double m_power_total_w = 0.0;
        /// <summary>
        /// Each measurement keeps three numbers. The live value comes from the newest stored sample
        /// and is NaN when there is none. The mean is recomputed on each timer tick. The running
        /// sum grows with every stored sample, interpolated ones included. Example: sums of 600
        /// over 3 samples give a mean of 200.
        /// </summary>
        double m_power_inst_w;
        double m_power_inst_w_avg;
        double m_power_inst_w_avg_total;

        double m_cadence_rpm;
        double m_cadence_rpm_avg;
        double m_cadence_rpm_avg_total;

        double m_right_pedal_power_perc;
        double m_right_pedal_power_perc_avg;
        double m_right_pedal_power_perc_avg_total;

        // Msg13
        int m_msg13_count = 0;
        /// <summary>
        /// Validity flags for the type 13 fields; like the type 10 flag they only go from true to
        /// false, and ResetData restores them. A false flag shows '-' on screen and leaves the
        /// matching CSV field empty.
        /// </summary>
        bool m_left_torque_effectiveness_perc_is_valid = true;
        bool m_right_torque_effectiveness_perc_is_valid = true;
        bool m_pedal_smoothness_is_combined = true;
        bool m_left_pedal_smoothness_perc_is_valid = true;
        bool m_right_pedal_smoothness_perc_is_valid = true;
        bool m_oca_deg_is_valid = true;

        double m_left_torque_effectiveness_perc;
        double m_left_torque_effectiveness_perc_avg;
        double m_left_torque_effectiveness_perc_avg_total;

        public double m_right_torque_effectiveness_perc;
        double m_right_torque_effectiveness_perc_avg;
        double m_right_torque_effectiveness_perc_avg_total;

        double m_left_pedal_smoothness_perc;
        double m_left_pedal_smoothness_perc_avg;
        double m_left_pedal_smoothness_perc_avg_total;

        double m_right_pedal_smoothness_perc;
        double m_right_pedal_smoothness_perc_avg;
        double m_right_pedal_smoothness_perc_avg_total;

        double m_oca_deg;
        double m_oca_deg_avg;
        double m_oca_deg_avg_total;

        //--
        private const int GRAPH_MAX_POINTS = 200;

        //--
        private string LOG_DIRECTORY;
        /// <summary>
        /// Open CSV writer while a recording runs, null otherwise. The record button state, the
        /// timer label text, the question on hide and the disconnect handling all key off this
        /// field.
        /// </summary>
        private CsvFileWriter m_log_file = null;
        /// <summary>
        /// Shared by CsvFileWriter in Training_Start and CsvFileReader in Training_SaveToFit, so an
        /// exported file can only be read back with the same separator.
        /// </summary>
        private const char LOG_FILE_FIELD_SEPARATOR = ';';

        /// <summary>
        /// Column headers written as the first CSV row by Training_Start and compared field by
        /// field in Training_SaveToFit; ApplyLanguage rebuilds them on every call.
        /// </summary>
        private string LOG_FIELD_TIME;
        private string LOG_FIELD_POWER;
        private string LOG_FIELD_CADENCE;
        private string LOG_FIELD_BALANCE_LEFT;
        private string LOG_FIELD_BALANCE_RIGHT;
        private string LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT;
        private string LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT;
        private string LOG_FIELD_PEDAL_SMOOTHNESS_LEFT;
        private string LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT;

        private string LOG_FIELD_OCA;

        /// <summary>
        /// Also stored in btn_record_training.Tag, which BtnStartStop_Get reads to decide whether
        /// the next click starts or stops a recording.
        /// </summary>
        private const string BTN_START = "START";
        private const string BTN_STOP = "STOP";
        #endregion
        //
        #region public - constructor
        public frm_basic_training()
        {
            // The controls must exist before ApplyLanguage writes into their labels, so
            // InitializeComponent comes first.
            InitializeComponent();

            ApplyLanguage();

            // Theme colours are applied to the whole control first; the loops below then override
            // the colours of specific cells.
            Ixrora.SupportLib.WindowsForms.CTheme.FixColors(this);
            Support.AppTheme.Instance.FixColors_White(pn_back);

            // MainMenu_Initialize comes from the base usercontrol_menu; IPanelMain_Show later
            // selects the basic training entry and shows the menu.
            MainMenu_Initialize();

            //--
            msg10_graph_linear.BackColor = Support.AppTheme.GraphicBackColor;
            msg10_graph_linear.ForeColor = Color.Black;

            // The bar plot gets the same colours as the line plot; each PlotModel built in
            // ResetData then draws its axes and border in the graphic fore colour on top.
            msg10_graph_bar_left.BackColor = Support.AppTheme.GraphicBackColor;
            msg10_graph_bar_left.ForeColor = Color.Black;

            // First group: the cells of the button row get the grayed group box colours.
            List<TableLayoutPanel> list_layout1 = new List<TableLayoutPanel>();

            list_layout1.Add(layout_btn);

            foreach (TableLayoutPanel layout in list_layout1)
            {
                int rowCount = layout.RowCount;
                int colCount = layout.ColumnCount;

                // Walks every cell by column and row. GetControlFromPosition returns null for an
                // empty cell, hence the null check, and the 'is' test below is also false for
                // null.
                for (int colIdx = 0; colIdx < colCount; colIdx++)
                {
                    for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
                    {
                        Control c = layout.GetControlFromPosition(colIdx, rowIdx);

                        if (c != null)
                        {
                            c.BackColor = Support.AppTheme.GroupBox1BackColor;
                            c.ForeColor = Support.AppTheme.GroupBox1ForeColor_Grayed;
                        }

                        // Bordered labels also get all four borders in the grayed fore colour.
                        if (c is Ixrora.SupportLib.WindowsForms.LabelBorderColor)
                        {
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderBottomColor_ = Support.AppTheme.GroupBox1ForeColor_Grayed;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderLeftColor_ = Support.AppTheme.GroupBox1ForeColor_Grayed;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderRightColor_ = Support.AppTheme.GroupBox1ForeColor_Grayed;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderTopColor_ = Support.AppTheme.GroupBox1ForeColor_Grayed;
                        }
                    }
                }
            }

            // The OCA panel starts in its default colours; IPanelMain_Show calls Initialize on it
            // and ResetData clears its value.
            param_oca.SetDefaultColor();

            //--
            List<Ixrora.SupportLib.WindowsForms.ButtonFlat> list_btn = new List<Ixrora.SupportLib.WindowsForms.ButtonFlat>();

            // Only these two command buttons get the flat styling: a 1-pixel border, the highlight
            // colour on hover and press, and hover and press text colours derived from those back
            // colours.
            list_btn.Add(this.btn_record_training);
            list_btn.Add(this.btn_export_training_to_fit);

            foreach (Ixrora.SupportLib.WindowsForms.ButtonFlat btn in list_btn)
            {
                btn.BorderSize_ = 1;
                btn.BorderColor = Support.AppTheme.BtnCommandForeColor;

                btn.BackColor_None = Support.AppTheme.BtnCommandBackColor;
                btn.BackColor_Hover = Support.AppTheme.HighLight;
                btn.BackColor_Pressed = Support.AppTheme.HighLight;

                btn.ForeColor = Support.AppTheme.BtnCommandForeColor;

                btn.ForeColor_None = Support.AppTheme.BtnCommandForeColor;
                // Text colour on hover and press is computed by CTheme.GetColorBrightness from the
                // matching back colour rather than taken from the theme.
                btn.ForeColor_Hover = Ixrora.SupportLib.WindowsForms.CTheme.GetColorBrightness(btn.BackColor_Hover);
                btn.ForeColor_Pressed = Ixrora.SupportLib.WindowsForms.CTheme.GetColorBrightness(btn.BackColor_Pressed);

                btn.Cursor = Cursors.Hand;
            }

            // Second group: the title strips of the value columns and of both plots get group box
            // colours with white borders.
            List<TableLayoutPanel> list_layout2 = new List<TableLayoutPanel>();

            list_layout2.Add(param_title_up.GetTableLayoutPanel);
            list_layout2.Add(param_title_down_left.GetTableLayoutPanel);
            list_layout2.Add(graphic_linear_title.GetTableLayoutPanel);
            list_layout2.Add(graphic_bar_title_left.GetTableLayoutPanel);

            foreach (TableLayoutPanel layout in list_layout2)
            {
                int rowCount = layout.RowCount;
                int colCount = layout.ColumnCount;

                for (int colIdx = 0; colIdx < colCount; colIdx++)
                {
                    for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
                    {
                        Control c = layout.GetControlFromPosition(colIdx, rowIdx);

                        if (c != null)
                        {
                            c.BackColor = Support.AppTheme.GroupBox1BackColor;
                            c.ForeColor = Support.AppTheme.GroupBox1ForeColor;
                        }

                        if (c is Ixrora.SupportLib.WindowsForms.LabelBorderColor)
                        {
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderBottomColor_ = Support.AppTheme.BackColor_White;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderLeftColor_ = Support.AppTheme.BackColor_White;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderRightColor_ = Support.AppTheme.BackColor_White;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderTopColor_ = Support.AppTheme.BackColor_White;
                        }
                    }
                }
            }

            // Header labels of the two title panels get the name, live and average captions. The
            // two panel types need separate casts, and any other ICntrPanel is left untouched.
            List<ICntrPanel> colList_l = new List<ICntrPanel>();

            colList_l.Add(param_title_up);
            colList_l.Add(param_title_down_left);

            foreach (ICntrPanel cl in colList_l)
            {
                if (cl is cntrl_panel_value)
                {
                    (cl as cntrl_panel_value).ICntrPanel_GetLabel((cl as cntrl_panel_value).COL_NAME, 0).Text = MsgLocale.frm_basic_training_param_title_COL_NAME;
                    (cl as cntrl_panel_value).ICntrPanel_GetLabel((cl as cntrl_panel_value).COL_VAL_INST, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_INST;
                    (cl as cntrl_panel_value).ICntrPanel_GetLabel((cl as cntrl_panel_value).COL_VAL_AVG, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_AVG;
                }
                else if (cl is cntrl_panel_value_right)
                {
                    (cl as cntrl_panel_value_right).ICntrPanel_GetLabel((cl as cntrl_panel_value_right).COL_NAME, 0).Text = MsgLocale.frm_basic_training_param_title_COL_NAME;
                    (cl as cntrl_panel_value_right).ICntrPanel_GetLabel((cl as cntrl_panel_value_right).COL_VAL_INST, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_INST;
                    (cl as cntrl_panel_value_right).ICntrPanel_GetLabel((cl as cntrl_panel_value_right).COL_VAL_AVG, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_AVG;
                }
            }

            // Third group: the value panels get the second group box colour, a text colour derived
            // from it, and white borders.
            List<TableLayoutPanel> list_layout3 = new List<TableLayoutPanel>();

            list_layout3.Add(param_timer.GetTableLayoutPanel);
            list_layout3.Add(param_power.GetTableLayoutPanel);
            list_layout3.Add(param_cadence.GetTableLayoutPanel);
            //--
            list_layout3.Add(param_torque_effectiveness_left.GetTableLayoutPanel);
            list_layout3.Add(param_pedal_smoothness_left.GetTableLayoutPanel);

            foreach (TableLayoutPanel layout in list_layout3)
            {
                int rowCount = layout.RowCount;
                int colCount = layout.ColumnCount;

                for (int colIdx = 0; colIdx < colCount; colIdx++)
                {
                    for (int rowIdx = 0; rowIdx < rowCount; rowIdx++)
                    {
                        Control c = layout.GetControlFromPosition(colIdx, rowIdx);

                        if (c != null)
                        {
                            c.BackColor = Support.AppTheme.GroupBox2BackColor;
                            // The text colour is computed from the back colour just set on the
                            // same cell.
                            c.ForeColor = Ixrora.SupportLib.WindowsForms.CTheme.GetColorBrightness(c.BackColor);
                        }

                        if (c is Ixrora.SupportLib.WindowsForms.LabelBorderColor)
                        {
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderBottomColor_ = Support.AppTheme.BackColor_White;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderLeftColor_ = Support.AppTheme.BackColor_White;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderRightColor_ = Support.AppTheme.BackColor_White;
                            (c as Ixrora.SupportLib.WindowsForms.LabelBorderColor).BorderTopColor_ = Support.AppTheme.BackColor_White;
                        }
                    }
                }
            }
        }
        #endregion

        #region IPanelMain
        /// <summary>
        /// Runs each time the panel is shown. It reselects the menu, sets the ANT rate to the
        /// standard power rate, closes any recording left open, wipes all samples and starts the
        /// 250 ms refresh timer. Training_Halt runs before ResetData, so the button ends in the
        /// START state whatever was open. Before the Load event the method does nothing.
        /// </summary>
        public void IPanelMain_Show()
        {
            if (!m_form_loaded) return;

            MainMenu_SelectOption(CGlobal.CAPTION_BASIC_TRAINING_MODE);
            MainMenu_Show();

            param_oca.Initialize();

            m_cfg_data = CfgDataMgr.Instance.CfgBasicTrainingData;
            CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);

            Training_Halt();

            ResetData();

            refresh_timer.Enabled = true;
            m_form_showed = true;
        }

        /// <summary>
        /// Lets the host ask whether the panel may be left. While recording, the user must confirm
        /// with Yes, and No keeps the panel. Without a recording no question is asked. Before the
        /// Load event the answer is false.
        /// </summary>
        public bool IPanelMain_QueryHide()
        {
            if (!m_form_loaded) return false;

            if (m_log_file != null)
            {
                if (!Support.UserWindows.ShowQuestion_YesNo(MsgLocale.frm_basic_training_IPanelMain_QueryHide_question, MainForm.Instance, false, ""))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stops a running recording, which may also write a FIT file (see Training_Halt), and
        /// stops the refresh timer. The stored samples stay until the next IPanelMain_Show.
        /// </summary>
        public void IPanelMain_Hide()
        {
            if (!m_form_loaded) return;

            if (m_log_file != null)
            {
                Training_Halt();
            }

            refresh_timer.Enabled = false;
            m_form_showed = false;
        }
        #endregion
        //
        #region IPanelAntMsg
        public void IPanelAntMsg_AntConnected()
        {
           // Each ANT connection clears all samples and averages; the rate is only requested while
           // the panel is on screen. ResetData leaves m_log_file open, so a recording in progress
           // keeps going and its time column starts again at zero with the next message.
           if (!m_form_loaded) return;

           if (m_form_showed)
           {
               CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);
           }

           ResetData();
        }

        /// <summary>
        /// On disconnect a running recording is closed and the user is told with a toast; with no
        /// recording nothing changes, and signal_lost is not looked at.
        /// </summary>
        public void IPanelAntMsg_AntDisconnected(bool signal_lost)
        {
           if (!m_form_loaded) return;

           if (m_log_file != null)
           {
               Training_Halt();
               Support.UserWindows.ShowToastNotification(MsgLocale.frm_basic_training_IPanelAntMsg_AntDisconnected_notification, CGlobal.NOTIFICATION_DURATION_LONG, null);
           }
        }

        /// <summary>
        /// Turns one ANT message into a stored sample; only types 10 and 13 are used. Type 10 fills
        /// power, cadence and the right pedal share, and type 13 fills torque effectiveness, pedal
        /// smoothness and OCA, while the other fields carry over from the previous sample. Gaps in
        /// the update event count are filled with interpolated samples. The sample then goes into
        /// the running sums, the plots and the CSV, and samples older than the kept span are
        /// dropped.
        /// </summary>
        public void IPanelAntMsg_AntMsgHandler(ANT_MSG msg)
        {
            if (!m_form_loaded) return;
            if (!m_refresh_graph) return;

            // Other message types leave the samples, sums and plots untouched.
            if ((msg is ANT_MSG_10) || (msg is ANT_MSG_13))
            {
                MSG_DATA msg_data = null;
                MSG_DATA msg_data_last = null;
                //--
                if (m_first_ant_msg == null) m_first_ant_msg = msg;
                m_last_ant_msg = msg;

                //--
                if (m_list_msg.Count > 0)
                {
                    // The new sample starts as a copy of the last stored one, so a type 13 message
                    // keeps the latest power values and vice versa. The very first sample starts
                    // from the MSG_DATA defaults instead (50 % right pedal share, everything else
                    // zero).
                    msg_data_last = m_list_msg[m_list_msg.Count - 1];
                    msg_data = new MSG_DATA(msg_data_last);
                }
                else
                {
                    msg_data = new MSG_DATA();
                }

                long delta_update_event_count = 0L;

                //--
                if (msg is ANT_MSG_10)
                {
                    ANT_MSG_10 msg10 = msg as ANT_MSG_10;

                    // Seconds since the first message of the session, as a double.
                    msg_data.time_received_sec = (msg10.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                    msg_data.update_event_count = msg10.msg10_update_event_count;
                    msg_data.msg10_instantaneous_power_w = msg10.msg10_instantaneous_power_w;
                    msg_data.msg10_instantaneous_cadence_rpm = msg10.msg10_instantaneous_cadence_rpm;
                    msg_data.msg10_right_pedal_power_perc = msg10.msg10_pedal_power_perc;

                    // An invalid reading only clears the sticky flag; the reported value is still
                    // stored, summed and plotted.
                    if (!msg10.msg10_pedal_power_is_valid) m_right_pedal_power_is_valid = false;

                    // 
                    if (m_first_msg10_accumulated_power_w == null)
                    {
                        m_first_msg10_accumulated_power_w = msg10.msg10_accumulated_power_w;
                    }
                    m_power_total_w = msg10.msg10_accumulated_power_w - m_first_msg10_accumulated_power_w.Value;
                }
                else if (msg is ANT_MSG_13)
                {
                    ANT_MSG_13 msg13 = msg as ANT_MSG_13;

                    // Same time origin as type 10 messages, so both kinds of message share one
                    // time line.
                    msg_data.time_received_sec = (msg13.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                    msg_data.update_event_count = msg13.msg13_update_event_count;
                    msg_data.msg13_left_torque_effectiveness_perc = msg13.msg13_left_torque_effectiveness_perc;
                    msg_data.msg13_right_torque_effectiveness_perc = msg13.msg13_right_torque_effectiveness_perc;
                    msg_data.msg13_left_pedal_smoothness_perc = msg13.msg13_left_pedal_smoothness_perc;
                    msg_data.msg13_right_pedal_smoothness_perc = msg13.msg13_right_pedal_smoothness_perc;
                    msg_data.msg13_oca_deg = msg13.msg13_oca_deg;

                    // Each false validity bit from the sensor clears the matching sticky flag for
                    // the rest of the session.
                    if (!msg13.msg13_left_torque_effectiveness_perc_is_valid) m_left_torque_effectiveness_perc_is_valid = false;
                    if (!msg13.msg13_right_torque_effectiveness_perc_is_valid) m_right_torque_effectiveness_perc_is_valid = false;
                    if (!msg13.msg13_pedal_smoothness_is_combined) m_pedal_smoothness_is_combined = false;
                    if (!msg13.msg13_left_pedal_smoothness_perc_is_valid) m_left_pedal_smoothness_perc_is_valid = false;
                    if (!msg13.msg13_right_pedal_smoothness_perc_is_valid) m_right_pedal_smoothness_perc_is_valid = false;
                    if (!msg13.msg13_oca_deg_is_valid) m_oca_deg_is_valid = false;
                }

                //-- time interpolate
                delta_update_event_count = 0L;

                // Gap in the update event count since the last stored sample; the first sample
                // counts as a gap of 1, so nothing is interpolated before it.
                if (m_list_msg.Count > 0)
                {
                    msg_data_last = m_list_msg[m_list_msg.Count - 1];
                    delta_update_event_count = msg_data.update_event_count - msg_data_last.update_event_count;
                }
                else
                {
                    delta_update_event_count = 1L;
                }

                // Missed events are filled in with one sample per missing count. Example: last
                // count 10 at 2.0 s with 200 W and new count 13 at 2.75 s with 230 W give count 11
                // at 2.25 s with 210 W and count 12 at 2.5 s with 220 W. A gap of 0 or 1, or a
                // negative gap, adds nothing here.
                if (delta_update_event_count > 1L)
                {
                    for (long update_event_count = msg_data_last.update_event_count + 1; update_event_count < msg_data.update_event_count; update_event_count++)
                    {
                        // msg_data_last stays fixed as the start point, so every interpolated
                        // sample is measured between the same two ends rather than from the
                        // previous interpolated one.
                        MSG_DATA msg_data_interp = msg_data_last.Interpolate(msg_data, update_event_count);

                        m_list_msg.Add(msg_data_interp);

                        // Msg10
                        m_msg10_count++;
                        // Both counters grow for every stored sample, whatever its message type.
                        // The means therefore run over all samples, including carried-over and
                        // interpolated values.
                        m_power_inst_w_avg_total += msg_data_interp.msg10_instantaneous_power_w;
                        m_cadence_rpm_avg_total += msg_data_interp.msg10_instantaneous_cadence_rpm;
                        m_right_pedal_power_perc_avg_total += msg_data_interp.msg10_right_pedal_power_perc;

                        // Msg13
                        m_msg13_count++;
                        m_left_torque_effectiveness_perc_avg_total += msg_data_interp.msg13_left_torque_effectiveness_perc;
                        m_right_torque_effectiveness_perc_avg_total += msg_data_interp.msg13_right_torque_effectiveness_perc;
                        m_left_pedal_smoothness_perc_avg_total += msg_data_interp.msg13_left_pedal_smoothness_perc;
                        m_right_pedal_smoothness_perc_avg_total += msg_data_interp.msg13_right_pedal_smoothness_perc;
                        m_oca_deg_avg_total += msg_data_interp.msg13_oca_deg;

                        // Interpolated samples go to the plots but not to the CSV; only the
                        // received sample is logged below.
                        Msg10AddValueToGraph(msg_data_interp);
                    }
                }

                //-- regular adding
                m_list_msg.Add(msg_data);

                // Msg10
                m_msg10_count++;
                // The received sample adds to the same sums and counters as the interpolated ones.
                m_power_inst_w_avg_total += msg_data.msg10_instantaneous_power_w;
                m_cadence_rpm_avg_total += msg_data.msg10_instantaneous_cadence_rpm;
                m_right_pedal_power_perc_avg_total += msg_data.msg10_right_pedal_power_perc;

                // Msg13
                m_msg13_count++;
                m_left_torque_effectiveness_perc_avg_total += msg_data.msg13_left_torque_effectiveness_perc;
                m_right_torque_effectiveness_perc_avg_total += msg_data.msg13_right_torque_effectiveness_perc;
                m_left_pedal_smoothness_perc_avg_total += msg_data.msg13_left_pedal_smoothness_perc;
                m_right_pedal_smoothness_perc_avg_total += msg_data.msg13_right_pedal_smoothness_perc;
                m_oca_deg_avg_total += msg_data.msg13_oca_deg;

                //--
                Msg10AddValueToGraph(msg_data);

                //-- logging
                Training_AddValue(msg_data);

                //-- control list
                while (m_list_msg.Count > 1)
                {
                    // Trims from the front until the newest and oldest samples are at most 101 s
                    // apart, and at least one sample always remains. Example: with times 0, 50 and
                    // 102, the 0 is dropped (a 102 s span) and the 50 stays (a 52 s span).
                    double delta_sec = m_list_msg[m_list_msg.Count - 1].time_received_sec - m_list_msg[0].time_received_sec;

                    if (delta_sec <= 101) break;

                    m_list_msg.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Called by the host to redraw both plot views from their models. While lbl_rate is
        /// visible, it shows redraw calls per second of message time: 20 calls over 4.0 s between
        /// the first and last message read '5.000'.
        /// </summary>
        public void IPanelAntMsg_UpdateData()
        {
            if (!m_form_loaded) return;
            if (!m_refresh_graph) return;

            // InvalidatePlot(true) makes the view reread the series data that Msg10AddValueToGraph
            // changed in place.
            msg10_graph_linear.InvalidatePlot(true);
            msg10_graph_bar_left.InvalidatePlot(true);

            if (lbl_rate.Visible)
            {
                m_num_cycles++;
                if (m_last_ant_msg != null && m_first_ant_msg != null)
                {
                    double rate = (double)m_num_cycles / (m_last_ant_msg.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                    lbl_rate.Text = rate.ToString("0.000");
                }
            }
        }
        #endregion
        //
        #region private methods
        #region private methods - Applylanguage
        private void ApplyLanguage()
        {
            // Sets every label and header text. ResetData calls this again on each reset, so texts
            // and units follow the conversion manager's settings at the time of the last reset.
            btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_start_record_training;
            btn_export_training_to_fit.Text_ = MsgLocale.frm_basic_training_btn_export_training_to_fit;

            PARAM_TIME_NAME = "Time";
            PARAM_TIME_UNIT = "sec";
            //--
            string name = "Power";
            // Units come from CPWRMeasMgr by measurement name; the same names key the unit
            // conversion in ScreenUpdateData, Msg10AddValueToGraph and Training_AddValue.
            string unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            m_msg10_power_name = name;
            m_msg10_power_unit = unit;
            //--
            name = "Cadence";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            m_msg10_cadence_name = name;
            m_msg10_cadence_unit = unit;

            //--
            name = "OCA";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            m_msg13_oca_name = name;
            m_msg13_oca_unit = unit;
            //--
            string balance_left_name;
            string balance_left_unit;
            //--
            name = "Balance Left";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            balance_left_name = name;
            balance_left_unit = unit;
            //--
            string balance_right_name;
            string balance_right_unit;
            //--
            name = "Balance Right";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            balance_right_name = name;
            balance_right_unit = unit;

            //--
            string torque_effectiveness_left_name;
            string torque_effectiveness_left_unit;
            //--
            name = "Torque Effectiveness Left";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            torque_effectiveness_left_name = name;
            torque_effectiveness_left_unit = unit;
            //--
            string torque_effectiveness_right_name;
            string torque_effectiveness_right_unit;
            //--
            name = "Torque Effectiveness Right";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            torque_effectiveness_right_name = name;
            torque_effectiveness_right_unit = unit;

            //--
            string pedal_smoothness_left_name;
            string pedal_smoothness_left_unit;
            //--
            name = "Pedal Smoothness Left";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            pedal_smoothness_left_name = name;
            pedal_smoothness_left_unit = unit;
            //--
            string pedal_smoothness_right_name;
            string pedal_smoothness_right_unit;
            //--
            name = "Pedal Smoothness Right";
            unit = TestSoftware.CPWRMeasMgr.Instance.GetUnitFromName(name);
            pedal_smoothness_right_name = name;
            pedal_smoothness_right_unit = unit;

            //--
            param_timer.ICntrPanel_GetLabel(param_timer.COL_NAME, 0).Text = ApplyLanguage(PARAM_TIME_NAME).Replace(" ", "\n") + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            //--
            param_power.ICntrPanel_GetLabel(param_power.COL_COLOR, 0).BackColor = m_power_backcolor;
            // Names are translated and split at spaces so each word sits on its own label line,
            // followed by the translated unit in brackets; 'Torque Effectiveness Left', for
            // example, becomes three lines before its unit.
            param_power.ICntrPanel_GetLabel(param_power.COL_NAME, 0).Text = ApplyLanguage(m_msg10_power_name).Replace(" ", "\n") + " (" + ApplyLanguage(m_msg10_power_unit) + ")";

            param_cadence.ICntrPanel_GetLabel(param_cadence.COL_COLOR, 0).BackColor = m_cadence_backcolor;
            param_cadence.ICntrPanel_GetLabel(param_cadence.COL_NAME, 0).Text = ApplyLanguage(m_msg10_cadence_name).Replace(" ", "\n") + " (" + ApplyLanguage(m_msg10_cadence_unit) + ")";

            param_torque_effectiveness_left.ICntrPanel_GetLabel(param_torque_effectiveness_left.COL_COLOR, 0).BackColor = m_torque_effectiveness_backcolor;
            param_torque_effectiveness_left.ICntrPanel_GetLabel(param_torque_effectiveness_left.COL_NAME, 0).Text = ApplyLanguage(torque_effectiveness_left_name).Replace(" ", "\n") + " (" + ApplyLanguage(torque_effectiveness_left_unit) + ")";

            param_pedal_smoothness_left.ICntrPanel_GetLabel(param_pedal_smoothness_left.COL_COLOR, 0).BackColor = m_pedal_smoothness_backcolor;
            param_pedal_smoothness_left.ICntrPanel_GetLabel(param_pedal_smoothness_left.COL_NAME, 0).Text = ApplyLanguage(pedal_smoothness_left_name).Replace(" ", "\n") + " (" + ApplyLanguage(pedal_smoothness_left_unit) + ")";

            // log files
            LOG_DIRECTORY = MsgLocale.frm_basic_training_LOG_DIRECTORY;

            // Time, power, cadence and OCA headers are translated, while the balance, torque
            // effectiveness and pedal smoothness headers are not. The import check compares
            // against exactly these strings, so all ten must come out the same when a file is
            // written and when it is read.
            LOG_FIELD_TIME = ApplyLanguage(PARAM_TIME_NAME) + "(" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            LOG_FIELD_POWER = ApplyLanguage(m_msg10_power_name) + "(" + ApplyLanguage(m_msg10_power_unit) + ")";
            LOG_FIELD_CADENCE = ApplyLanguage(m_msg10_cadence_name) + "(" + ApplyLanguage(m_msg10_cadence_unit) + ")";
            LOG_FIELD_BALANCE_LEFT = balance_left_name + "(" + balance_left_unit + ")";
            LOG_FIELD_BALANCE_RIGHT = balance_right_name + "(" + balance_right_unit + ")";
            LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT = torque_effectiveness_left_name + "(" + torque_effectiveness_left_unit + ")";
            LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT = torque_effectiveness_right_name + "(" + torque_effectiveness_right_unit + ")";
            LOG_FIELD_PEDAL_SMOOTHNESS_LEFT = pedal_smoothness_left_name + "(" + pedal_smoothness_left_unit + ")";
            LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT = pedal_smoothness_right_name + "(" + pedal_smoothness_right_unit + ")";

            LOG_FIELD_OCA = ApplyLanguage(m_msg13_oca_name) + "(" + ApplyLanguage(m_msg13_oca_unit) + ")";
        }
        #endregion

        #region private methods - control events
        /// <summary>
        /// Sets the flag that every public entry point checks; until the Load event the panel
        /// ignores shows, hides and ANT calls.
        /// </summary>
        private void frm_basic_training_Load(object sender, EventArgs e)
        {
            m_form_loaded = true;
        }

        /// <summary>
        /// Starts a fresh session. It rebuilds the texts, drops all samples, zeroes the sums and
        /// counters, restores the validity flags, clears OCA, builds new empty plot models, syncs
        /// the record button and repaints the labels. m_log_file is left as it is, which lets
        /// Training_Start open the file first and reset afterwards.
        /// </summary>
        private void ResetData()
        {
            ApplyLanguage();

            m_refresh_graph = true;

            m_first_ant_msg = null;
            // A new list on each reset; the message handler needs it non-null, and this is where
            // m_list_msg first gets a value.
            m_list_msg = new List<MSG_DATA>();

            // Msg10
            m_msg10_count = 0;
            m_right_pedal_power_is_valid = true;

            //--
            m_first_msg10_accumulated_power_w = null;
            m_power_total_w = 0.0;
            // Live values start as NaN, so the screen shows '-' until data arrives; means start at
            // 0, so power and cadence averages show '0'.
            m_power_inst_w = double.NaN;
            m_power_inst_w_avg = 0.0;
            m_power_inst_w_avg_total = 0.0;

            m_cadence_rpm = double.NaN;
            m_cadence_rpm_avg = 0.0;
            m_cadence_rpm_avg_total = 0.0;

            m_right_pedal_power_perc = double.NaN;
            m_right_pedal_power_perc_avg = 0.0;
            m_right_pedal_power_perc_avg_total = 0.0;

            // Msg13
            m_msg13_count = 0;
            m_left_torque_effectiveness_perc_is_valid = true;
            m_right_torque_effectiveness_perc_is_valid = true;
            m_pedal_smoothness_is_combined = true;
            m_left_pedal_smoothness_perc_is_valid = true;
            m_right_pedal_smoothness_perc_is_valid = true;
            m_oca_deg_is_valid = true;

            //--
            m_left_torque_effectiveness_perc = double.NaN;
            m_left_torque_effectiveness_perc_avg = 0.0;
            m_left_torque_effectiveness_perc_avg_total = 0.0;

            m_right_torque_effectiveness_perc = double.NaN;
            m_right_torque_effectiveness_perc_avg = 0.0;
            m_right_torque_effectiveness_perc_avg_total = 0.0;

            m_left_pedal_smoothness_perc = double.NaN;
            m_left_pedal_smoothness_perc_avg = 0.0;
            m_left_pedal_smoothness_perc_avg_total = 0.0;

            m_right_pedal_smoothness_perc = double.NaN;
            m_right_pedal_smoothness_perc_avg = 0.0;
            m_right_pedal_smoothness_perc_avg_total = 0.0;

            m_oca_deg = double.NaN;
            m_oca_deg_avg = 0.0;
            m_oca_deg_avg_total = 0.0;

            //--
            param_oca.SetOca(null);

            //--
            Msg10CreateGraph_linear();
            // Both plot models are rebuilt, so the series start empty, the time window returns to
            // 0–30 s and the bars go back to zero.
            Msg10CreateGraph_bar_left();

            Training_UpdateControls();

            //--
            ScreenUpdateData();

            // The rate counters reset last. m_first_ant_msg was already cleared above, so the
            // timer tick does nothing until the next message arrives.
            m_last_ant_msg = null;
            m_num_cycles = 0;
        }

        /// <summary>
        /// Every 250 ms it refreshes the live values from the newest stored sample, recomputes the
        /// means and repaints the labels. Nothing happens before the first message of a session.
        /// Any exception stops the timer and shows two warnings, and the display stays frozen until
        /// IPanelMain_Show enables the timer again.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            MSG_DATA msg_data_empty = new MSG_DATA();

            try
            {
                // No time origin yet means no samples, so the labels stay as ResetData painted
                // them.
                if (m_first_ant_msg == null) return;

                MSG_DATA msg_data;
                MSG_DATA msg_data_last = null;

                double received_sec_curr = (DateTime.Now - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                double received_sec_tgt;
                for (double deltaT = 0.0; deltaT <= 30.0; deltaT += 0.25)
                {
                    received_sec_tgt = received_sec_curr - deltaT;
                    //--
                    if (m_list_msg.Count == 0)
                    {
                        msg_data_last = msg_data_empty;
                    }
                    else if (received_sec_tgt >= m_list_msg[m_list_msg.Count - 1].time_received_sec)
                    {
                        if (m_list_msg.Count == 0)
                        {
                            msg_data_last = msg_data_empty;
                        }
                        else
                        {
                            msg_data_last = m_list_msg[m_list_msg.Count - 1];
                        }
                    }
                    else if (received_sec_tgt <= m_list_msg[0].time_received_sec)
                    {
                        msg_data_last = msg_data_empty;
                    }
                    else
                    {
                        msg_data_last = msg_data_empty;

                        for (int idx = 0; idx < (m_list_msg.Count - 1); idx++)
                        {
                            if (received_sec_tgt >= m_list_msg[idx].time_received_sec && received_sec_tgt <= m_list_msg[idx + 1].time_received_sec)
                            {
                                msg_data_last = m_list_msg[idx];
                                break;
                            }
                        }
                    }
                }

                // Live values need at least two stored samples; with zero or one sample every live
                // value becomes NaN and shows as '-'.
                if (m_list_msg.Count > 1)
                {
                    msg_data = m_list_msg[m_list_msg.Count - 1];

                    m_power_inst_w = msg_data.msg10_instantaneous_power_w;
                    m_cadence_rpm = msg_data.msg10_instantaneous_cadence_rpm;
                    m_right_pedal_power_perc = msg_data.msg10_right_pedal_power_perc;

                    m_left_torque_effectiveness_perc = msg_data.msg13_left_torque_effectiveness_perc;
                    m_right_torque_effectiveness_perc = msg_data.msg13_right_torque_effectiveness_perc;
                    m_left_pedal_smoothness_perc = msg_data.msg13_left_pedal_smoothness_perc;
                    m_right_pedal_smoothness_perc = msg_data.msg13_right_pedal_smoothness_perc;

                    m_oca_deg = msg_data.msg13_oca_deg;
                }
                else
                {
                    m_power_inst_w = double.NaN;
                    m_cadence_rpm = double.NaN;
                    m_right_pedal_power_perc = double.NaN;

                    m_left_torque_effectiveness_perc = double.NaN;
                    m_right_torque_effectiveness_perc = double.NaN;
                    m_left_pedal_smoothness_perc = double.NaN;
                    m_right_pedal_smoothness_perc = double.NaN;

                    m_oca_deg = double.NaN;
                }

                // Each mean is sum over count. A zero count keeps the previous means, which after
                // ResetData are 0. Example: a power sum of 4500 W over 20 samples gives 225 W.
                if (m_msg10_count > 0)
                {
                    m_power_inst_w_avg = m_power_inst_w_avg_total / m_msg10_count;
                    m_cadence_rpm_avg = m_cadence_rpm_avg_total / m_msg10_count;
                    m_right_pedal_power_perc_avg = m_right_pedal_power_perc_avg_total / m_msg10_count;
                }

                if (m_msg13_count > 0)
                {
                    m_left_torque_effectiveness_perc_avg = m_left_torque_effectiveness_perc_avg_total / m_msg13_count;
                    m_right_torque_effectiveness_perc_avg = m_right_torque_effectiveness_perc_avg_total / m_msg13_count;
                    m_left_pedal_smoothness_perc_avg = m_left_pedal_smoothness_perc_avg_total / m_msg13_count;
                    m_right_pedal_smoothness_perc_avg = m_right_pedal_smoothness_perc_avg_total / m_msg13_count;
                    m_oca_deg_avg = m_oca_deg_avg_total / m_msg13_count;
                }

                ScreenUpdateData();
            }
            catch (Exception ex)
            {
                refresh_timer.Enabled = false;
                Support.UserWindows.ShowWarning(ex, null, false);
                Support.UserWindows.ShowWarning(MsgLocale.error_refresh_timer_Tick_Exception, null, false);
            }
        }
        #endregion

        #region private methods - updates
        /// <summary>
        /// Paints the timer, the four value panels and the OCA panel from the fields filled by
        /// refresh_timer_Tick. Power and cadence go through ConvertToUser into the user's units,
        /// while the percentages are shown as stored. Power and cadence always count as valid;
        /// torque effectiveness and pedal smoothness follow their sticky flags.
        /// </summary>
        private void ScreenUpdateData()
        {
            string timer_txt = "";

            // The timer shows elapsed session time only while recording; otherwise it shows a
            // localized 'not saving' text.
            if (m_log_file == null)
            {
                timer_txt = MsgLocale.frm_basic_training_ScreenUpdateData_timer_value_not_saving;
            }
            else
            {
                if (m_list_msg.Count == 0)
                {
                    // A recording with no samples yet shows a placeholder instead of a zero time.
                    timer_txt = "--:--:--";
                }
                else
                {
                    // The newest sample time in seconds becomes a TimeSpan, and hours come from
                    // TotalHours so they do not wrap at 24. Example: 3725.4 s shows '01:02:05'.
                    TimeSpan ts = new TimeSpan((long)(m_list_msg[m_list_msg.Count - 1].time_received_sec * TimeSpan.TicksPerSecond));
                    timer_txt = string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
                }
            }

            param_timer.ICntrPanel_GetLabel(param_timer.COL_VAL, 0).Text = timer_txt;

            // Power
            ScreenUpdateData_cntrl(true,
                CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, m_power_inst_w),
                CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, m_power_inst_w_avg),
                param_power);

            // Cadence
            ScreenUpdateData_cntrl(true,
                CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, m_cadence_rpm),
                CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, m_cadence_rpm_avg),
                param_cadence);

            // Torque Effectiveness
            ScreenUpdateData_cntrl(m_left_torque_effectiveness_perc_is_valid,
                m_left_torque_effectiveness_perc,
                m_left_torque_effectiveness_perc_avg,
                param_torque_effectiveness_left);

            // Pedal Smoothness
            ScreenUpdateData_cntrl(m_left_pedal_smoothness_perc_is_valid,
                m_left_pedal_smoothness_perc,
                m_left_pedal_smoothness_perc_avg,
                param_pedal_smoothness_left);

            // Oca
            if (m_oca_deg_is_valid)
            {
                // OCA reaches the panel only when it is valid, not NaN and not zero. Exactly 0.0,
                // which is also the MSG_DATA default before any type 13 message, clears the panel
                // too.
                if (Double.IsNaN(m_oca_deg))
                {
                    param_oca.SetOca(null);
                }
                else if (m_oca_deg == 0.0)
                {
                    param_oca.SetOca(null);
                }
                else
                {
                    param_oca.SetOca(m_oca_deg);
                }
            }
            else
            {
                param_oca.SetOca(null);
            }
        }

        /// <summary>
        /// Writes the live and average values into the INST and AVG columns with up to two decimals
        /// ('0.##': 123.456 shows '123.46' and 120 shows '120'), or '-' when the flag is false or
        /// the value is NaN. Panels of any other type are left as they are.
        /// </summary>
        private void ScreenUpdateData_cntrl(bool is_valid,
            double val_curr,
            double val_avg,
            ICntrPanel cntr)
        {
            double value;
            if (cntr is cntrl_panel_value)
            {
                cntrl_panel_value cntr_typed = (cntr as cntrl_panel_value);

                value = val_curr;
                cntr_typed.ICntrPanel_GetLabel(cntr_typed.COL_VAL_INST, 0).Text = is_valid && !double.IsNaN(value) ? string.Format("{0:0.##}", value) : "-";

                value = val_avg;
                cntr_typed.ICntrPanel_GetLabel(cntr_typed.COL_VAL_AVG, 0).Text = is_valid && !double.IsNaN(value) ? string.Format("{0:0.##}", value) : "-";
            }
            else if (cntr is cntrl_panel_value_right)
            {
                cntrl_panel_value_right cntr_typed = (cntr as cntrl_panel_value_right);

                value = val_curr;
                cntr_typed.ICntrPanel_GetLabel(cntr_typed.COL_VAL_INST, 0).Text = is_valid && !double.IsNaN(value) ? string.Format("{0:0.##}", value) : "-";

                value = val_avg;
                cntr_typed.ICntrPanel_GetLabel(cntr_typed.COL_VAL_AVG, 0).Text = is_valid && !double.IsNaN(value) ? string.Format("{0:0.##}", value) : "-";
            }
        }
        #endregion

        #region private methods - graph
        /// <summary>
        /// Builds the upper plot: a fixed 30-second time axis on top and two stacked value axes on
        /// the left. Power takes the upper 55–100 % of the height and cadence the lower 0–45 %,
        /// each with a filled area series. Series order matters, because Msg10AddValueToGraph takes
        /// index 0 as power and 1 as cadence.
        /// </summary>
        private void Msg10CreateGraph_linear()
        {
            PlotModel pm = new PlotModel();
            pm.PlotMargins = new OxyThickness(40, 20, 15, 10);

            // X = Time
            string x_title;
            string y0_title = "";
            string y1_title = "";
            //--
            TimeSpanAxis time_axis = new TimeSpanAxis
            {
                Position = AxisPosition.Top,
                StringFormat = "hh:mm:ss",
                MajorGridlineThickness = 2 * TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(1.0)),
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Minimum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0.0)),
                Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(30.0)),
                MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(5.0)),
                MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(1.0)),
            };
            x_title = ApplyLanguage(PARAM_TIME_NAME) + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            //--
            time_axis.Key = "X";
            time_axis.AxislineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            time_axis.ExtraGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            time_axis.MajorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            time_axis.MinorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            time_axis.TextColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            time_axis.TicklineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            time_axis.TitleColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            // The time axis is added first; Msg10AddValueToGraph reads it back as Axes[0] to slide
            // the visible window.
            pm.Axes.Add(time_axis);

            // dummy
            LinearAxis y_axis_dummy = new LinearAxis { IsAxisVisible = false, IsZoomEnabled = false, IsPanEnabled = false, Title = "YDummy" };
            // Invisible axis with zoom and pan off; the two series bind to Y0 and Y1 by key, not
            // to this axis.
            pm.Axes.Add(y_axis_dummy);

            // _0_ = Power
            LinearAxis y0_axis = new LinearAxis
            {
                Position = AxisPosition.Left,
                EndPosition = 1.0,
                StartPosition = 0.55
            };
            // The power axis spans StartPosition 0.55 to EndPosition 1.0 of the plot height,
            // leaving a 10 % gap to the cadence axis below it.
            y0_title = m_msg10_power_name + " (" + m_msg10_power_unit + ")";
            //--
            y0_axis.Key = "Y0";
            y0_axis.IsZoomEnabled = false;
            y0_axis.IsPanEnabled = false;
            // Doubles the library's default major gridline thickness; minor ticks and gridlines
            // are switched off.
            y0_axis.MajorGridlineThickness *= 2;
            y0_axis.MajorGridlineStyle = LineStyle.Dot;
            y0_axis.MinorGridlineStyle = LineStyle.None;
            y0_axis.MajorTickSize = 10;
            y0_axis.MinorTickSize = 0;
            //--
            y0_axis.AxislineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.ExtraGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.MajorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.MinorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.TextColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.TicklineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.TitleColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            pm.Axes.Add(y0_axis);

            TwoColorAreaSeries serie_power = new TwoColorAreaSeries();
            serie_power.YAxisKey = y0_axis.Key;
            // In OxyPlot's tracker format {2} is the point's X value and {4} its Y value; the text
            // in front is the translated time label and the power name with its unit.
            serie_power.TrackerFormatString = x_title + ": {2}\r\n" + y0_title + ": {4}";
            serie_power.Color = Support.AppTheme.ToOxyColor(m_power_backcolor);
            // Both colour pairs of the two-colour series are set equal, so the curve and its fill
            // look the same above and below the series limit.
            serie_power.Color2 = serie_power.Color;
            serie_power.Fill = Support.AppTheme.ToOxyColor(m_power_fillcolor);
            serie_power.Fill2 = serie_power.Fill;
            pm.Series.Add(serie_power);

            // _1_ = Cadence
            LinearAxis y1_axis = new LinearAxis
            {
                Position = AxisPosition.Left,
                EndPosition = 0.45,
                StartPosition = 0.0,
            };
            // The cadence axis takes the lower 45 % of the plot height.
            y1_title = m_msg10_cadence_name + " (" + m_msg10_cadence_unit + ")";
            //--
            y1_axis.Key = "Y1";
            y1_axis.IsZoomEnabled = false;
            y1_axis.IsPanEnabled = false;
            y1_axis.MajorGridlineThickness *= 2;
            y1_axis.MajorGridlineStyle = LineStyle.Dot;
            y1_axis.MinorGridlineStyle = LineStyle.None;
            y1_axis.MajorTickSize = 10;
            y1_axis.MinorTickSize = 0;
            //--
            y1_axis.AxislineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y1_axis.ExtraGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y1_axis.MajorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y1_axis.MinorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y1_axis.TextColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y1_axis.TicklineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y1_axis.TitleColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            pm.Axes.Add(y1_axis);

            TwoColorAreaSeries serie_cadence = new TwoColorAreaSeries();
            serie_cadence.YAxisKey = y1_axis.Key;
            serie_cadence.TrackerFormatString = x_title + ": {2}\r\n" + y1_title + ": {4}";
            serie_cadence.Color = Support.AppTheme.ToOxyColor(m_cadence_backcolor);
            serie_cadence.Color2 = serie_cadence.Color;
            serie_cadence.Fill = Support.AppTheme.ToOxyColor(m_cadence_fillcolor);
            serie_cadence.Fill2 = serie_cadence.Fill;
            pm.Series.Add(serie_cadence);

            //--
            pm.PlotAreaBorderColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            //--
            pm.IsLegendVisible = false;

            // The new model replaces any previous one, which drops all plotted points.
            msg10_graph_linear.Model = pm;
            msg10_graph_linear.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds the lower plot: a 0–100 % axis across the top and a category axis on the left
        /// holding one bar each for pedal smoothness and torque effectiveness, both starting at 0.
        /// Series index 0 must stay pedal smoothness and index 1 torque effectiveness, because
        /// Msg10AddValueToGraph writes them by index.
        /// </summary>
        private void Msg10CreateGraph_bar_left()
        {
            PlotModel pm = new PlotModel();
            pm.PlotMargins = new OxyThickness(40, 20, 15, 20);

            //--
            LinearAxis x_axis = new LinearAxis
            {
                Position = AxisPosition.Top,
                LabelFormatter = (double x) => { return String.Format("{0} %", x); },
                MajorGridlineThickness = 2 * TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(1.0)),
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Minimum = 0,
                Maximum = 100,
                MajorStep = 10,
                MinorStep = 10,
            };
            //--
            x_axis.Key = "X";
            x_axis.AxislineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            x_axis.ExtraGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            x_axis.MajorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            x_axis.MinorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            x_axis.TextColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            x_axis.TicklineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            x_axis.TitleColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            pm.Axes.Add(x_axis);

            // dummy
            LinearAxis y_axis_dummy = new LinearAxis { IsAxisVisible = false, IsZoomEnabled = false, IsPanEnabled = false, Title = "YDummy" };
            pm.Axes.Add(y_axis_dummy);

            // Pedal Smoothness and Torque Effectiveness
            CategoryAxis y0_axis;
            y0_axis = new CategoryAxis
            {
                Position = AxisPosition.Left,
            };
            //--
            y0_axis.Key = "Y0";
            y0_axis.IsZoomEnabled = false;
            y0_axis.IsPanEnabled = false;
            y0_axis.AxisTitleDistance = 0;
            y0_axis.GapWidth = 0.05;
            //--
            y0_axis.AxislineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.ExtraGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.MajorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.MinorGridlineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            // Category labels are drawn in the plot back colour, so they blend into the
            // background; the value panels beside the plot name the bars.
            y0_axis.TextColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicBackColor);
            y0_axis.TicklineColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            y0_axis.TitleColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            pm.Axes.Add(y0_axis);

            BarSeries serie_torque_effectiveness;
            serie_torque_effectiveness = new BarSeries();
            serie_torque_effectiveness.YAxisKey = y0_axis.Key;
            serie_torque_effectiveness.StrokeThickness *= 3.0;
            serie_torque_effectiveness.FillColor = Support.AppTheme.ToOxyColor(m_torque_effectiveness_backcolor);
            serie_torque_effectiveness.StrokeColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicBackColor);
            serie_torque_effectiveness.StrokeThickness = 3;
            // Each series holds exactly one item starting at 0. Msg10AddValueToGraph overwrites
            // Items[0].Value, so this single item must stay in place.
            serie_torque_effectiveness.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });

            BarSeries serie_pedal_smoothness;
            serie_pedal_smoothness = new BarSeries();
            serie_pedal_smoothness.YAxisKey = y0_axis.Key;
            serie_pedal_smoothness.StrokeThickness *= 3.0;
            serie_pedal_smoothness.FillColor = Support.AppTheme.ToOxyColor(m_pedal_smoothness_backcolor);
            serie_pedal_smoothness.StrokeColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicBackColor);
            serie_pedal_smoothness.StrokeThickness = 3;
            serie_pedal_smoothness.Items.Add(new BarItem { Value = 0, CategoryIndex = -1 });
            //--
            pm.Series.Add(serie_pedal_smoothness);
            // Pedal smoothness is added before torque effectiveness, which gives them indexes 0
            // and 1.
            pm.Series.Add(serie_torque_effectiveness);

            //--
            pm.PlotAreaBorderColor = Support.AppTheme.ToOxyColor(Support.AppTheme.GraphicForeColor);
            //--
            pm.IsLegendVisible = false;

            msg10_graph_bar_left.Model = pm;
            msg10_graph_bar_left.InvalidatePlot(true);
        }

        /// <summary>
        /// Adds one sample to both plots. Power and cadence are converted to user units and
        /// appended at X = seconds since the session start. Once a series holds 201 points, the
        /// oldest 10 (200 / 20) are dropped, leaving 191. The bars get the sample's left pedal
        /// smoothness and torque effectiveness as plain percentages.
        /// </summary>
        private void Msg10AddValueToGraph(MSG_DATA msg_data)
        {
            double value;
            for (int idx0 = 0; idx0 < 2; idx0++)
            {
                // The area series are read back as LineSeries, whose Points list they inherit.
                LineSeries serie = msg10_graph_linear.Model.Series[idx0] as LineSeries;

                switch (idx0)
                {
                    case 0:
                        value = CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, msg_data.msg10_instantaneous_power_w);
                        serie.Points.Add(new DataPoint(msg_data.time_received_sec, value));
                        break;

                    case 1:
                        value = CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, msg_data.msg10_instantaneous_cadence_rpm);
                        serie.Points.Add(new DataPoint(msg_data.time_received_sec, value));
                        break;
                }

                if (serie.Points.Count > GRAPH_MAX_POINTS)
                {
                    serie.Points.RemoveRange(0, GRAPH_MAX_POINTS / 20);
                }

                //-- shift X axis
                LinearAxis axis = msg10_graph_linear.Model.Axes[0] as LinearAxis;

                // When a sample lies past the visible end, the view slides to [t − Maximum, t].
                // Maximum stays the 30 s set at creation, so the window keeps its width; for
                // example, t = 42.5 s shows 12.5–42.5 s. Zooming is enabled only for this call
                // because the axis has it switched off.
                if (msg_data.time_received_sec > axis.ActualMaximum)
                {
                    bool old_flag = axis.IsZoomEnabled;
                    axis.IsZoomEnabled = true;
                    axis.Zoom(TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec - axis.Maximum)), TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec)));
                    axis.IsZoomEnabled = old_flag;
                }
            }

            //--
            for (int idx0 = 0; idx0 < 2; idx0++)
            {
                // Index 0 is pedal smoothness and index 1 torque effectiveness, matching the order
                // in which Msg10CreateGraph_bar_left added the series.
                BarSeries serie = msg10_graph_bar_left.Model.Series[idx0] as BarSeries;

                switch (idx0)
                {
                    case 0:
                        value = msg_data.msg13_left_pedal_smoothness_perc;
                        serie.Items[0].Value = value;
                        break;

                    case 1:
                        value = msg_data.msg13_left_torque_effectiveness_perc;
                        serie.Items[0].Value = value;
                        break;
                }
            }
        }
        #endregion

        #region private methods - record
        /// <summary>
        /// One button toggles recording, and its Tag decides whether this click starts or stops.
        /// Training_UpdateControls then sets the button from whether a log file is open, which also
        /// covers a cancelled save dialog. Exceptions are shown as a warning.
        /// </summary>
        private void btn_record_training_Click(object sender, EventArgs e)
        {
            try
            {
                if (BtnStartStop_Get() == BTN_START)
                {
                    Training_Start();
                }
                else
                {
                    Training_Halt();
                }
                Training_UpdateControls();
            }
            catch (Exception ex)
            {
                Support.UserWindows.ShowWarning(ex, null, false);
            }
        }

        /// <summary>
        /// Converts an earlier recording on demand. The user picks a CSV, defaulting to the log
        /// folder under My Documents and the product name, which is created if missing. Then the
        /// user picks a FIT target, defaulting to the CSV's folder and base name. Cancelling either
        /// dialog ends without action. A success toast appears only when Training_SaveToFit returns
        /// true; a header mismatch has already shown its own warning.
        /// </summary>
        private void btn_export_training_to_fit_Click(object sender, EventArgs e)
        {
            try
            {
                //-- load
                string csv_file_name;
                //--
                OpenFileDialog dlg = new OpenFileDialog();
                string file_name = "";
                //--
                string directory = Ixrora.SupportLib.OS.GetMyDocumentsDirectory();
                directory = System.IO.Path.Combine(directory, CGlobal.GetVersionInfo().ProductName);
                directory = System.IO.Path.Combine(directory, LOG_DIRECTORY);
                if (!System.IO.Directory.Exists(directory)) System.IO.Directory.CreateDirectory(directory);
                //--
                dlg.FileName = file_name;
                dlg.InitialDirectory = directory;
                dlg.AddExtension = true;
                dlg.CheckPathExists = true;
                // The CSV must already exist; CheckFileExists makes the dialog refuse other names.
                dlg.CheckFileExists = true;
                dlg.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
                dlg.FilterIndex = 1;
                dlg.SupportMultiDottedExtensions = false;
                dlg.RestoreDirectory = true;
                dlg.Title = MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_load_msg;
                //--
                if (dlg.ShowDialog() != DialogResult.OK) return;
                csv_file_name = dlg.FileName;

                //-- save
                string fit_file_name;
                //--
                SaveFileDialog dlg2 = new SaveFileDialog();
                string directory2 = System.IO.Path.GetDirectoryName(csv_file_name);
                string file_name2 = System.IO.Path.GetFileNameWithoutExtension(csv_file_name);
                string extension2 = System.IO.Path.GetExtension(csv_file_name);
                // The suggested FIT name keeps the CSV's base name, so 'ride.csv' becomes
                // 'ride.fit'.
                fit_file_name = file_name2 + ".fit";
                if (!System.IO.Directory.Exists(directory2)) System.IO.Directory.CreateDirectory(directory2);
                //--
                dlg2.FileName = fit_file_name;
                dlg2.InitialDirectory = directory2;
                dlg2.AddExtension = true;
                dlg2.CheckPathExists = true;
                dlg2.OverwritePrompt = true;
                dlg2.Filter = MsgLocale.file_fit + " (*.fit)|*.fit";
                dlg2.FilterIndex = 1;
                dlg2.SupportMultiDottedExtensions = false;
                dlg2.RestoreDirectory = true;
                dlg2.Title = MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_save_msg;
                //--
                if (dlg2.ShowDialog() != DialogResult.OK) return;
                fit_file_name = dlg2.FileName;

                //--
                if (Training_SaveToFit(csv_file_name, fit_file_name))
                {
                    Support.UserWindows.ShowToastNotification(string.Format(MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_success_msg, Environment.NewLine, csv_file_name, fit_file_name), CGlobal.NOTIFICATION_DURATION_LONG, null);
                }
            }
            catch (Exception ex)
            {
                Support.UserWindows.ShowWarning(ex, null, false);
            }
        }

        /// <summary>
        /// Any Tag other than BTN_START, including null before BtnStartStop_Set first runs, reads
        /// as BTN_STOP; IPanelMain_Show sets the Tag through Training_Halt.
        /// </summary>
        private string BtnStartStop_Get()
        {
            if ((string)btn_record_training.Tag == BTN_START)
            {
                return BTN_START;
            }
            else
            {
                return BTN_STOP;
            }
        }

        /// <summary>
        /// Switches the button's images, caption and Tag together; any value other than BTN_START
        /// is treated as BTN_STOP but is stored in Tag as given.
        /// </summary>
        private void BtnStartStop_Set(string value)
        {
            if (value == BTN_START)
            {
                btn_record_training.Image_None = Properties.Resources.btn_play_none;
                btn_record_training.Image_Hover = Properties.Resources.btn_play_pressed;
                btn_record_training.Image_Pressed = Properties.Resources.btn_play_pressed;
                btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_start_record_training;
                //--
                btn_record_training.Tag = value;
            }
            else
            {
                btn_record_training.Image_None = Properties.Resources.btn_stop_none;
                btn_record_training.Image_Hover = Properties.Resources.btn_stop_pressed;
                btn_record_training.Image_Pressed = Properties.Resources.btn_stop_pressed;
                btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_stop_record_training;
                //--
                btn_record_training.Tag = value;
            }
        }

        /// <summary>
        /// Starts recording. It closes any open log, asks for a CSV path with a timestamp-based
        /// default name, writes the header row, and then resets the session so logged times start
        /// at zero with the next message. Cancelling the dialog returns with no log open.
        /// </summary>
        private void Training_Start()
        {
            //-- verifica se ficou alguma status aberto...
            if (m_log_file != null)
            {
                Training_Halt();
            }

            string filename_csv;

            // Log files - Save
            string dt = DateTime.Now.ToString("yyyyMMdd_HHmmss");

            SaveFileDialog dlg = new SaveFileDialog();

            // get the filename
            if (true)
            {
                // default values
                string file_name = dt;
                string directory = Ixrora.SupportLib.OS.GetMyDocumentsDirectory();
                directory = System.IO.Path.Combine(directory, CGlobal.GetVersionInfo().ProductName);
                directory = System.IO.Path.Combine(directory, LOG_DIRECTORY);
                // The default folder is My Documents, then the product name, then LOG_DIRECTORY,
                // created on demand; the FIT export dialog offers the same path.
                if (!System.IO.Directory.Exists(directory)) System.IO.Directory.CreateDirectory(directory);

                dlg.FileName = file_name;
                dlg.InitialDirectory = directory;
                dlg.AddExtension = true;
                dlg.CheckPathExists = true;
                dlg.OverwritePrompt = true;
                dlg.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
                dlg.FilterIndex = 1;
                dlg.SupportMultiDottedExtensions = false;
                dlg.RestoreDirectory = true;
                dlg.Title = MsgLocale.frm_basic_training_Training_Start_save_msg;
            }

            if (dlg.ShowDialog() != DialogResult.OK) return;
            filename_csv = dlg.FileName;

            //-- try open file
            m_log_file = new CsvFileWriter(filename_csv, LOG_FILE_FIELD_SEPARATOR);

            // The header row fixes the ten-column layout that Training_AddValue fills and
            // Training_SaveToFit checks.
            CsvRow row_0 = new CsvRow();

            row_0.Add(LOG_FIELD_TIME);
            row_0.Add(LOG_FIELD_POWER);
            row_0.Add(LOG_FIELD_CADENCE);
            row_0.Add(LOG_FIELD_BALANCE_LEFT);
            row_0.Add(LOG_FIELD_BALANCE_RIGHT);
            row_0.Add(LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT);
            row_0.Add(LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT);
            row_0.Add(LOG_FIELD_PEDAL_SMOOTHNESS_LEFT);
            row_0.Add(LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT);
            row_0.Add(LOG_FIELD_OCA);

            m_log_file.WriteRow(row_0);

            // ResetData runs after the file is open, so the first logged sample starts a new time
            // origin.
            ResetData();
        }

        /// <summary>
        /// Stops recording if a log is open. It remembers the path, disposes the writer and, when
        /// chk_training_to_fit is checked, converts the closed CSV into a FIT file with the same
        /// base name in the same folder. The record button is resynced in every case, even when
        /// nothing was open.
        /// </summary>
        private void Training_Halt()
        {
            if (m_log_file != null)
            {
                string filename_csv;

                // The path must be read before Dispose, since m_log_file is cleared right after.
                filename_csv = m_log_file.FileName;

                m_log_file.Dispose();
                m_log_file = null;

                // definido **APOS** fechar no "Training_Halt"
                if (chk_training_to_fit.Checked)
                {
                    // get directory
                    string directory = System.IO.Path.GetDirectoryName(filename_csv);
                    string file_name = System.IO.Path.GetFileNameWithoutExtension(filename_csv);
                    string extension = System.IO.Path.GetExtension(filename_csv);
                    // Same folder and base name with the extension swapped, so 'x.csv' becomes
                    // 'x.fit'.
                    file_name = System.IO.Path.Combine(directory, file_name + ".fit");

                    Training_SaveToFit(filename_csv, file_name);
                }
            }

            Training_UpdateControls();
        }

        /// <summary>
        /// Writes one CSV row per received sample while recording; interpolated samples are not
        /// passed here. Time has three decimals and values up to two. Balance left is 100 minus the
        /// right share: a right share of 48 writes '52' and '48'. A field whose sticky flag is
        /// false is written empty, which Training_SaveToFit reads back as no value.
        /// </summary>
        private void Training_AddValue(MSG_DATA msg_data)
        {
            if (m_log_file != null)
            {
                CsvRow row = new CsvRow();

                row.Add(string.Format("{0:0.000}", msg_data.time_received_sec));
                row.Add(string.Format("{0:0.##}", CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, msg_data.msg10_instantaneous_power_w)));
                row.Add(string.Format("{0:0.##}", CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, msg_data.msg10_instantaneous_cadence_rpm)));
                row.Add(m_right_pedal_power_is_valid ? string.Format("{0:0.##}", 100.0 - msg_data.msg10_right_pedal_power_perc) : "");
                row.Add(m_right_pedal_power_is_valid ? string.Format("{0:0.##}", msg_data.msg10_right_pedal_power_perc) : "");
                row.Add(m_left_torque_effectiveness_perc_is_valid ? string.Format("{0:0.##}", msg_data.msg13_left_torque_effectiveness_perc) : "");
                row.Add(m_right_torque_effectiveness_perc_is_valid ? string.Format("{0:0.##}", msg_data.msg13_right_torque_effectiveness_perc) : "");
                row.Add(m_left_pedal_smoothness_perc_is_valid ? string.Format("{0:0.##}", msg_data.msg13_left_pedal_smoothness_perc) : "");
                row.Add(m_right_pedal_smoothness_perc_is_valid ? string.Format("{0:0.##}", msg_data.msg13_right_pedal_smoothness_perc) : "");
                row.Add(m_oca_deg_is_valid ? string.Format("{0:0.##}", msg_data.msg13_oca_deg) : "");

                m_log_file.WriteRow(row);
            }
        }

        /// <summary>
        /// m_log_file alone decides the button state: null shows START and non-null shows STOP.
        /// </summary>
        private void Training_UpdateControls()
        {
            if (m_log_file == null)
            {
                BtnStartStop_Set(BTN_START);
            }
            else
            {
                BtnStartStop_Set(BTN_STOP);
            }
        }

        /// <summary>
        /// Reads a CSV written by Training_Start and writes a FIT activity. The header must have
        /// exactly ten fields equal to the current LOG_FIELD_* strings; otherwise a warning is
        /// shown and the method returns false. Messages are written in this order: file id,
        /// creator, timer start, records, timer stop, device info, lap, session stop event,
        /// session, activity. It returns true once the file is encoded; file and encoder exceptions
        /// reach the caller.
        /// </summary>
        private bool Training_SaveToFit(string csv_file_name, string fit_file_name)
        {
            List<Dynastream.Fit.Mesg> mesgs = new List<Dynastream.Fit.Mesg>();
            //--
            DateTime dt_created = System.IO.File.GetCreationTime(csv_file_name);
            DateTime dt_start = dt_created;
            DateTime dt_now = dt_created;

            using (CsvFileReader r = new CsvFileReader(csv_file_name, LOG_FILE_FIELD_SEPARATOR))
            {
                CsvRow row = new CsvRow();

                r.ReadRow(row);

                if ((row.Count != 10) ||
                    (row[0] != LOG_FIELD_TIME) ||
                    (row[1] != LOG_FIELD_POWER) ||
                    (row[2] != LOG_FIELD_CADENCE) ||
                    (row[3] != LOG_FIELD_BALANCE_LEFT) ||
                    (row[4] != LOG_FIELD_BALANCE_RIGHT) ||
                    (row[5] != LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT) ||
                    (row[6] != LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT) ||
                    (row[7] != LOG_FIELD_PEDAL_SMOOTHNESS_LEFT) ||
                    (row[8] != LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT) ||
                    (row[9] != LOG_FIELD_OCA)
                   )
                {
                    // Os arquivos *.CSV devem ter o formato abaixo
                    Support.UserWindows.ShowWarning(string.Format(MsgLocale.frm_basic_training_Training_SaveToFit_warning_msg, Environment.NewLine, csv_file_name), null, false);
                    return false;
                }

                // Info do Sensor
                IIxroraBikePowerMeter pwr = CConnectionStatusMgr.Instance.Ant_GetPwr(false);

                // FileIdMesg is a mandatory message that must be present in every FIT file
                FileIdMesg fileIdMesg = new FileIdMesg();
                //--
                fileIdMesg.SetType(Dynastream.Fit.File.Activity); // Set the type of the file - Activity
                fileIdMesg.SetManufacturer(60); // Set the manufacturer
                if (pwr != null && pwr.LastMsg50 != null) fileIdMesg.SetProduct((ushort)pwr.LastMsg50.msg50_model_number); // Set the product
                if (pwr != null && pwr.LastMsg51 != null) fileIdMesg.SetSerialNumber((uint)pwr.LastMsg51.msg51_serial_number); // Set the serial number
                //--
                fileIdMesg.SetTimeCreated(new Dynastream.Fit.DateTime(dt_created)); // Set the required time created

                // FileIdMesg is a mandatory message that must be present in every FIT file
                mesgs.Add(fileIdMesg);

                FileCreatorMesg fileCreatorMesg = new FileCreatorMesg();
                fileCreatorMesg.SetSoftwareVersion(1); // Set the software version of the recording service
                mesgs.Add(fileCreatorMesg);

                // Timer Events are a BEST PRACTICE for FIT ACTIVITY files
                EventMesg eventMesgStart = new EventMesg();
                // The timer start event, the lap start and the session start all use the CSV's
                // creation time.
                eventMesgStart.SetTimestamp(new Dynastream.Fit.DateTime(dt_created));
                eventMesgStart.SetData(0);
                eventMesgStart.SetEvent(Dynastream.Fit.Event.Timer);
                eventMesgStart.SetEventType(EventType.Start);
                eventMesgStart.SetEventGroup(0);
                mesgs.Add(eventMesgStart);

                // Records
                //--
                bool save = true;
                double time_received_sec;
                ushort? power;
                byte? cadence;
                byte? left_right_balance;
                float? left_torque_effectiveness;
                float? right_torque_effectiveness;
                float? left_pedal_smoothness;
                float? right_pedal_smoothness;
                //--
                while (r.ReadRow(row))
                {
                    // Each row is parsed field by field with Convert, which uses the current
                    // culture, as does the string.Format that wrote the values. A bad or empty
                    // time skips the whole row; any other bad, empty or out-of-range field is just
                    // left out of that record.
                    save = true;
                    time_received_sec = 0.0;

                    //--
                    power = null;
                    cadence = null;
                    left_right_balance = null;
                    left_torque_effectiveness = null;
                    right_torque_effectiveness = null;
                    left_pedal_smoothness = null;
                    right_pedal_smoothness = null;

                    //--
                    try
                    {
                        time_received_sec = Convert.ToDouble(row[0]);
                    }
                    catch (Exception)
                    {
                        save = false;
                    }

                    try
                    {
                        // ToUInt16 and ToByte round the parsed double, so '231.6' W becomes 232.
                        // Negatives, or values above 65535 or 255, throw and leave the field null.
                        power = Convert.ToUInt16(Convert.ToDouble(row[1]));
                    }
                    catch (Exception)
                    {
                        power = null;
                    }

                    try
                    {
                        cadence = Convert.ToByte(Convert.ToDouble(row[2]));
                    }
                    catch (Exception)
                    {
                        cadence = null;
                    }

                    //--
                    try
                    {
                        // Column 4 is the right pedal share. In the FIT left_right_balance field,
                        // bit 0x80 marks the low seven bits as the right side: '48' gives 0x80 |
                        // 48 = 176.
                        byte temp = Convert.ToByte(Convert.ToDouble(row[4]));
                        left_right_balance = (byte)(0x80 | temp);
                    }
                    catch (Exception)
                    {
                        left_right_balance = null;
                    }


                    try
                    {
                        left_torque_effectiveness = (float)Convert.ToDouble(row[5]);
                    }
                    catch (Exception)
                    {
                        left_torque_effectiveness = null;
                    }

                    try
                    {
                        right_torque_effectiveness = (float)Convert.ToDouble(row[6]);
                    }
                    catch (Exception)
                    {
                        right_torque_effectiveness = null;
                    }
                    //--
                    try
                    {
                        left_pedal_smoothness = (float)Convert.ToDouble(row[7]);
                    }
                    catch (Exception)
                    {
                        left_pedal_smoothness = null;
                    }

                    try
                    {
                        // An empty smoothness field is skipped without throwing and stays null.
                        if (row[8] != "") right_pedal_smoothness = (float)Convert.ToDouble(row[8]);
                    }
                    catch (Exception)
                    {
                        right_pedal_smoothness = null;
                    }

                    if (save)
                    {
                        //--
                        // Create and write a record message
                        DateTime dt_record = dt_created.AddSeconds(time_received_sec);
                        dt_now = dt_record;

                        RecordMesg recordMesg = new RecordMesg();
                        recordMesg.SetTimestamp(new Dynastream.Fit.DateTime(dt_record));

                        // Set power sensor values
                        if (power != null) recordMesg.SetPower(power);
                        if (cadence != null) recordMesg.SetCadence(cadence);
                        if (left_right_balance != null) recordMesg.SetLeftRightBalance((byte)left_right_balance);
                        if (left_torque_effectiveness != null) recordMesg.SetLeftTorqueEffectiveness((float)left_torque_effectiveness);
                        if (right_torque_effectiveness != null) recordMesg.SetRightTorqueEffectiveness((float)right_torque_effectiveness);
                        if (left_pedal_smoothness != null) recordMesg.SetLeftPedalSmoothness((float)left_pedal_smoothness);
                        if (right_pedal_smoothness != null) recordMesg.SetRightPedalSmoothness((float)right_pedal_smoothness);

                        // Add the record message to the list of messages
                        // The message can be modified at a later point and will reflect the changes in the context
                        mesgs.Add(recordMesg);
                    }
                }

                // Elapsed time is the last record minus the start, used for the lap, session and
                // activity timer totals.
                TimeSpan ts = (dt_now - dt_start);
                float elapsedTime = (float)(ts.TotalSeconds); // Calculate the total time the activity took in seconds

                EventMesg eventMesgStop = new EventMesg();
                // The stop events, device info, lap, session and activity all carry the last
                // record's time.
                eventMesgStop.SetTimestamp(new Dynastream.Fit.DateTime(dt_now));
                eventMesgStop.SetData(0);
                eventMesgStop.SetEvent(Dynastream.Fit.Event.Timer);
                eventMesgStop.SetEventType(EventType.StopAll);
                eventMesgStop.SetEventGroup(0);
                mesgs.Add(eventMesgStop);

                DeviceInfoMesg deviceInfoMesg = new DeviceInfoMesg();
                deviceInfoMesg.SetTimestamp(new Dynastream.Fit.DateTime(dt_now));
                deviceInfoMesg.SetManufacturer(60);
                if (pwr != null && pwr.LastMsg50 != null) deviceInfoMesg.SetProduct((ushort)pwr.LastMsg50.msg50_model_number);
                if (pwr != null && pwr.LastMsg51 != null) deviceInfoMesg.SetSerialNumber((uint)pwr.LastMsg51.msg51_serial_number);
                // The software revision is divided by 1000, so 1234 becomes version 1.234.
                if (pwr != null && pwr.LastMsg51 != null) deviceInfoMesg.SetSoftwareVersion((float)pwr.LastMsg51.msg51_sw_revision / 1000.0f);
                if (pwr != null && pwr.LastMsg50 != null) deviceInfoMesg.SetHardwareVersion((byte)pwr.LastMsg50.msg50_hw_revision);
                if (pwr != null && pwr.LastMsg52 != null) deviceInfoMesg.SetBatteryVoltage((float)pwr.LastMsg52.msg52_battery_voltage_volt);
                mesgs.Add(deviceInfoMesg);
                
                LapMesg lapMsg = new LapMesg();
                lapMsg.SetTimestamp(new Dynastream.Fit.DateTime(dt_now));
                lapMsg.SetEvent(Dynastream.Fit.Event.Lap);
                lapMsg.SetEventType(EventType.Stop);
                lapMsg.SetEventGroup(1);
                lapMsg.SetStartTime(new Dynastream.Fit.DateTime(dt_created));
                lapMsg.SetTotalElapsedTime(elapsedTime); 
                lapMsg.SetTotalTimerTime(elapsedTime);
                lapMsg.SetSport(Dynastream.Fit.Sport.Cycling);
                mesgs.Add(lapMsg);

                EventMesg laptMsg = new EventMesg();
                laptMsg.SetTimestamp(new Dynastream.Fit.DateTime(dt_now));
                laptMsg.SetData(0);
                laptMsg.SetEvent(Dynastream.Fit.Event.Session);
                laptMsg.SetEventType(EventType.StopDisableAll);
                laptMsg.SetEventGroup(1);
                mesgs.Add(laptMsg);

                SessionMesg sessionMesg = new SessionMesg();
                sessionMesg.SetTimestamp(new Dynastream.Fit.DateTime(dt_now));
                sessionMesg.SetEvent(Dynastream.Fit.Event.Lap);
                sessionMesg.SetEventType(EventType.Stop);
                sessionMesg.SetStartTime(new Dynastream.Fit.DateTime(dt_created));
                sessionMesg.SetTotalElapsedTime(elapsedTime);
                sessionMesg.SetTotalTimerTime(elapsedTime);
                sessionMesg.SetSport(Dynastream.Fit.Sport.Cycling);
                mesgs.Add(sessionMesg);

                ActivityMesg activityMesg = new ActivityMesg();
                activityMesg.SetTimestamp(new Dynastream.Fit.DateTime(dt_now));
                activityMesg.SetNumSessions(1);
                activityMesg.SetType(Dynastream.Fit.Activity.Manual);
                activityMesg.SetEvent(Dynastream.Fit.Event.Activity);
                activityMesg.SetEventType(EventType.Stop);
                activityMesg.SetTotalTimerTime(elapsedTime);
                mesgs.Add(activityMesg);

                // Finally encode the FIT file
                using (FileStream fitDest = new FileStream(fit_file_name, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    // FileMode.Create overwrites an existing file. The export dialog asks first
                    // through OverwritePrompt, while the path from Training_Halt is used directly.
                    Encode encoder = new Encode();
                    encoder.Open(fitDest);
                    encoder.Write(mesgs);
                    encoder.Close();
                }
            }

            return true;
        }
        #endregion

        #region private methods - translate locale
        /// <summary>
        /// Thin wrapper over CDataConversionMgr.ApplyLanguage that translates towards the user by
        /// default.
        /// </summary>
        private string ApplyLanguage(string value, CDataConversionMgr.TRANSLATION_DIRECTION dir = CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER)
        {
            return CDataConversionMgr.Instance.ApplyLanguage(value, dir);
        }
        #endregion
        #endregion

        #region private class
        /// <summary>
        /// One sample of all shown quantities at a given update event count; it is stored in
        /// m_list_msg, interpolated between neighbours and written to the CSV.
        /// </summary>
        private class MSG_DATA
        {
            /// <summary>
            /// Seconds since the session's first message.
            /// </summary>
            public double time_received_sec;
            /// <summary>
            /// Sensor update event count, used to detect and fill gaps between consecutive samples.
            /// </summary>
            public long update_event_count;
            public double msg10_instantaneous_cadence_rpm;
            public double msg10_instantaneous_power_w;
            public double msg10_right_pedal_power_perc;
            public double msg13_left_torque_effectiveness_perc;
            public double msg13_right_torque_effectiveness_perc;
            public double msg13_left_pedal_smoothness_perc;
            public double msg13_right_pedal_smoothness_perc;
            public double msg13_oca_deg;

            /// <summary>
            /// Defaults for the first sample: everything is 0 except the right pedal share, which
            /// starts at 50 so the balance reads 50/50 until a type 10 message arrives.
            /// </summary>
            public MSG_DATA()
            {
                time_received_sec = 0;
                update_event_count = 0;
                msg10_instantaneous_cadence_rpm = 0;
                msg10_instantaneous_power_w = 0;
                msg10_right_pedal_power_perc = 50;
                msg13_left_torque_effectiveness_perc = 0;
                msg13_right_torque_effectiveness_perc = 0;
                msg13_left_pedal_smoothness_perc = 0;
                msg13_right_pedal_smoothness_perc = 0;
                msg13_oca_deg = 0;
            }

            /// <summary>
            /// Field-by-field copy; the handler uses it so a new sample inherits the values of the
            /// other message type.
            /// </summary>
            public MSG_DATA(MSG_DATA b)
            {
                time_received_sec = b.time_received_sec;
                update_event_count = b.update_event_count;
                msg10_instantaneous_cadence_rpm = b.msg10_instantaneous_cadence_rpm;
                msg10_instantaneous_power_w = b.msg10_instantaneous_power_w;
                msg10_right_pedal_power_perc = b.msg10_right_pedal_power_perc;
                msg13_left_torque_effectiveness_perc = b.msg13_left_torque_effectiveness_perc;
                msg13_right_torque_effectiveness_perc = b.msg13_right_torque_effectiveness_perc;
                msg13_left_pedal_smoothness_perc = b.msg13_left_pedal_smoothness_perc;
                msg13_right_pedal_smoothness_perc = b.msg13_right_pedal_smoothness_perc;
                msg13_oca_deg = b.msg13_oca_deg;
            }

            /// <summary>
            /// Linear interpolation on the update event count between this sample and msg_data_to.
            /// Each field is start + (end − start) × (count − start count) / (end count − start
            /// count). Example: counts 10 and 14 at 1.0 s and 2.0 s give 1.25 s for count 11. The
            /// handler only calls this with a gap above 1, so the divisor is never zero there.
            /// </summary>
            public MSG_DATA Interpolate(MSG_DATA msg_data_to, long update_event_count)
            {
                double time_0;
                double delta;

                long total_delta = msg_data_to.update_event_count - this.update_event_count;
                long inter_delta = update_event_count - this.update_event_count;

                MSG_DATA interpolate = new MSG_DATA();

                interpolate.update_event_count = update_event_count;

                time_0 = this.time_received_sec;
                delta = msg_data_to.time_received_sec - time_0;
                // delta is a double, so the product with inter_delta and the division by
                // total_delta stay in floating point rather than truncating as long division
                // would.
                interpolate.time_received_sec = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg10_instantaneous_cadence_rpm;
                delta = msg_data_to.msg10_instantaneous_cadence_rpm - time_0;
                interpolate.msg10_instantaneous_cadence_rpm = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg10_instantaneous_power_w;
                delta = msg_data_to.msg10_instantaneous_power_w - time_0;
                interpolate.msg10_instantaneous_power_w = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg10_right_pedal_power_perc;
                delta = msg_data_to.msg10_right_pedal_power_perc - time_0;
                interpolate.msg10_right_pedal_power_perc = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg13_left_torque_effectiveness_perc;
                delta = msg_data_to.msg13_left_torque_effectiveness_perc - time_0;
                interpolate.msg13_left_torque_effectiveness_perc = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg13_right_torque_effectiveness_perc;
                delta = msg_data_to.msg13_right_torque_effectiveness_perc - time_0;
                interpolate.msg13_right_torque_effectiveness_perc = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg13_left_pedal_smoothness_perc;
                delta = msg_data_to.msg13_left_pedal_smoothness_perc - time_0;
                interpolate.msg13_left_pedal_smoothness_perc = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg13_right_pedal_smoothness_perc;
                delta = msg_data_to.msg13_right_pedal_smoothness_perc - time_0;
                interpolate.msg13_right_pedal_smoothness_perc = time_0 + delta * inter_delta / total_delta;

                time_0 = this.msg13_oca_deg;
                delta = msg_data_to.msg13_oca_deg - time_0;
                interpolate.msg13_oca_deg = time_0 + delta * inter_delta / total_delta;

                return interpolate;
            }
        }
        #endregion

        #region IntelliSence
        private IContainer components;
        private System.Windows.Forms.Timer refresh_timer;
        private TableLayoutPanel layout_main;
        private Panel pn_back;
        private Panel pn_main;
        private TableLayoutPanel layout_graph_bar;
        private OxyPlot.WindowsForms.PlotView msg10_graph_bar_left;
        private cntrl_panel_blind_panel graphic_bar_title_left;
        private TableLayoutPanel layout_param_bar;
        private cntrl_panel_value param_title_down_left;
        private cntrl_panel_value param_pedal_smoothness_left;
        private cntrl_panel_value param_torque_effectiveness_left;
        private TableLayoutPanel layout_param_linear;
        private cntrl_panel_value param_power;
        private cntrl_panel_value param_cadence;
        private cntrl_panel_timer param_timer;
        private cntrl_panel_value param_title_up;
        private TableLayoutPanel layout_graph_linear;
        private OxyPlot.WindowsForms.PlotView msg10_graph_linear;
        private cntrl_panel_blind_panel graphic_linear_title;
        private Panel panel_btn_commands;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_export_training_to_fit;
        private Ixrora.SupportLib.WindowsForms.ButtonFlat btn_record_training;
        private Panel panel_btn_commands_not_used;
        private Label lbl_rate;
        private Ixrora.SupportLib.WindowsForms.CheckBoxColor chk_training_to_fit;
        private cntrl_panel_oca param_oca;
        private TableLayoutPanel layout_btn;
        private Ixrora.SupportLib.WindowsForms.PanelBorderColor panelBorderColor1;
        private Ixrora.SupportLib.WindowsForms.PanelBorderColor panelBorderColor2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, which owns refresh_timer, and then the base
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.pn_back = new System.Windows.Forms.Panel();
            this.pn_main = new System.Windows.Forms.Panel();
            this.layout_main = new System.Windows.Forms.TableLayoutPanel();
            this.layout_graph_bar = new System.Windows.Forms.TableLayoutPanel();
            this.msg10_graph_bar_left = new OxyPlot.WindowsForms.PlotView();
            this.graphic_bar_title_left = new UserSoftware.cntrl_panel_blind_panel();
            this.layout_param_bar = new System.Windows.Forms.TableLayoutPanel();
            this.param_title_down_left = new UserSoftware.cntrl_panel_value();
            this.param_pedal_smoothness_left = new UserSoftware.cntrl_panel_value();
            this.param_torque_effectiveness_left = new UserSoftware.cntrl_panel_value();
            this.layout_param_linear = new System.Windows.Forms.TableLayoutPanel();
            this.param_power = new UserSoftware.cntrl_panel_value();
            this.param_cadence = new UserSoftware.cntrl_panel_value();
            this.param_timer = new UserSoftware.cntrl_panel_timer();
            this.param_title_up = new UserSoftware.cntrl_panel_value();
            this.layout_graph_linear = new System.Windows.Forms.TableLayoutPanel();
            this.msg10_graph_linear = new OxyPlot.WindowsForms.PlotView();
            this.graphic_linear_title = new UserSoftware.cntrl_panel_blind_panel();
            this.panel_btn_commands = new System.Windows.Forms.Panel();
            this.layout_btn = new System.Windows.Forms.TableLayoutPanel();
            this.panelBorderColor1 = new Ixrora.SupportLib.WindowsForms.PanelBorderColor();
            this.btn_record_training = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.panelBorderColor2 = new Ixrora.SupportLib.WindowsForms.PanelBorderColor();
            this.btn_export_training_to_fit = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.panel_btn_commands_not_used = new System.Windows.Forms.Panel();
            this.lbl_rate = new System.Windows.Forms.Label();
            this.chk_training_to_fit = new Ixrora.SupportLib.WindowsForms.CheckBoxColor();
            this.param_oca = new UserSoftware.cntrl_panel_oca();
            this.pn_back.SuspendLayout();
            this.pn_main.SuspendLayout();
            this.layout_main.SuspendLayout();
            this.layout_graph_bar.SuspendLayout();
            this.layout_param_bar.SuspendLayout();
            this.layout_param_linear.SuspendLayout();
            this.layout_graph_linear.SuspendLayout();
            this.panel_btn_commands.SuspendLayout();
            this.layout_btn.SuspendLayout();
            this.panelBorderColor1.SuspendLayout();
            this.panelBorderColor2.SuspendLayout();
            this.panel_btn_commands_not_used.SuspendLayout();
            this.SuspendLayout();
            // 
            // refresh_timer
            // 
            this.refresh_timer.Interval = 250;
            this.refresh_timer.Tick += new System.EventHandler(this.refresh_timer_Tick);
            // 
            // pn_back
            // 
            this.pn_back.Controls.Add(this.pn_main);
            this.pn_back.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_back.Location = new System.Drawing.Point(0, 32);
            this.pn_back.Name = "pn_back";
            this.pn_back.Size = new System.Drawing.Size(1019, 594);
            this.pn_back.TabIndex = 47;
            // 
            // pn_main
            // 
            this.pn_main.Controls.Add(this.layout_main);
            this.pn_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pn_main.Location = new System.Drawing.Point(0, 0);
            this.pn_main.Name = "pn_main";
            this.pn_main.Size = new System.Drawing.Size(1019, 594);
            this.pn_main.TabIndex = 10;
            // 
            // layout_main
            // 
            this.layout_main.ColumnCount = 4;
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layout_main.Controls.Add(this.layout_graph_bar, 2, 4);
            this.layout_main.Controls.Add(this.layout_param_bar, 1, 4);
            this.layout_main.Controls.Add(this.layout_param_linear, 1, 2);
            this.layout_main.Controls.Add(this.layout_graph_linear, 2, 2);
            this.layout_main.Controls.Add(this.panel_btn_commands, 1, 0);
            this.layout_main.Controls.Add(this.panel_btn_commands_not_used, 1, 1);
            this.layout_main.Controls.Add(this.param_oca, 2, 0);
            this.layout_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_main.ForeColor = System.Drawing.Color.White;
            this.layout_main.Location = new System.Drawing.Point(0, 0);
            this.layout_main.Margin = new System.Windows.Forms.Padding(0);
            this.layout_main.Name = "layout_main";
            this.layout_main.RowCount = 6;
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.Size = new System.Drawing.Size(1019, 594);
            this.layout_main.TabIndex = 1;
            // 
            // layout_graph_bar
            // 
            this.layout_graph_bar.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_graph_bar.ColumnCount = 1;
            this.layout_graph_bar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_graph_bar.Controls.Add(this.msg10_graph_bar_left, 0, 1);
            this.layout_graph_bar.Controls.Add(this.graphic_bar_title_left, 0, 0);
            this.layout_graph_bar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_graph_bar.Location = new System.Drawing.Point(235, 319);
            this.layout_graph_bar.Margin = new System.Windows.Forms.Padding(0);
            this.layout_graph_bar.Name = "layout_graph_bar";
            this.layout_graph_bar.RowCount = 2;
            this.layout_graph_bar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_graph_bar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_graph_bar.Size = new System.Drawing.Size(774, 259);
            this.layout_graph_bar.TabIndex = 53;
            // 
            // msg10_graph_bar_left
            // 
            this.msg10_graph_bar_left.BackColor = System.Drawing.Color.DarkRed;
            this.msg10_graph_bar_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msg10_graph_bar_left.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msg10_graph_bar_left.Location = new System.Drawing.Point(1, 22);
            this.msg10_graph_bar_left.Margin = new System.Windows.Forms.Padding(0);
            this.msg10_graph_bar_left.Name = "msg10_graph_bar_left";
            this.msg10_graph_bar_left.PanCursor = System.Windows.Forms.Cursors.Hand;
            this.msg10_graph_bar_left.Size = new System.Drawing.Size(772, 236);
            this.msg10_graph_bar_left.TabIndex = 47;
            this.msg10_graph_bar_left.Text = "plotView1";
            this.msg10_graph_bar_left.ZoomHorizontalCursor = System.Windows.Forms.Cursors.SizeWE;
            this.msg10_graph_bar_left.ZoomRectangleCursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.msg10_graph_bar_left.ZoomVerticalCursor = System.Windows.Forms.Cursors.SizeNS;
            // 
            // graphic_bar_title_left
            // 
            this.graphic_bar_title_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphic_bar_title_left.Location = new System.Drawing.Point(1, 1);
            this.graphic_bar_title_left.Margin = new System.Windows.Forms.Padding(0);
            this.graphic_bar_title_left.Name = "graphic_bar_title_left";
            this.graphic_bar_title_left.Size = new System.Drawing.Size(772, 20);
            this.graphic_bar_title_left.TabIndex = 52;
            // 
            // layout_param_bar
            // 
            this.layout_param_bar.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_param_bar.ColumnCount = 1;
            this.layout_param_bar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_param_bar.Controls.Add(this.param_title_down_left, 0, 0);
            this.layout_param_bar.Controls.Add(this.param_pedal_smoothness_left, 0, 2);
            this.layout_param_bar.Controls.Add(this.param_torque_effectiveness_left, 0, 1);
            this.layout_param_bar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_param_bar.Location = new System.Drawing.Point(10, 319);
            this.layout_param_bar.Margin = new System.Windows.Forms.Padding(0);
            this.layout_param_bar.Name = "layout_param_bar";
            this.layout_param_bar.RowCount = 3;
            this.layout_param_bar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_param_bar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_param_bar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_param_bar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_param_bar.Size = new System.Drawing.Size(225, 259);
            this.layout_param_bar.TabIndex = 49;
            // 
            // param_title_down_left
            // 
            this.param_title_down_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_title_down_left.Location = new System.Drawing.Point(1, 1);
            this.param_title_down_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_title_down_left.Name = "param_title_down_left";
            this.param_title_down_left.Size = new System.Drawing.Size(223, 20);
            this.param_title_down_left.TabIndex = 52;
            // 
            // param_pedal_smoothness_left
            // 
            this.param_pedal_smoothness_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_pedal_smoothness_left.Location = new System.Drawing.Point(1, 140);
            this.param_pedal_smoothness_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_pedal_smoothness_left.Name = "param_pedal_smoothness_left";
            this.param_pedal_smoothness_left.Size = new System.Drawing.Size(223, 118);
            this.param_pedal_smoothness_left.TabIndex = 3;
            // 
            // param_torque_effectiveness_left
            // 
            this.param_torque_effectiveness_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_torque_effectiveness_left.Location = new System.Drawing.Point(1, 22);
            this.param_torque_effectiveness_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_torque_effectiveness_left.Name = "param_torque_effectiveness_left";
            this.param_torque_effectiveness_left.Size = new System.Drawing.Size(223, 117);
            this.param_torque_effectiveness_left.TabIndex = 2;
            // 
            // layout_param_linear
            // 
            this.layout_param_linear.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_param_linear.ColumnCount = 1;
            this.layout_param_linear.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_param_linear.Controls.Add(this.param_power, 0, 2);
            this.layout_param_linear.Controls.Add(this.param_cadence, 0, 3);
            this.layout_param_linear.Controls.Add(this.param_timer, 0, 1);
            this.layout_param_linear.Controls.Add(this.param_title_up, 0, 0);
            this.layout_param_linear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_param_linear.Location = new System.Drawing.Point(10, 45);
            this.layout_param_linear.Margin = new System.Windows.Forms.Padding(0);
            this.layout_param_linear.Name = "layout_param_linear";
            this.layout_param_linear.RowCount = 4;
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_param_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_param_linear.Size = new System.Drawing.Size(225, 259);
            this.layout_param_linear.TabIndex = 48;
            // 
            // param_power
            // 
            this.param_power.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_power.Location = new System.Drawing.Point(1, 53);
            this.param_power.Margin = new System.Windows.Forms.Padding(0);
            this.param_power.Name = "param_power";
            this.param_power.Size = new System.Drawing.Size(223, 102);
            this.param_power.TabIndex = 0;
            // 
            // param_cadence
            // 
            this.param_cadence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_cadence.Location = new System.Drawing.Point(1, 156);
            this.param_cadence.Margin = new System.Windows.Forms.Padding(0);
            this.param_cadence.Name = "param_cadence";
            this.param_cadence.Size = new System.Drawing.Size(223, 102);
            this.param_cadence.TabIndex = 1;
            // 
            // param_timer
            // 
            this.param_timer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_timer.Location = new System.Drawing.Point(1, 22);
            this.param_timer.Margin = new System.Windows.Forms.Padding(0);
            this.param_timer.Name = "param_timer";
            this.param_timer.Size = new System.Drawing.Size(223, 30);
            this.param_timer.TabIndex = 2;
            // 
            // param_title_up
            // 
            this.param_title_up.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_title_up.Location = new System.Drawing.Point(1, 1);
            this.param_title_up.Margin = new System.Windows.Forms.Padding(0);
            this.param_title_up.Name = "param_title_up";
            this.param_title_up.Size = new System.Drawing.Size(223, 20);
            this.param_title_up.TabIndex = 51;
            // 
            // layout_graph_linear
            // 
            this.layout_graph_linear.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_graph_linear.ColumnCount = 1;
            this.layout_graph_linear.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_graph_linear.Controls.Add(this.msg10_graph_linear, 0, 1);
            this.layout_graph_linear.Controls.Add(this.graphic_linear_title, 0, 0);
            this.layout_graph_linear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_graph_linear.Location = new System.Drawing.Point(235, 45);
            this.layout_graph_linear.Margin = new System.Windows.Forms.Padding(0);
            this.layout_graph_linear.Name = "layout_graph_linear";
            this.layout_graph_linear.RowCount = 2;
            this.layout_graph_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_graph_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_graph_linear.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_graph_linear.Size = new System.Drawing.Size(774, 259);
            this.layout_graph_linear.TabIndex = 50;
            // 
            // msg10_graph_linear
            // 
            this.msg10_graph_linear.BackColor = System.Drawing.Color.DarkRed;
            this.msg10_graph_linear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msg10_graph_linear.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msg10_graph_linear.Location = new System.Drawing.Point(1, 22);
            this.msg10_graph_linear.Margin = new System.Windows.Forms.Padding(0);
            this.msg10_graph_linear.Name = "msg10_graph_linear";
            this.msg10_graph_linear.PanCursor = System.Windows.Forms.Cursors.Hand;
            this.msg10_graph_linear.Size = new System.Drawing.Size(772, 236);
            this.msg10_graph_linear.TabIndex = 47;
            this.msg10_graph_linear.Text = "plotView1";
            this.msg10_graph_linear.ZoomHorizontalCursor = System.Windows.Forms.Cursors.SizeWE;
            this.msg10_graph_linear.ZoomRectangleCursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.msg10_graph_linear.ZoomVerticalCursor = System.Windows.Forms.Cursors.SizeNS;
            // 
            // graphic_linear_title
            // 
            this.graphic_linear_title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphic_linear_title.Location = new System.Drawing.Point(1, 1);
            this.graphic_linear_title.Margin = new System.Windows.Forms.Padding(0);
            this.graphic_linear_title.Name = "graphic_linear_title";
            this.graphic_linear_title.Size = new System.Drawing.Size(772, 20);
            this.graphic_linear_title.TabIndex = 52;
            // 
            // panel_btn_commands
            // 
            this.panel_btn_commands.Controls.Add(this.layout_btn);
            this.panel_btn_commands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_btn_commands.Location = new System.Drawing.Point(10, 0);
            this.panel_btn_commands.Margin = new System.Windows.Forms.Padding(0);
            this.panel_btn_commands.Name = "panel_btn_commands";
            this.panel_btn_commands.Size = new System.Drawing.Size(225, 30);
            this.panel_btn_commands.TabIndex = 51;
            // 
            // layout_btn
            // 
            this.layout_btn.ColumnCount = 2;
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_btn.Controls.Add(this.panelBorderColor1, 0, 0);
            this.layout_btn.Controls.Add(this.panelBorderColor2, 1, 0);
            this.layout_btn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_btn.Location = new System.Drawing.Point(0, 0);
            this.layout_btn.Margin = new System.Windows.Forms.Padding(0);
            this.layout_btn.Name = "layout_btn";
            this.layout_btn.RowCount = 1;
            this.layout_btn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_btn.Size = new System.Drawing.Size(225, 30);
            this.layout_btn.TabIndex = 0;
            // 
            // panelBorderColor1
            // 
            this.panelBorderColor1.BorderBottom_ = true;
            this.panelBorderColor1.BorderBottomColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderBottomSize_ = 1;
            this.panelBorderColor1.BorderLeft_ = true;
            this.panelBorderColor1.BorderLeftColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderLeftSize_ = 1;
            this.panelBorderColor1.BorderRight_ = true;
            this.panelBorderColor1.BorderRightColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderRightSize_ = 1;
            this.panelBorderColor1.BorderTop_ = true;
            this.panelBorderColor1.BorderTopColor_ = System.Drawing.Color.Black;
            this.panelBorderColor1.BorderTopSize_ = 1;
            this.panelBorderColor1.Controls.Add(this.btn_record_training);
            this.panelBorderColor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBorderColor1.Location = new System.Drawing.Point(0, 0);
            this.panelBorderColor1.Margin = new System.Windows.Forms.Padding(0);
            this.panelBorderColor1.Name = "panelBorderColor1";
            this.panelBorderColor1.Size = new System.Drawing.Size(112, 30);
            this.panelBorderColor1.TabIndex = 0;
            // 
            // btn_record_training
            // 
            this.btn_record_training.BackColor = System.Drawing.Color.Transparent;
            this.btn_record_training.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_record_training.BackColor_None = System.Drawing.Color.White;
            this.btn_record_training.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_record_training.BorderSize_ = 0;
            this.btn_record_training.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.ImageAndText;
            this.btn_record_training.CornerRadius = 0;
            this.btn_record_training.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_record_training.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_record_training.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_record_training.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_record_training.ForeColor_None = System.Drawing.Color.Black;
            this.btn_record_training.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_record_training.Image_Hover = global::UserSoftware.Properties.Resources.btn_play_pressed;
            this.btn_record_training.Image_None = global::UserSoftware.Properties.Resources.btn_play_none;
            this.btn_record_training.Image_Pressed = global::UserSoftware.Properties.Resources.btn_play_pressed;
            this.btn_record_training.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_record_training.ImageSize = new System.Drawing.Size(20, 20);
            this.btn_record_training.Location = new System.Drawing.Point(0, 0);
            this.btn_record_training.Margin = new System.Windows.Forms.Padding(0);
            this.btn_record_training.Name = "btn_record_training";
            this.btn_record_training.Padding = new System.Windows.Forms.Padding(24, 0, 8, 0);
            this.btn_record_training.Size = new System.Drawing.Size(112, 30);
            this.btn_record_training.TabIndex = 18;
            this.btn_record_training.Text_ = "START";
            this.btn_record_training.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_record_training.Click += new System.EventHandler(this.btn_record_training_Click);
            // 
            // panelBorderColor2
            // 
            this.panelBorderColor2.BorderBottom_ = true;
            this.panelBorderColor2.BorderBottomColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderBottomSize_ = 1;
            this.panelBorderColor2.BorderLeft_ = true;
            this.panelBorderColor2.BorderLeftColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderLeftSize_ = 1;
            this.panelBorderColor2.BorderRight_ = true;
            this.panelBorderColor2.BorderRightColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderRightSize_ = 1;
            this.panelBorderColor2.BorderTop_ = true;
            this.panelBorderColor2.BorderTopColor_ = System.Drawing.Color.Black;
            this.panelBorderColor2.BorderTopSize_ = 1;
            this.panelBorderColor2.Controls.Add(this.btn_export_training_to_fit);
            this.panelBorderColor2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBorderColor2.Location = new System.Drawing.Point(112, 0);
            this.panelBorderColor2.Margin = new System.Windows.Forms.Padding(0);
            this.panelBorderColor2.Name = "panelBorderColor2";
            this.panelBorderColor2.Size = new System.Drawing.Size(113, 30);
            this.panelBorderColor2.TabIndex = 1;
            // 
            // btn_export_training_to_fit
            // 
            this.btn_export_training_to_fit.BackColor = System.Drawing.Color.Transparent;
            this.btn_export_training_to_fit.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_export_training_to_fit.BackColor_None = System.Drawing.Color.White;
            this.btn_export_training_to_fit.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_export_training_to_fit.BorderSize_ = 0;
            this.btn_export_training_to_fit.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.ImageAndText;
            this.btn_export_training_to_fit.CornerRadius = 0;
            this.btn_export_training_to_fit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_export_training_to_fit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_export_training_to_fit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_export_training_to_fit.ForeColor_Hover = System.Drawing.Color.White;
            this.btn_export_training_to_fit.ForeColor_None = System.Drawing.Color.Black;
            this.btn_export_training_to_fit.ForeColor_Pressed = System.Drawing.Color.White;
            this.btn_export_training_to_fit.Image_Hover = global::UserSoftware.Properties.Resources.btn_export_pressed;
            this.btn_export_training_to_fit.Image_None = global::UserSoftware.Properties.Resources.btn_export_none;
            this.btn_export_training_to_fit.Image_Pressed = global::UserSoftware.Properties.Resources.btn_export_pressed;
            this.btn_export_training_to_fit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_export_training_to_fit.ImageSize = new System.Drawing.Size(20, 20);
            this.btn_export_training_to_fit.Location = new System.Drawing.Point(0, 0);
            this.btn_export_training_to_fit.Margin = new System.Windows.Forms.Padding(0);
            this.btn_export_training_to_fit.Name = "btn_export_training_to_fit";
            this.btn_export_training_to_fit.Padding = new System.Windows.Forms.Padding(4, 0, 8, 0);
            this.btn_export_training_to_fit.Size = new System.Drawing.Size(113, 30);
            this.btn_export_training_to_fit.TabIndex = 45;
            this.btn_export_training_to_fit.Text_ = "EXPORT FIT";
            this.btn_export_training_to_fit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_export_training_to_fit.Click += new System.EventHandler(this.btn_export_training_to_fit_Click);
            // 
            // panel_btn_commands_not_used
            // 
            this.panel_btn_commands_not_used.Controls.Add(this.lbl_rate);
            this.panel_btn_commands_not_used.Controls.Add(this.chk_training_to_fit);
            this.panel_btn_commands_not_used.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_btn_commands_not_used.Location = new System.Drawing.Point(10, 30);
            this.panel_btn_commands_not_used.Margin = new System.Windows.Forms.Padding(0);
            this.panel_btn_commands_not_used.Name = "panel_btn_commands_not_used";
            this.panel_btn_commands_not_used.Size = new System.Drawing.Size(225, 15);
            this.panel_btn_commands_not_used.TabIndex = 52;
            // 
            // lbl_rate
            // 
            this.lbl_rate.AutoSize = true;
            this.lbl_rate.BackColor = System.Drawing.Color.Transparent;
            this.lbl_rate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbl_rate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_rate.Location = new System.Drawing.Point(110, 2);
            this.lbl_rate.Name = "lbl_rate";
            this.lbl_rate.Size = new System.Drawing.Size(33, 13);
            this.lbl_rate.TabIndex = 43;
            this.lbl_rate.Text = "rate:";
            this.lbl_rate.Visible = false;
            // 
            // chk_training_to_fit
            // 
            this.chk_training_to_fit.BoxSize = 13;
            this.chk_training_to_fit.ForeColor = System.Drawing.Color.Black;
            this.chk_training_to_fit.InnerColor = System.Drawing.SystemColors.ControlText;
            this.chk_training_to_fit.Location = new System.Drawing.Point(31, 2);
            this.chk_training_to_fit.Name = "chk_training_to_fit";
            this.chk_training_to_fit.Size = new System.Drawing.Size(83, 18);
            this.chk_training_to_fit.TabIndex = 44;
            this.chk_training_to_fit.Text = "Save to FIT";
            this.chk_training_to_fit.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.chk_training_to_fit.UseVisualStyleBackColor = true;
            this.chk_training_to_fit.Visible = false;
            // 
            // param_oca
            // 
            this.param_oca.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_oca.Location = new System.Drawing.Point(235, 0);
            this.param_oca.Margin = new System.Windows.Forms.Padding(0);
            this.param_oca.Name = "param_oca";
            this.param_oca.Size = new System.Drawing.Size(774, 30);
            this.param_oca.TabIndex = 54;
            // 
            // frm_basic_training
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_back);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "frm_basic_training";
            this.Size = new System.Drawing.Size(1019, 626);
            this.Load += new System.EventHandler(this.frm_basic_training_Load);
            this.Controls.SetChildIndex(this.pn_back, 0);
            this.pn_back.ResumeLayout(false);
            this.pn_main.ResumeLayout(false);
            this.layout_main.ResumeLayout(false);
            this.layout_graph_bar.ResumeLayout(false);
            this.layout_param_bar.ResumeLayout(false);
            this.layout_param_linear.ResumeLayout(false);
            this.layout_graph_linear.ResumeLayout(false);
            this.panel_btn_commands.ResumeLayout(false);
            this.layout_btn.ResumeLayout(false);
            this.panelBorderColor1.ResumeLayout(false);
            this.panelBorderColor2.ResumeLayout(false);
            this.panel_btn_commands_not_used.ResumeLayout(false);
            this.panel_btn_commands_not_used.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
