/*
 * Shows a live training view that receives power-meter messages, maps them into six measurement
 * slots, and displays them as side-panel values plus either a stacked linear chart or a polar
 * chart, optionally writing every message to a CSV file. The host drives it through IPanelMain
 * (show, query hide, hide) and IPanelAntMsg (connect, disconnect, each message, periodic update).
 * ResetData rebuilds the slot list and the chart from the current configuration,
 * IPanelAntMsg_AntMsgHandler fills slots and series, refresh_timer_Tick copies slot values into
 * the labels, and the Training_* methods open, write and close the log. A non-null m_log_file is
 * the recording state; it sets the Start/Stop button, disables setup and triggers the hide prompt.
 * Every IPanelMain and IPanelAntMsg method returns early until the Load event has set
 * m_form_loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Ixrora.SupportLib;
using Ixrora.SupportLib.WindowsForms;
using Ixrora.BikePowerMeter_Interfaces;
using OxyPlot.WindowsForms;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using Support;
using TestSoftware;

namespace UserSoftware {
    public partial class frm_advanced_training : usercontrol_menu, IPanelMain, IPanelAntMsg {
        /// <summary>
        /// Set only by frm_advanced_training_Load; until then every interface entry point returns
        /// immediately, and IPanelMain_QueryHide returns false.
        /// </summary>
        private bool m_form_loaded = false;
        /// <summary>
        /// True between IPanelMain_Show and IPanelMain_Hide; IPanelAntMsg_AntConnected uses it to
        /// push the advanced sample rate to the connection only while this panel is on screen.
        /// </summary>
        private bool m_form_showed = false;
        /// <summary>
        /// Cleared while the setup dialog is open so that incoming messages and update calls are
        /// ignored instead of writing into a chart that is being rebuilt; ResetData sets it back to
        /// true.
        /// </summary>
        private bool m_refresh_graph = true;

        private frm_edit_cfg_data_advanced_training m_frm_edit_cfg_data_avanced_training = new frm_edit_cfg_data_advanced_training();
        private string PARAM_TIME_NAME;
        private string PARAM_TIME_UNIT;

        /// <summary>
        /// Configuration snapshot taken on show and after a successful setup edit; its graph_type
        /// picks the linear or polar branch everywhere, and it must be set before ResetData runs.
        /// </summary>
        private CfgDataMgr.Cfg_Advanced_Training_Data m_cfg_data;
        private Color m_timer_backcolor = Color.LightGray;
        /// <summary>
        /// Time origin for the session: every sample time is measured from this message, and it is
        /// cleared in ResetData so timing restarts at 0 after a reset or when recording starts.
        /// </summary>
        private ANT_MSG m_first_ant_msg;
        /// <summary>
        /// Together with m_first_ant_msg and m_num_cycles, gives the update rate shown in lbl_rate
        /// as update calls per second between the first and latest message.
        /// </summary>
        private ANT_MSG m_last_ant_msg;
        private int m_num_cycles;
        private double m_rate;
        /// <summary>
        /// One entry per slot 0–5, indexed like param_0..param_5. Because this is a struct, reading
        /// an element from m_list_meas_data gives a copy, so every change has to be written back
        /// with the list indexer. value_total and value_count hold the running sum and count behind
        /// the displayed average; linear_graph_serie_inx is -1 for slots without a chart series.
        /// </summary>
        private struct MEAS_DATA {
            public int meas_id;
            public string meas_name;
            public Color meas_color;
            public Color meas_fill_color;
            public cntrl_panel_value scalar_cntrl;

            public int linear_graph_serie_inx;
            public double value_instant;
            public double value_total;
            public long value_count;
        }

        /// <summary>
        /// Per-series point limit; once a series exceeds it, the ten oldest points are dropped in
        /// one step.
        /// </summary>
        private const int GRAPH_MAX_POINTS = 1500;

        /// <summary>
        /// Each slot has an opaque line colour and a fill of the same RGB with alpha 0x80/2 = 0x40,
        /// used for the area under the linear series; the same colour is shown in the slot's
        /// side-panel swatch.
        /// </summary>
        private Color m_param0_backcolor = Color.FromArgb(0xFF, 0x0C, 0x41, 0xAD);
        private Color m_param0_fillcolor = Color.FromArgb(0x80 / 2, 0x0C, 0x41, 0xAD);
        private Color m_param1_backcolor = Color.FromArgb(0xFF, 0xB0, 0x17, 0x17);
        private Color m_param1_fillcolor = Color.FromArgb(0x80/2, 0xB0,0x17, 0x17);
        private Color m_param2_backcolor = Color.FromArgb(0xFF, 0x86, 0xAD, 0x00);
        private Color m_param2_fillcolor = Color.FromArgb(0x80/2, 0x86, 0xAD, 0x00);
        private Color m_param3_backcolor = Color.FromArgb(0xFF, 0xFA, 0xAE, 0x02);
        private Color m_param3_fillcolor = Color.FromArgb(0x80/2, 0xFA, 0xAE, 0x02);
        private Color m_param4_backcolor = Color.FromArgb(0xFF, 0x7F, 0x18, 0xE7);
        private Color m_param4_fillcolor = Color.FromArgb(0x80/2, 0x7F, 0x18, 0xE7);
        private Color m_param5_backcolor = Color.FromArgb(0xFF, 0xE7, 0x18, 0xD6);
        private Color m_param5_fillcolor = Color.FromArgb(0x80/2, 0xE7, 0x18, 0xD6);

        /// <summary>
        /// Temporary holder for one of the two values carried by a message, with meas_inx giving
        /// the slot it is destined for.
        /// </summary>
        private struct VALUE_DATA {
            public double time_received_sec;
            public int meas_id;
            public string meas_name;
            public int meas_inx;
            public double meas_value;
        }
        private List<MEAS_DATA> m_list_meas_data;

        /// <summary>
        /// False after each ResetData; the next data message then sends the slot measurement ids to
        /// the power meter, and it turns true only when both setup commands complete without an
        /// exception.
        /// </summary>
        private bool m_meas_in_pwr_configured;
        private int m_meas_oca_id;
        /// <summary>
        /// Non-null only in polar mode; the handler, UpdateData and the tick use it to tell polar
        /// from linear drawing.
        /// </summary>
        private CPolarGraph m_msgf2_polar_graph = null;
        /// <summary>
        /// Angle from slot 0 in degrees, kept until the slot 1 magnitude arrives so both are
        /// plotted as one polar point; null means no angle has been received yet.
        /// </summary>
        private double? m_msgf2_polar_curr_angle = null;

        private string LOG_DIRECTORY;
        /// <summary>
        /// Open CSV writer while recording, null otherwise; Training_Halt disposes it and every
        /// recording decision in this class tests it for null.
        /// </summary>
        private CsvFileWriter m_log_file;
        private const char LOG_FILE_FIELD_SEPARATOR = ';';
        /// <summary>
        /// These strings are stored in btn_record_training.Tag to record which action the button
        /// will perform, independent of the localized button text.
        /// </summary>
        private const string BTN_START = "START";
        private const string BTN_STOP = "STOP";

        // *************************************************************************
        // Constructor
        // *************************************************************************
        public frm_advanced_training() {
            InitializeComponent();
            
            // Must run before the label setup below, because it fills PARAM_TIME_NAME and
            // PARAM_TIME_UNIT that the timer label text is built from.
            ApplyLanguage();
            CTheme.FixColors(this);
            AppTheme.Instance.FixColors_White(pn_back);

            // Initialize MainMenu with my options
            MainMenu_Initialize();

            msgf2_graph.BackColor = AppTheme.GraphicBackColor;
            msgf2_graph.ForeColor = Color.Black;

            // Walks every cell of the button grid and gives any control found there the group-box
            // colours; cells without a control return null and are skipped.
            List<TableLayoutPanel> group_btn = new List<TableLayoutPanel>();
            group_btn.Add(layout_btn);
            foreach (TableLayoutPanel table in group_btn) {
                int rows = table.RowCount;
                int cols = table.ColumnCount;
                for (int c = 0; c < cols; c++) {
                    for (int r = 0; r < rows; r++) {

                        var cntrl = table.GetControlFromPosition(c, r); 
                        if (cntrl != null) {
                            cntrl.BackColor = AppTheme.GroupBox1BackColor;
                            cntrl.ForeColor = AppTheme.GroupBox1ForeColor_Grayed;
                        }
                        // Bordered labels also get their four border colours set to the greyed
                        // text colour so borders match the text.
                        if (cntrl is LabelBorderColor) {
                            (cntrl as LabelBorderColor).BorderBottomColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (cntrl as LabelBorderColor).BorderLeftColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (cntrl as LabelBorderColor).BorderRightColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (cntrl as LabelBorderColor).BorderTopColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                        }
                    }
                }
            }

            param_oca.SetDefaultColor();


            // Both command buttons get a 1-pixel border and theme colours; the hover and pressed
            // text colours are derived from the brightness of the matching background so the text
            // stays readable on the highlight.
            List<ButtonFlat> group_buttonflat = new List<ButtonFlat>();
            group_buttonflat.Add(btn_record_training);
            group_buttonflat.Add(btn_setup_graph);
            foreach (ButtonFlat cntrl in group_buttonflat) {
                cntrl.BorderSize_ = 1;
                cntrl.BorderColor = AppTheme.BtnCommandForeColor;
                cntrl.BackColor_None = AppTheme.BtnCommandBackColor;
                cntrl.BackColor_Hover = AppTheme.HighLight;
                cntrl.BackColor_Pressed = AppTheme.HighLight;
                cntrl.ForeColor = AppTheme.BtnCommandForeColor;
                cntrl.ForeColor_None = AppTheme.BtnCommandForeColor;
                cntrl.ForeColor_Hover = CTheme.GetColorBrightness(cntrl.BackColor_Hover);
                cntrl.ForeColor_Pressed = CTheme.GetColorBrightness(cntrl.BackColor_Pressed);                
                cntrl.Cursor = System.Windows.Forms.Cursors.Hand;
            }

            // Header rows of the side panel and the chart title share one colour scheme, with
            // white borders on bordered labels.
            List<TableLayoutPanel> group_title = new List<TableLayoutPanel>();
            group_title.Add(param_title.GetTableLayoutPanel);
            group_title.Add(param_title_2.GetTableLayoutPanel);
            group_title.Add(graphic_linear_title.GetTableLayoutPanel);
            foreach (TableLayoutPanel table in group_title) {
                int rows = table.RowCount;
                int cols = table.ColumnCount;
                for (int c = 0; c < cols; c++) {
                    for (int r = 0; r < rows; r++) {

                        var cntrl = table.GetControlFromPosition(c, r);
                        if (cntrl != null) {
                            cntrl.BackColor = AppTheme.GroupBox1BackColor;
                            cntrl.ForeColor = AppTheme.GroupBox1ForeColor;
                        }
                        if (cntrl is LabelBorderColor) {
                            (cntrl as LabelBorderColor).BorderBottomColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderLeftColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderRightColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderTopColor_ = AppTheme.BackColor_White;
                        }
                    }
                }
            }
            // Column captions for the header row above the slot panels: name, instant value and
            // average.
            param_title.ICntrPanel_GetLabel(param_title.COL_NAME, 0).Text = MsgLocale.frm_advanced_training_param_title_COL_NAME;
            param_title.ICntrPanel_GetLabel(param_title.COL_VAL_INST, 0).Text = MsgLocale.frm_advanced_training_param_title_COL_VAL_INST;
            param_title.ICntrPanel_GetLabel(param_title.COL_VAL_AVG, 0).Text = MsgLocale.frm_advanced_training_param_title_COL_VAL_AVG;          
            param_title_2.ICntrPanel_GetLabel(param_title_2.COL_NAME, 0).Text = MsgLocale.frm_advanced_training_param_title_2_COL_NAME;


            // Timer row and the six slot panels use the second group-box colour, with text colour
            // chosen from that background's brightness.
            List<TableLayoutPanel> group_param = new List<TableLayoutPanel>();
            group_param.Add(param_timer.GetTableLayoutPanel);
            group_param.Add(param_0.GetTableLayoutPanel);
            group_param.Add(param_1.GetTableLayoutPanel);
            group_param.Add(param_2.GetTableLayoutPanel);
            group_param.Add(param_3.GetTableLayoutPanel);
            group_param.Add(param_4.GetTableLayoutPanel);
            group_param.Add(param_5.GetTableLayoutPanel);
            foreach (TableLayoutPanel table in group_param) {
                int rows = table.RowCount;
                int cols = table.ColumnCount;
                for (int c = 0; c < cols; c++) {
                    for (int r = 0; r < rows; r++) {

                        var cntrl = table.GetControlFromPosition(c, r);
                        if (cntrl != null) {
                            cntrl.BackColor = AppTheme.GroupBox2BackColor;
                            cntrl.ForeColor = CTheme.GetColorBrightness(cntrl.BackColor);
                        }
                        if (cntrl is LabelBorderColor) {
                            (cntrl as LabelBorderColor).BorderBottomColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderLeftColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderRightColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderTopColor_ = AppTheme.BackColor_White;
                        }
                    }
                }
            }

            // Spaces in the translated name become line breaks so a long name wraps inside the
            // narrow name column, followed by the unit in parentheses.
            param_timer.ICntrPanel_GetLabel(param_timer.COL_NAME, 0).Text = ApplyLanguage(PARAM_TIME_NAME).Replace(" ", "\n") + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";

            // Colour swatches use GetBackgroundColor with the same index as the chart series, so
            // each panel matches its line on the graph.
            param_0.ICntrPanel_GetLabel(param_0.COL_COLOR, 0).BackColor = GetBackgroundColor(0);
            param_1.ICntrPanel_GetLabel(param_1.COL_COLOR, 0).BackColor = GetBackgroundColor(1);
            param_2.ICntrPanel_GetLabel(param_2.COL_COLOR, 0).BackColor = GetBackgroundColor(2);
            param_3.ICntrPanel_GetLabel(param_3.COL_COLOR, 0).BackColor = GetBackgroundColor(3);
            param_4.ICntrPanel_GetLabel(param_4.COL_COLOR, 0).BackColor = GetBackgroundColor(4);
            param_5.ICntrPanel_GetLabel(param_5.COL_COLOR, 0).BackColor = GetBackgroundColor(5);
        }
        // *************************************************************************
        // IPanelMain
        // *************************************************************************
        public void IPanelMain_Show() {
            // Before the Load event the controls are not ready, so showing is ignored.
            if (!m_form_loaded) return;
            MainMenu_SelectOption(CGlobal.CAPTION_ADVANCED_TRAINING_MODE);
            MainMenu_Show();
            param_oca.Initialize();
            m_cfg_data = CfgDataMgr.Instance.CfgAdvancedTrainingData;
            // Switches the connection to the advanced message rate every time the panel is shown,
            // since other panels may have set a different rate.
            CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_ADVACED);
            // Closes any open log first so a newly shown panel always starts in the not-recording
            // state, then rebuilds slots and chart from the fresh configuration.
            Training_Halt();
            ResetData();
            // Under Mono the timer stays off and IPanelAntMsg_UpdateData calls the tick handler
            // directly instead.
            refresh_timer.Enabled = OS.IsRunningOnMono() ? false : true;
            m_form_showed = true;
        }
        public bool IPanelMain_QueryHide() {
            if (!m_form_loaded) return false;
            // Only while recording does hiding need confirmation; answering No keeps the panel
            // visible and the log open.
            if (m_log_file != null) {
                if (!UserWindows.ShowQuestion_YesNo(MsgLocale.frm_advanced_training_IPanelMain_QueryHide_question, MainForm.Instance, false)) {
                    return false;
                }
            }
            return true;
        }
        public void IPanelMain_Hide() {
            if (!m_form_loaded) return;
            // Hiding while recording closes the log file so it is not left open without this panel
            // writing to it.
            if (m_log_file != null) {
                Training_Halt();
            }
            refresh_timer.Enabled = false;
            m_form_showed = false;
        }
        // *************************************************************************
        // IPanelAntMsg
        // *************************************************************************
        public void IPanelAntMsg_AntConnected() {
            if (!m_form_loaded) return;
            // The sample rate is pushed only when this panel is on screen; the slot data is reset
            // either way so stale values from before the reconnect are dropped.
            if (m_form_showed) {
                CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_ADVACED);
            }
            ResetData();
        }
        public void IPanelAntMsg_AntDisconnected(bool signal_lost) {
            if (!m_form_loaded) return;
            // A lost connection ends recording and tells the user with a long toast; with no log
            // open, a disconnect changes nothing here.
            if (m_log_file != null) {
                Training_Halt();
                UserWindows.ShowToastNotification(MsgLocale.frm_advanced_training_IPanelAntMsg_AntDisconnected_notification, CGlobal.NOTIFICATION_DURATION_LONG);
            }
        }
        public void IPanelAntMsg_AntMsgHandler(ANT_MSG msg) {
            if (!m_form_loaded) return;
            // Skipped while the setup dialog has the chart paused.
            if (!m_refresh_graph) return;

            // Three message kinds carry two raw values each; all three are read through the
            // ANT_MSG_F2 fields, and the kind only decides which pair of slots receives the
            // values.
            if (msg is ANT_MSG_F2 || msg is ANT_MSG_F3 || msg is ANT_MSG_F4) {
                ANT_MSG_F2 msg_f2 = msg as ANT_MSG_F2;
                // The meter is told once per reset which measurement ids to send: the first
                // command carries the ids of slots 0–3, then after a 10 ms pause the second
                // carries those of slots 2–5. An exception is swallowed and the flag stays false,
                // so the setup is retried on the next message.
                if (!m_meas_in_pwr_configured) {
                    byte meas_id_01 = (byte)m_list_meas_data[0].meas_id;
                    byte meas_id_02 = (byte)m_list_meas_data[1].meas_id;
                    byte meas_id_03 = (byte)m_list_meas_data[2].meas_id;
                    byte meas_id_04 = (byte)m_list_meas_data[3].meas_id;
                    byte meas_id_05 = (byte)m_list_meas_data[4].meas_id;
                    byte meas_id_06 = (byte)m_list_meas_data[5].meas_id;
                    IIxroraBikePowerMeter power_meter = CConnectionStatusMgr.Instance.Ant_GetPwr(false);
                    if (power_meter != null) {
                        try {
                            power_meter.CmdSetupRawData1(null, meas_id_01, meas_id_02, meas_id_03, meas_id_04);
                            System.Threading.Thread.Sleep(10);
                            power_meter.CmdSetupRawData2(null, meas_id_03, meas_id_04, meas_id_05, meas_id_06);
                            m_meas_in_pwr_configured = true;
                        } catch (Exception) {
                        }
                    }
                }
                // The first message after a reset becomes the time origin, so the first sample has
                // time 0.
                if (m_first_ant_msg == null) {
                    m_first_ant_msg = msg_f2;
                }
                m_last_ant_msg = msg;

                // With this hidden box checked, the message still updates timing state but no
                // values are stored, logged or plotted.
                if (chk_not_update_data.Checked) {
                    return;
                }
                byte meas_type_1 = (byte)msg_f2.msgf2_data1_type;
                byte meas_type_2 = (byte)msg_f2.msgf2_data2_type;

                long value_1_raw;
                long value_2_raw;
                CPWRMeasMgr.PWR_MEAS_CFG_DATA meas_cfg_data;

                // An unknown measurement type ends handling of the whole message. UINT16 values
                // are kept as unsigned; any other digital type is reinterpreted as signed 16-bit,
                // so a raw 0xFFFF becomes -1 rather than 65535.
                meas_cfg_data = CPWRMeasMgr.Instance.GetMeasCfgDataFromId(meas_type_1, false);
                if (meas_cfg_data == null) { return; }
                if (meas_cfg_data.dig_type == "UINT16") {
                    value_1_raw = msg_f2.msgf2_data1_value;
                } else {
                    value_1_raw = (Int16)msg_f2.msgf2_data1_value;
                }
                meas_cfg_data = CPWRMeasMgr.Instance.GetMeasCfgDataFromId(meas_type_2, false);
                if (meas_cfg_data == null) { return; }
                if (meas_cfg_data.dig_type == "UINT16") {
                    value_2_raw = msg_f2.msgf2_data2_value;
                } else {
                    value_2_raw = (Int16)msg_f2.msgf2_data2_value;
                }

                // Raw counts are turned into physical values by the measurement manager; the
                // conversion to the user's units happens later per slot.
                double value_1 = CPWRMeasMgr.Instance.GetRealValue(meas_type_1, value_1_raw);
                double value_2 = CPWRMeasMgr.Instance.GetRealValue(meas_type_2, value_2_raw);
                List<VALUE_DATA> list_values = new List<VALUE_DATA>();
                int tx_inx1;
                int tx_inx2;
                // Slot pair by message kind: F2 fills slots 0 and 1, F3 slots 2 and 3, F4 slots 4
                // and 5.
                if (msg is ANT_MSG_F3) {
                    tx_inx1 = 2;
                    tx_inx2 = 3;
                } else if (msg is ANT_MSG_F4) {
                    tx_inx1 = 4;
                    tx_inx2 = 5;
                } else {
                    tx_inx1 = 0;
                    tx_inx2 = 1;
                }

                TimeSpan t;
                double sec;
                // Seconds since the first message of this session; both values of a message share
                // this timestamp.
                t = msg.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived;
                sec = t.TotalSeconds;
                VALUE_DATA value_f2;

                value_f2 = new VALUE_DATA();
                value_f2.meas_id = meas_type_1;
                value_f2.meas_name = CPWRMeasMgr.Instance.GetNameFromId(value_f2.meas_id);
                value_f2.meas_inx = tx_inx1;
                value_f2.meas_value = value_1;
                value_f2.time_received_sec = sec;
                list_values.Add(value_f2);

                value_f2 = new VALUE_DATA();
                value_f2.meas_id = meas_type_2;
                value_f2.meas_name = CPWRMeasMgr.Instance.GetNameFromId(value_f2.meas_id);
                value_f2.meas_inx = tx_inx2;
                value_f2.meas_value = value_2;
                value_f2.time_received_sec = sec;
                list_values.Add(value_f2);

                // A value is stored only when its target slot is configured and the meter reported
                // the same measurement id the slot expects, so values sent before the meter picked
                // up a new setup are dropped.
                foreach (VALUE_DATA value in list_values) {
                    if (m_list_meas_data[value.meas_inx].meas_id != CPWRMeasMgr.MEAS_ID_NONE) {
                        if (value.meas_id == m_list_meas_data[value.meas_inx].meas_id) {
                            string meas_name = value.meas_name;
                            string meas_unit = CDataConversionMgr.Instance.GetUserUnit(meas_name);
                            double real_value_user = CDataConversionMgr.Instance.ConvertToUser(meas_name, value.meas_value);

                            // Copy, update and write back, because MEAS_DATA is a struct; the
                            // instant value, running total and count feed the labels and average
                            // in refresh_timer_Tick.
                            MEAS_DATA meas_data = m_list_meas_data[value.meas_inx];
                            meas_data.value_instant = real_value_user;
                            meas_data.value_total += real_value_user;
                            meas_data.value_count += 1;
                            m_list_meas_data[value.meas_inx] = meas_data;

                            if (m_cfg_data.graph_type == CfgDataMgr.Cfg_Advanced_Training_Data_GraphType.LINEAR) {
                                // Only slots that got a series in MsgF2CreateGraph_linear have an
                                // index of 0 or more. The series are area series, which OxyPlot
                                // derives from LineSeries, so the cast works. At 1501 points the
                                // first ten are removed, leaving 1491.
                                if (m_list_meas_data[value.meas_inx].linear_graph_serie_inx >= 0) {
                                    LineSeries serie = msgf2_graph.Model.Series[m_list_meas_data[value.meas_inx].linear_graph_serie_inx] as LineSeries;
                                    serie.Points.Add(new DataPoint(sec, real_value_user));
                                    if (serie.Points.Count > GRAPH_MAX_POINTS) {
                                        serie.Points.RemoveRange(0, 10);
                                    }
                                    // Axes[0] is the time axis, because MsgF2CreateGraph_linear
                                    // adds it first. When a sample passes the right edge, the view
                                    // is moved to the last Maximum seconds (30): a sample at 45 s
                                    // shows 15–45 s. Zoom is enabled only around the call because
                                    // the axis is built with zooming disabled.
                                    LinearAxis x = msgf2_graph.Model.Axes[0] as LinearAxis;
                                    if (sec > x.ActualMaximum) {
                                        var oldZoomEnabled = x.IsZoomEnabled;
                                        x.IsZoomEnabled = true;
                                        x.Zoom(TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(sec - x.Maximum)),
                                             TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(sec)));
                                        x.IsZoomEnabled = oldZoomEnabled;
                                    }
                                }
                            } else {
                                // Polar mode: slot 0 supplies the angle, converted to degrees from
                                // its user unit, and slot 1 the magnitude plotted at the latest
                                // angle; a magnitude before any angle is ignored. A slot holding
                                // OCA moves the OCA arrow.
                                if (value.meas_inx == 0) {
                                    m_msgf2_polar_curr_angle = CDataConversionMgr.Instance.ConvertToDeg(meas_unit, real_value_user);
                                } else if (value.meas_inx == 1) {
                                    if (m_msgf2_polar_curr_angle != null && m_msgf2_polar_graph != null) {
                                        m_msgf2_polar_graph.AddValue(m_msgf2_polar_curr_angle.Value, real_value_user);
                                    }
                                } else if (meas_name == "OCA") {
                                    if (m_msgf2_polar_graph != null) {
                                        m_msgf2_polar_graph.ArrowValue_SetValue(meas_name, CDataConversionMgr.Instance.ConvertToDeg(meas_unit, real_value_user));
                                    }
                                }
                            }
                        }
                    }
                }
                string ss;
                // Timer label shows a "not saved" text unless recording; while recording it shows
                // elapsed time as hours:minutes:seconds with hours not wrapped at 24, e.g. 3725.4
                // s gives 01:02:05.
                if (m_log_file == null) {
                    ss = MsgLocale.frm_advanced_training_IPanelAntMsg_AntMsgHandler_not_saved;
                } else {
                    TimeSpan tt = new TimeSpan((long)(sec * TimeSpan.TicksPerSecond));
                    ss = string.Format("{0:00}:{1:00}:{2:00}", (int)tt.TotalHours, tt.Minutes, tt.Seconds);
                }
                param_timer.ICntrPanel_GetLabel(param_timer.COL_VAL, 0).Text = ss;
                // Writes one CSV row per handled message while recording; slots not touched by
                // this message repeat their previous instant value.
                Training_AddValue(sec);
            }
        }
        public void IPanelAntMsg_UpdateData() {
            if (!m_form_loaded) return;
            if (!m_refresh_graph) return;
            // Redraws either the polar graph or the linear plot model unless the hidden "not
            // update graph" box is checked.
            if (!chk_not_update_graph.Checked) {
                if (m_msgf2_polar_graph != null) {
                    m_msgf2_polar_graph.RefreshGraph();
                } else {
                    msgf2_graph.InvalidatePlot(true);
                }
            }
            // Stands in for the timer under Mono, where refresh_timer is never enabled.
            if (OS.IsRunningOnMono()) {
                refresh_timer_Tick(null, null);
            }
            // The rate is update calls divided by seconds between the first and latest message,
            // e.g. 40 calls over 10 s gives 4.000; until two messages exist the previous rate is
            // shown.
            if (lbl_rate.Visible) {
                m_num_cycles += 1;
                if (m_last_ant_msg != null && m_first_ant_msg != null) {
                    m_rate = (double)(m_num_cycles) / (m_last_ant_msg.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                }
                lbl_rate.Text = m_rate.ToString("0.000");

            }
        }
        // *************************************************************************
        // Apply language
        // *************************************************************************
        private void ApplyLanguage() {
            btn_record_training.Text_ = MsgLocale.frm_advanced_training_btn_start_record_training;
            btn_setup_graph.Text_ = MsgLocale.frm_advanced_training_btn_setup_graph;
            // Stored untranslated; each use passes them through the ApplyLanguage(string)
            // overload.
            PARAM_TIME_NAME = "Time";
            PARAM_TIME_UNIT = "sec";
            LOG_DIRECTORY = MsgLocale.frm_advanced_training_LOG_DIRECTORY;
        }
        // *************************************************************************
        // Control events
        // *************************************************************************
        private void frm_advanced_training_Load(object sender, EventArgs e) {
            m_form_loaded = true;
        }
        // *************************************************************************
        // Chart
        // *************************************************************************
        private void btn_setup_graph_Click(object sender, EventArgs e) {
            // The lock on this form skips the handler when it cannot be taken at once. While the
            // configuration dialog is open the timer is stopped and incoming data ignored; the
            // finally block restores both even if editing throws, and slots and chart are rebuilt
            // only when the edit returns true.
            if (Monitor.TryEnter(this)) {
                try {
                    if (btn_setup_graph.Enabled) {
                        refresh_timer.Enabled = false;
                        m_refresh_graph = false;
                        try {
                            if (CfgDataMgr.Instance.EditAdvancedTrainingData()) {
                                m_cfg_data = CfgDataMgr.Instance.CfgAdvancedTrainingData;
                                ResetData();
                            }
                        } finally {
                            refresh_timer.Enabled = OS.IsRunningOnMono() ? false : true;
                            m_refresh_graph = true;
                        }
                    }
                } catch (Exception ex) {
                    UserWindows.ShowWarning(ex, null, false);
                } finally {
                    Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// Line colour for slot 0–5; any other index falls back to black.
        /// </summary>
        private Color GetBackgroundColor(int inx) {
            switch (inx) {
                case 0:
                    return m_param0_backcolor;
                case 1:
                    return m_param1_backcolor;
                case 2:
                    return m_param2_backcolor;
                case 3:
                    return m_param3_backcolor;
                case 4:
                    return m_param4_backcolor;
                case 5:
                    return m_param5_backcolor;
                default:
                    return Color.Black;
            }
        }
        /// <summary>
        /// Semi-transparent fill for slot 0–5 under its linear series; any other index falls back
        /// to black.
        /// </summary>
        private Color GetFillColor(int inx) {
            switch (inx) {
                case 0:
                    return m_param0_fillcolor;
                case 1:
                    return m_param1_fillcolor;
                case 2:
                    return m_param2_fillcolor;
                case 3:
                    return m_param3_fillcolor;
                case 4:
                    return m_param4_fillcolor;
                case 5:
                    return m_param5_fillcolor;
                default:
                    return Color.Black;
            }
        }
        /// <summary>
        /// Rebuilds all per-session state from m_cfg_data: slot list, panel labels, chart, timer
        /// label and OCA panel. Callers rely on it to restart timing and to make the next message
        /// resend the meter setup.
        /// </summary>
        private void ResetData() {
            m_refresh_graph = true;

            // Cached so refresh_timer_Tick can recognise the OCA slot by id.
            m_meas_oca_id = CPWRMeasMgr.Instance.GetIdFromName("OCA");
            m_first_ant_msg = null;
 
            // Six panels, one per slot; the loops below index this list and the handler reads
            // slots up to index 5, so PWR_FREQ_ADVACED_meas_max and the configured list must both
            // give exactly six usable entries.
            List<cntrl_panel_value> params_list = new List<cntrl_panel_value>();
            params_list.Add(param_0);
            params_list.Add(param_1);
            params_list.Add(param_2);
            params_list.Add(param_3);
            params_list.Add(param_4);
            params_list.Add(param_5);

            m_list_meas_data = new List<MEAS_DATA>();
            List<CfgDataMgr.Cfg_Advanced_Training_Data_Item> meas_list;
            // Linear and polar modes keep separate slot selections; the active one is chosen by
            // graph_type.
            if (m_cfg_data.graph_type == CfgDataMgr.Cfg_Advanced_Training_Data_GraphType.LINEAR) {
                meas_list = m_cfg_data.linear_meas_list;
            } else {
                meas_list = m_cfg_data.polar_meas_list;
            }
            for (int inx = 0; inx < CGlobal.PWR_FREQ_ADVACED_meas_max; inx++) {
                MEAS_DATA meas_data;

                meas_data = new MEAS_DATA();
                // Unselected slots get MEAS_ID_NONE and an empty name, which the handler, chart
                // builder, log header and tick all treat as "no measurement".
                if (meas_list[inx].is_meas_selected && meas_list[inx].is_meas_selected) {
                    meas_data.meas_id = meas_list[inx].meas_id;
                    meas_data.meas_name = CPWRMeasMgr.Instance.GetNameFromId(meas_data.meas_id);
                } else {
                    meas_data.meas_id = CPWRMeasMgr.MEAS_ID_NONE;
                    meas_data.meas_name = "";
                }

                meas_data.meas_color = GetBackgroundColor(inx);
                meas_data.meas_fill_color = GetFillColor(inx);
                meas_data.scalar_cntrl = params_list[inx];
                meas_data.linear_graph_serie_inx = -1;
                meas_data.value_instant = 0;
                meas_data.value_total = 0;
                meas_data.value_count = 0;
                m_list_meas_data.Add(meas_data);
            }
            // Configured slots show "name (unit)" with spaces turned into line breaks and both
            // values at "0"; empty slots have all three labels blanked.
            for (int inx = 0; inx < CGlobal.PWR_FREQ_ADVACED_meas_max; inx++) {
                cntrl_panel_value c = m_list_meas_data[inx].scalar_cntrl;
                if (m_list_meas_data[inx].meas_id != CPWRMeasMgr.MEAS_ID_NONE) {
                    string meas_name = CPWRMeasMgr.Instance.GetNameFromId(m_list_meas_data[inx].meas_id);
                    string meas_unit = CDataConversionMgr.Instance.GetUserUnit(meas_name);
                    c.ICntrPanel_GetLabel(c.COL_NAME, 0).Text = ApplyLanguage(meas_name).Replace(" ", "\n") + " (" + ApplyLanguage(meas_unit) + ")";
                    c.ICntrPanel_GetLabel(c.COL_VAL_INST, 0).Text = "0";
                    c.ICntrPanel_GetLabel(c.COL_VAL_AVG, 0).Text = "0";
                } else {
                    c.ICntrPanel_GetLabel(c.COL_NAME, 0).Text = "";
                    c.ICntrPanel_GetLabel(c.COL_VAL_INST, 0).Text = "";
                    c.ICntrPanel_GetLabel(c.COL_VAL_AVG, 0).Text = "";
                }
            }
            m_msgf2_polar_graph = null; // para que ResetData cree de nuevo grafico
            // The linear chart gets one series per configured slot. The polar chart is built for
            // slot 1, the magnitude slot in the handler, coloured with slot 1's line colour.
            if (m_cfg_data.graph_type == CfgDataMgr.Cfg_Advanced_Training_Data_GraphType.LINEAR) {
                MsgF2CreateGraph_linear();
            } else {
                int i = 1;
                MsgF2CreateGraph_polar(m_list_meas_data[i].meas_id, AppTheme.ToOxyColor(GetBackgroundColor(i)));
                m_msgf2_polar_graph.SetLastLoops(1); // para no acumular mediciones anteriores en grafico tipo=polar
            }
            param_timer.ICntrPanel_GetLabel(param_timer.COL_VAL, 0).Text = "";
            param_oca.SetOca(null);
            // Refreshes the Start/Stop button and the setup button from the current log state.
            Training_UpdateControls();
            // Cleared last so the next data message sends the new slot ids to the meter.
            m_meas_in_pwr_configured = false;
            m_last_ant_msg = null;
            m_num_cycles = 0;
        }
        private void MsgF2CreateGraph_linear() {
            LinearAxis axis1;
            LinearAxis axis2;
            TwoColorAreaSeries series1;

            string timespan_title = "";
            string meas_title = "";

            // Builds stacked strips sharing one time axis at the top, initially 0–30 s with major
            // ticks every 5 s and minor every 1 s, then one Y axis and at most one series per
            // slot.
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(40, 20, 15, 0);

            axis2 = new TimeSpanAxis {
                Position = OxyPlot.Axes.AxisPosition.Top,
                StringFormat = "hh:mm:ss",
                MajorGridlineThickness = 2 * 1,
                MajorGridlineStyle = LineStyle.Dot,
                MinorGridlineStyle = LineStyle.Dot,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };
            axis2.Minimum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0));
            axis2.Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(30));
            axis2.MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(5));
            axis2.MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(1));
            timespan_title = ApplyLanguage(PARAM_TIME_NAME) + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            axis2.Key = "X";
            axis2.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis2.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis2.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis2.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis2.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis2.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis2.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis2);

            // Each strip is 0.155 of the plot height with a 0.02 gap, starting from 0.98, plus an
            // extra 0.07 gap after slot 1, matching the 15.5% and 7% rows of the side panel.
            // Traced: slot 0 spans 0.845–0.98, slot 1 0.69–0.825, slot 2 0.465–0.60, and slot 5
            // ends at 0.0–0.135.
            int num = CGlobal.PWR_FREQ_ADVACED_meas_max;
            double axis1_height = 0.155;
            double dummy_height = 0.07;
            double hole = 0.02;
            double yy = 1 - hole;
            // Invisible Y axis added right after the time axis; the time axis stays at index 0,
            // which the handler relies on.
            axis1 = new LinearAxis {
                IsAxisVisible = false,
                IsZoomEnabled = false,
                IsPanEnabled = false,
                Title = "YDummy"
            };
            model.Axes.Add(axis1);
            for (int inx = 0; inx < num; inx++) {
                MEAS_DATA meas_item = m_list_meas_data[inx];
                string meas_name = meas_item.meas_name;
                // Empty slots still get an axis, so the strip positions stay fixed whatever is
                // selected.
                string meas_unit = meas_name != "" ? CDataConversionMgr.Instance.GetUserUnit(meas_name) : "";
                axis1 = new LinearAxis {
                    EndPosition = yy,
                    StartPosition = yy - (axis1_height - hole),
                    MajorGridlineThickness = 2 * 1,
                    MajorGridlineStyle = LineStyle.Dot,
                    MinorGridlineStyle = LineStyle.None,
                    MajorTickSize = 10,
                    MinorTickSize = 0
                };
                yy -= axis1_height;
                if (inx == 1) {
                    yy -= dummy_height;
                }
                if (m_list_meas_data[inx].meas_id != CPWRMeasMgr.MEAS_ID_NONE) {
                    meas_title = ApplyLanguage(meas_name) + System.Environment.NewLine + "(" + ApplyLanguage(meas_unit) + ")";
                }
                // Each slot axis has key "Y" plus its slot index, and the series for that slot
                // binds to it through YAxisKey.
                axis1.Key = "Y" + inx;
                axis1.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                axis1.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                axis1.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                axis1.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                axis1.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                axis1.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                axis1.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
                model.Axes.Add(axis1);

                // Only configured slots get a series; its position in model.Series is stored back
                // into the slot so the handler can find it, while other slots keep -1.
                if (m_list_meas_data[inx].meas_id != CPWRMeasMgr.MEAS_ID_NONE) {
                    series1 = new TwoColorAreaSeries {
                        YAxisKey = axis1.Key,
                        TrackerFormatString = timespan_title + ": {2}" + "\r\n" + meas_title + ": {4}"
                    };
                    series1.Color = AppTheme.ToOxyColor(m_list_meas_data[inx].meas_color);
                    series1.Color2 = series1.Color;
                    series1.Fill = AppTheme.ToOxyColor(m_list_meas_data[inx].meas_fill_color);
                    series1.Fill2 = series1.Fill;
                    model.Series.Add(series1);

                    MEAS_DATA meas_data = m_list_meas_data[inx];
                    meas_data.linear_graph_serie_inx = model.Series.Count - 1;
                    m_list_meas_data[inx] = meas_data;
                }
            }
            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false; ;
            // Replaces any previous model, which drops all old points.
            msgf2_graph.Model = model;
            msgf2_graph.InvalidatePlot(true);
        }
        /// <summary>
        /// Builds the polar chart on the same plot view for one measurement, seeds it with a point
        /// at 0,0, and resets the pending angle so a magnitude cannot pair with an angle from
        /// before the reset.
        /// </summary>
        private void MsgF2CreateGraph_polar(int meas_id, OxyColor meas_color) {
            string meas_name = CPWRMeasMgr.Instance.GetNameFromId(meas_id);
            string meas_unit = CDataConversionMgr.Instance.GetUserUnit(meas_name);
            CPolarGraph obj = new CPolarGraph(msgf2_graph, ApplyLanguage(meas_name), meas_color, 10, 3, 5, true);
            obj.SetLegend(ApplyLanguage(meas_name) + " (" + ApplyLanguage(meas_unit) + ")");
            obj.AddValue(0, 0);

            m_msgf2_polar_graph = obj;

            m_msgf2_polar_curr_angle = null;

            // An OCA arrow is added at most once, even if several slots hold OCA, using the colour
            // of the first such slot.
            foreach (MEAS_DATA meas_data in m_list_meas_data) {
                string meas_name_2 = meas_data.meas_name;
                if (meas_name_2 == "OCA" && !m_msgf2_polar_graph.ArrowValue_IsAdded(meas_name_2)) {
                    m_msgf2_polar_graph.ArrowValue_Add(meas_name_2, meas_name_2, AppTheme.ToOxyColor(meas_data.meas_color));
                }
            }

            // Every configured OCP range becomes an unselected circular segment; the last argument
            // starts at 90 and grows by 2 per entry, so the third range gets 94.
            List<COcpMgr.OCP_CFG_DATA> lst = COcpMgr.Instance.GetAll();
            int inx;
            inx = 0;
            foreach (COcpMgr.OCP_CFG_DATA ocp_cfg in lst) {
                double angle_dg = 90 + inx * 2;
                OxyColor backcolor = OxyColor.FromAColor(0x80/2, AppTheme.ToOxyColor(AppTheme.OcpBackColor_NotSelected));
                OxyColor forecolor = OxyColor.FromAColor(0x80, AppTheme.ToOxyColor(AppTheme.OcpForeColor_NotSelected));
                m_msgf2_polar_graph.CircularSegment_Add(ocp_cfg.name, ocp_cfg.name, false, forecolor, backcolor, ocp_cfg.range_min, ocp_cfg.range_max, angle_dg);
                inx += 1;
            }
            msgf2_graph.Model.LegendBackground = OxyColor.FromAColor(0x80 / 2, AppTheme.ToOxyColor(AppTheme.GroupBox2BackColor));
            msgf2_graph.Model.LegendBorder = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            obj.RefreshGraph();
        }
        // *************************************************************************
        // Training
        // *************************************************************************
        private void btn_record_training_Click(object sender, EventArgs e) {
            try {
                // The Tag, not the visible text, decides the action; the button state is refreshed
                // afterwards whether starting succeeded, was cancelled or the log was closed.
                if (BtnStartStop_Get() == BTN_START) {
                    Training_Start();
                } else {
                    Training_Halt();
                }
                Training_UpdateControls();
            } catch (Exception ex) {
                UserWindows.ShowWarning(ex, null, false);
            }
        }
        private string BtnStartStop_Get() {
            // Any Tag other than BTN_START, including null, reads as STOP.
            if (((string)btn_record_training.Tag) == BTN_START) {
                return BTN_START;
            }
            return BTN_STOP;
        }
        /// <summary>
        /// Swaps the icon set and localized text and stores the action string in Tag for
        /// BtnStartStop_Get.
        /// </summary>
        private void BtnStartStop_Set(string value) {
            if (value == BTN_START) {
                btn_record_training.Image_None = Properties.Resources.btn_play_none;
                btn_record_training.Image_Hover = Properties.Resources.btn_play_pressed;
                btn_record_training.Image_Pressed = Properties.Resources.btn_play_pressed;
                btn_record_training.Text_ = MsgLocale.frm_advanced_training_btn_start_record_training;
                btn_record_training.Tag = value;
            } else {
                btn_record_training.Image_None = Properties.Resources.btn_stop_none;
                btn_record_training.Image_Hover = Properties.Resources.btn_stop_pressed;
                btn_record_training.Image_Pressed = Properties.Resources.btn_stop_pressed;
                btn_record_training.Text_ = MsgLocale.frm_advanced_training_btn_stop_record_training;
                btn_record_training.Tag = value;
            }
        }
        /// <summary>
        /// Pauses the timer, closes any open log, asks for a CSV path and writes the header row.
        /// The default name is the current time, e.g. 20240101_093000, in a folder under the user's
        /// documents that is created if absent. Cancelling leaves no log open; the finally block
        /// turns the timer back on in every case.
        /// </summary>
        private void Training_Start() {
            try {
                refresh_timer.Enabled = false;
                if (m_log_file != null) {
                    Training_Halt();
                }
                SaveFileDialog dlg = new SaveFileDialog();
                string date_dev_fname = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                string my_doc;
                my_doc = OS.GetMyDocumentsDirectory();
                my_doc = System.IO.Path.Combine(my_doc, CGlobal.GetVersionInfo().ProductName);
                my_doc = System.IO.Path.Combine(my_doc, LOG_DIRECTORY);
                if (!System.IO.Directory.Exists(my_doc)) {
                    System.IO.Directory.CreateDirectory(my_doc);
                }
                dlg.FileName = date_dev_fname;
                dlg.InitialDirectory = my_doc;
                dlg.AddExtension = true;
                dlg.CheckPathExists = true;
                dlg.OverwritePrompt = true;
                dlg.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
                dlg.FilterIndex = 1;
                dlg.SupportMultiDottedExtensions = false;
                dlg.RestoreDirectory = true;
                dlg.Title = MsgLocale.frm_advanced_training_Training_Start_save_msg;
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
                    return;
                }
                m_log_file = new CsvFileWriter(dlg.FileName, LOG_FILE_FIELD_SEPARATOR);
                CsvRow log_file_row = new CsvRow();
                // Header columns: time, then one "name(unit)" column per slot, blank for empty
                // slots, in the same order Training_AddValue writes values.
                log_file_row.Add(ApplyLanguage(PARAM_TIME_NAME) + "(" + ApplyLanguage(PARAM_TIME_UNIT) + ")");
                for (int inx = 0; inx < CGlobal.PWR_FREQ_ADVACED_meas_max; inx++) {
                    MEAS_DATA meas_data = m_list_meas_data[inx];
                    string meas_name = meas_data.meas_name;
                    string meas_unit = meas_name != "" ? CDataConversionMgr.Instance.GetUserUnit(meas_name) : "";
                    log_file_row.Add(meas_name != "" ? ApplyLanguage(meas_name) + "(" + ApplyLanguage(meas_unit) + ")" : "");
                }
                m_log_file.WriteRow(log_file_row);

                // Reset after the header so the session clock starts at 0 for the recording and
                // all averages start empty.
                ResetData();
            } finally {
                refresh_timer.Enabled = true;
            }
        }
        /// <summary>
        /// Disposing closes the file; nulling the field is what every other method reads as "not
        /// recording".
        /// </summary>
        private void Training_Halt() {
            if (m_log_file != null) {
                m_log_file.Dispose();
                m_log_file = null;
            }
            Training_UpdateControls();

        }
        /// <summary>
        /// One row per message: time in seconds with three decimals, then each slot's latest
        /// instant value with up to two decimals; unselected slots always write 0.
        /// </summary>
        private void Training_AddValue(double msg_time_received_sec) {
            if (m_log_file != null) {
                CsvRow log_file_row = new CsvRow();
                log_file_row.Add(string.Format("{0:0.000}", msg_time_received_sec));
                for (int inx = 0; inx < CGlobal.PWR_FREQ_ADVACED_meas_max; inx++) {
                    MEAS_DATA meas_data = m_list_meas_data[inx];
                    log_file_row.Add(string.Format("{0:0.##}", meas_data.value_instant));
                }
                m_log_file.WriteRow(log_file_row);
            }
        }
        /// <summary>
        /// The setup button is disabled while recording, which keeps the slot layout matching the
        /// CSV header until the log is closed.
        /// </summary>
        private void Training_UpdateControls() {
            if (m_log_file == null) {
                BtnStartStop_Set(BTN_START);
            } else {
                BtnStartStop_Set(BTN_STOP);
            }
            btn_setup_graph.Enabled = m_log_file != null ? false : true;
        }

        // *************************************************************************
        // Refresh
        // *************************************************************************
        private void refresh_timer_Tick(object sender, EventArgs e) {
            try {
                // Nothing is displayed until a message has set the time origin.
                if (m_first_ant_msg == null) { return; }
                foreach (MEAS_DATA meas_data in m_list_meas_data) {
                    if (meas_data.meas_id != CPWRMeasMgr.MEAS_ID_NONE) {
                        double meas_value = meas_data.value_instant;
                        double meas_avgvalue;
                        // Average is the running total over the count, e.g. values 10, 20 and 30
                        // give 20; with no samples it shows 0.
                        if (meas_data.value_count > 0) {
                            meas_avgvalue = meas_data.value_total / meas_data.value_count;
                        } else {
                            meas_avgvalue = 0;
                        }
                        cntrl_panel_value c = meas_data.scalar_cntrl;
                        c.ICntrPanel_GetLabel(c.COL_VAL_INST, 0).Text = string.Format("{0:0.##}", meas_value);
                        c.ICntrPanel_GetLabel(c.COL_VAL_AVG, 0).Text = string.Format("{0:0.##}", meas_avgvalue);
                        // The OCA slot also drives the OCA panel and, in polar mode, the segment
                        // colours: the range returned as ocpCfg goes back to the unselected
                        // colours, then the nearest range gets the selected colours, so if both
                        // are the same range it ends up selected.
                        if (meas_data.meas_id == m_meas_oca_id) {
                            param_oca.SetOca(meas_value);
                            if (m_msgf2_polar_graph != null) {
                                COcpMgr.OCP_CFG_DATA? ocpCfg_nearest;
                                COcpMgr.OCP_CFG_DATA? ocpCfg;
                                param_oca.GetNearestOcp(out ocpCfg_nearest, out ocpCfg);
                                if (ocpCfg != null) {
                                    OxyColor backcolor = OxyColor.FromAColor(0x80 / 2, AppTheme.ToOxyColor(AppTheme.OcpBackColor_NotSelected));
                                    OxyColor forecolor = OxyColor.FromAColor(0x80, AppTheme.ToOxyColor(AppTheme.OcpForeColor_NotSelected));
                                    m_msgf2_polar_graph.CircularSegment_SetColor(ocpCfg.Value.name, forecolor, backcolor);
                                }
                                if (ocpCfg_nearest != null) {
                                    OxyColor backcolor = OxyColor.FromAColor(0x80, AppTheme.ToOxyColor(AppTheme.OcpBackColor_Selected));
                                    OxyColor forecolor = OxyColor.FromAColor(0x80, AppTheme.ToOxyColor(AppTheme.OcpForeColor_Selected));
                                    m_msgf2_polar_graph.CircularSegment_SetColor(ocpCfg_nearest.Value.name, forecolor, backcolor);
                                }
                            }
                        }
                    }
                }
            }catch (Exception ex) {
                refresh_timer.Enabled = false;
                UserWindows.ShowWarning(ex, null, false);
                UserWindows.ShowWarning(MsgLocale.error_refresh_timer_Tick_Exception, null, false);
            }
        }

        // *************************************************************************
        // Misc
        // *************************************************************************
        private string ApplyLanguage(string value, CDataConversionMgr.TRANSLATION_DIRECTION dir = CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER) {
            // Translates a name or unit through the conversion manager, to the user's language by
            // default.
            return CDataConversionMgr.Instance.ApplyLanguage(value, dir);
        }
    }

}
