/*
 * Shows live cycling power-meter data on a panel, records it to a CSV file, and converts a
 * recorded CSV into a FIT activity file. Messages 10 and 13 arrive through
 * IPanelAntMsg_AntMsgHandler and become MSG_DATA history entries, with gaps in the event count
 * filled by linear interpolation. Each entry feeds running totals and the plots, and while a log
 * file is open each received entry is also written as a CSV row. A 250 ms timer copies the newest
 * entry and the averages into the value panels, and IPanelAntMsg_UpdateData redraws the plots.
 * IPanelMain_Show must run before data flows, because its ResetData call builds the plot models
 * that Msg10AddValueToGraph indexes into; Training_Halt closes the CSV and can convert it to FIT.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using Ixrora.BthDrv_Interfaces;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BikePowerMeter_Ant;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.SupportLib;
using Ixrora.SupportLib.WindowsForms;
using Support;
using Dynastream.Fit;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using TestSoftware;
using Fit = Dynastream.Fit;
using DateTime = System.DateTime;
using File = System.IO.File;

namespace UserSoftware
{
    /// <summary>
    /// A usercontrol_menu panel that the host drives through IPanelMain (show, query hide, hide)
    /// and IPanelAntMsg (connect, disconnect, each message, periodic update). Every interface
    /// method returns at once until the Load event has set m_form_loaded, so no control or plot
    /// model is touched before the panel exists on screen.
    /// </summary>
    public class frm_basic_training_2INpower : usercontrol_menu, IPanelMain, IPanelAntMsg
    {
        #region core

        #region private atributes

        /// <summary>
        /// Set only by the Load event. Until it is set, every interface method returns without
        /// doing anything, and IPanelMain_QueryHide answers false.
        /// </summary>
        private bool m_form_loaded = false;
        /// <summary>
        /// True between IPanelMain_Show and IPanelMain_Hide. IPanelAntMsg_AntConnected reapplies
        /// the standard ANT rate only while this holds.
        /// </summary>
        private bool m_form_showed = false;
        /// <summary>
        /// Gate for both message handling and plot updates. ResetData sets it to true, and nothing
        /// in this class sets it to false.
        /// </summary>
        private bool m_refresh_graph = true;

        /// <summary>
        /// Taken again from CfgDataMgr each time the panel is shown.
        /// </summary>
        private CfgDataMgr.Cfg_Basic_Training_Data m_cfg_data;

        /// <summary>
        /// Untranslated time label and unit, set in ApplyLanguage. They are passed through
        /// translation wherever they are shown, in the timer row, the graph tracker and the CSV
        /// header.
        /// </summary>
        private string PARAM_TIME_NAME;
        private string PARAM_TIME_UNIT;

        /// <summary>
        /// Parameter names and the units looked up for them in ApplyLanguage. The names also serve
        /// as keys for CDataConversionMgr.ConvertToUser, so power and cadence are shown, graphed
        /// and logged in user units.
        /// </summary>
        private string m_msg10_power_name = "";
        private string m_msg10_power_unit = "";
        private string m_msg10_cadence_name = "";
        private string m_msg10_cadence_unit = "";
        private string m_msg13_oca_name = "";
        private string m_msg13_oca_unit = "";

        #endregion

        #region constructor

        /// <summary>
        /// Creates the designer controls and sets the label texts first, then applies the theme
        /// colors in several passes over table layouts. Plot models are not built here; ResetData
        /// builds them when the panel is shown.
        /// </summary>
        public frm_basic_training_2INpower()
        {
            #region initialize components and apply language

            InitializeComponent();
            ApplyLanguage();

            #endregion
            #region colors

            // Applies the general theme to the whole control first, so the more specific passes
            // below can override it.
            CTheme.FixColors(this);
            AppTheme.Instance.FixColors_White(pn_back);
            MainMenu_Initialize();
            
            // colors for graph
            msg10_graph_linear.BackColor = AppTheme.GraphicBackColor;
            // The plot views get the theme background with black text. Axis and series colors are
            // set later inside the models built by the Msg10CreateGraph_* methods.
            msg10_graph_linear.ForeColor = Color.Black;
            msg10_graph_bar_left.BackColor = AppTheme.GraphicBackColor;
            msg10_graph_bar_left.ForeColor = Color.Black;
            msg10_graph_bar_right.BackColor = AppTheme.GraphicBackColor;
            msg10_graph_bar_right.ForeColor = Color.Black;

            // disabled features
            List<TableLayoutPanel> layout_List = new List<TableLayoutPanel>();
            // Only layout_btn is in this list. Its cell controls (the two button border panels and
            // param_oca) get the grayed group-box colors, and the buttons inside the panels are
            // restyled again below.
            layout_List.Add(layout_btn);
            foreach (TableLayoutPanel layout in layout_List)
            {
                // Visits cells column by column. An empty cell yields null, which fails both
                // checks, because null is never a LabelBorderColor.
                int RowCount = layout.RowCount;
                int ColCount = layout.ColumnCount;
                for (int col = 0; col < ColCount; col++)
                {
                    for (int row = 0; row < RowCount; row++)
                    {
                        Control cntrl = layout.GetControlFromPosition(col, row);
                        if (cntrl != null)
                        {
                            cntrl.BackColor = AppTheme.GroupBox1BackColor;
                            cntrl.ForeColor = AppTheme.GroupBox1ForeColor_Grayed;
                        }
                        // Labels that draw their own borders also get all four borders in the
                        // grayed color.
                        if (cntrl is LabelBorderColor)
                        {
                            (cntrl as LabelBorderColor).BorderBottomColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (cntrl as LabelBorderColor).BorderLeftColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (cntrl as LabelBorderColor).BorderRightColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (cntrl as LabelBorderColor).BorderTopColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                        }
                    }
                }
            }

            // color for separetor and parameters
            param_oca.SetDefaultColor();

            // color for 2 buttons (record and export)
            List<ButtonFlat> btn_List = new List<ButtonFlat>();
            // Both command buttons share one style. The hover and pressed text colors are computed
            // from the highlight background by CTheme.GetColorBrightness.
            btn_List.Add(btn_record_training);
            btn_List.Add(btn_export_training_to_fit);
            foreach (ButtonFlat btn in btn_List)
            {
                btn.BorderSize_ = 1;
                btn.BorderColor = AppTheme.BtnCommandForeColor;
                btn.BackColor_None = AppTheme.BtnCommandBackColor;
                btn.BackColor_Hover = AppTheme.HighLight;
                btn.BackColor_Pressed = AppTheme.HighLight;
                btn.ForeColor = AppTheme.BtnCommandForeColor;
                btn.ForeColor_None = AppTheme.BtnCommandForeColor;
                btn.ForeColor_Hover = CTheme.GetColorBrightness(btn.BackColor_Hover);
                btn.ForeColor_Pressed = CTheme.GetColorBrightness(btn.BackColor_Pressed);
                btn.Cursor = Cursors.Hand;
            }
            
            //params seperator colors
            List<TableLayoutPanel> layout_titles_List = new List<TableLayoutPanel>();
            // The title rows of the three parameter tables and the three graph titles get
            // group-box colors with white label borders.
            layout_titles_List.Add(param_title_up.GetTableLayoutPanel);
            layout_titles_List.Add(param_title_down_left.GetTableLayoutPanel);  
            layout_titles_List.Add(param_title_down_right.GetTableLayoutPanel);  
            layout_titles_List.Add(graphic_linear_title.GetTableLayoutPanel);  
            layout_titles_List.Add(graphic_bar_title_left.GetTableLayoutPanel);  
            layout_titles_List.Add(graphic_bar_title_right.GetTableLayoutPanel);  
            foreach (TableLayoutPanel layout in layout_titles_List)
            {
                int RowCount = layout.RowCount;
                int ColCount = layout.ColumnCount;
                for (int col = 0; col < ColCount; col++)
                {
                    for (int row = 0; row < RowCount; row++)
                    {
                        Control cntrl = layout.GetControlFromPosition(col, row);
                        if (cntrl != null)
                        {
                            cntrl.BackColor = AppTheme.GroupBox1BackColor;
                            cntrl.ForeColor = AppTheme.GroupBox1ForeColor;
                        }
                        if (cntrl is LabelBorderColor)
                        {
                            (cntrl as LabelBorderColor).BorderBottomColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderLeftColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderRightColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderTopColor_ = AppTheme.BackColor_White;
                        }
                    }
                }

            }

            // params titles 
            List<ICntrPanel> param_title_List = new List<ICntrPanel>();
            // Writes the header texts for the name, instant and average columns. The two panel
            // types expose the same column members but are separate classes, so each one is cast
            // and filled on its own.
            param_title_List.Add(param_title_up);
            param_title_List.Add(param_title_down_left);
            param_title_List.Add(param_title_down_right);
            foreach (ICntrPanel param_title in param_title_List)
            {
                if (param_title is cntrl_panel_value)
                {
                    cntrl_panel_value param = param_title as cntrl_panel_value;
                    param.ICntrPanel_GetLabel(param.COL_NAME, 0).Text = MsgLocale.frm_basic_training_param_title_COL_NAME;
                    param.ICntrPanel_GetLabel(param.COL_VAL_INST, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_INST;
                    param.ICntrPanel_GetLabel(param.COL_VAL_AVG, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_AVG;
                }
                else if (param_title is cntrl_panel_value_right)
                {
                    cntrl_panel_value_right param = param_title as cntrl_panel_value_right;
                    param.ICntrPanel_GetLabel(param.COL_NAME, 0).Text = MsgLocale.frm_basic_training_param_title_COL_NAME;
                    param.ICntrPanel_GetLabel(param.COL_VAL_INST, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_INST;
                    param.ICntrPanel_GetLabel(param.COL_VAL_AVG, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_AVG;
                }
            }

            // parameters colors (for parameters from training
            List<TableLayoutPanel> params_List = new List<TableLayoutPanel>();
            // Every value row, including the timer row, gets the second group-box background, and
            // its text color is computed from that background.
            params_List.Add(param_timer.GetTableLayoutPanel);
            params_List.Add(param_power.GetTableLayoutPanel);
            params_List.Add(param_cadence.GetTableLayoutPanel);
            params_List.Add(param_balance_right.GetTableLayoutPanel);  
            params_List.Add(param_balance_left.GetTableLayoutPanel);  
            params_List.Add(param_torque_effectiveness_right.GetTableLayoutPanel);  
            params_List.Add(param_torque_effectiveness_left.GetTableLayoutPanel);  
            params_List.Add(param_torque_effectiveness_right.GetTableLayoutPanel);  
            params_List.Add(param_pedal_smoothness_left.GetTableLayoutPanel);  
            params_List.Add(param_pedal_smoothness_right.GetTableLayoutPanel);  
            foreach (TableLayoutPanel param in params_List)
            {
                int RowCount = param.RowCount;
                int ColCount = param.ColumnCount;
                for (int col = 0; col < ColCount; col++)
                {
                    for (int row = 0; row < RowCount; row++)
                    {
                        Control cntrl = param.GetControlFromPosition(col, row);
                        if (cntrl != null)
                        {
                            cntrl.BackColor = AppTheme.GroupBox2BackColor;
                            cntrl.ForeColor = CTheme.GetColorBrightness(cntrl.BackColor);
                        }
                        if (cntrl is LabelBorderColor)
                        {
                            (cntrl as LabelBorderColor).BorderBottomColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderLeftColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderRightColor_ = AppTheme.BackColor_White;
                            (cntrl as LabelBorderColor).BorderTopColor_ = AppTheme.BackColor_White;
                        }
                    }
                }
            }

            #endregion
        }

        #endregion

        #region interface IPanelMain

        /// <summary>
        /// Runs on every show. It selects the menu entry, sets the ANT power message rate and
        /// closes any open recording (possibly converting it to FIT). It then resets all data and
        /// graphs before the refresh timer starts. ResetData must come before the timer and any
        /// message, because it creates the plot models that message handling writes into.
        /// </summary>
        public void IPanelMain_Show()
        {
            if (!m_form_loaded)
            {
                return;
            }

            // Selects this mode in the main menu and shows the menu before any data work starts.
            MainMenu_SelectOption(CGlobal.CAPTION_BASIC_TRAINING_MODE);
            MainMenu_Show();

            // param_oca is re-initialized on every show; ResetData then clears its value with
            // SetOca(null).
            param_oca.Initialize();

            // gets the cfg data
            m_cfg_data = CfgDataMgr.Instance.CfgBasicTrainingData;

            // power messages frequncy     
            CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);

            // finalize the csv file
            Training_Halt();

            // initial reset
            ResetData();

            // enable screen updates
            refresh_timer.Enabled = true;
            // The refresh timer was enabled just above. Marking the panel as shown lets a later
            // ANT reconnect reapply the standard rate.
            m_form_showed = true;
        }

        /// <summary>
        /// Answers whether the host may hide the panel. It returns false when the panel is not
        /// loaded, or when a recording is open and the user answers no. Otherwise it returns true,
        /// and IPanelMain_Hide then closes the recording.
        /// </summary>
        public bool IPanelMain_QueryHide()
        {
            if (!m_form_loaded)
            {
                return false;
            }

            if(m_log_file != null)
            {
                if (!UserWindows.ShowQuestion_YesNo(MsgLocale.frm_basic_training_IPanelMain_QueryHide_question, MainForm.Instance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stops the recording and the refresh timer when the panel leaves the screen. History,
        /// totals and graphs are kept until the next show resets them.
        /// </summary>
        public void IPanelMain_Hide()
        {
            if (!m_form_loaded)
            {
                return;
            }

            // finalize the csv file
            if (m_log_file != null)
            {
                // Closing the log here also runs the optional FIT conversion inside Training_Halt.
                Training_Halt();
            }

            // disable screen updates
            refresh_timer.Enabled = false;
            // Cleared after the timer stops, so a reconnect while hidden resets the data but does
            // not change the ANT rate.
            m_form_showed = false;
        }

        #endregion

        #region interface IPanelAntMsg

        /// <summary>
        /// On a new ANT connection, reapplies the rate if the panel is visible and always restarts
        /// the data.
        /// </summary>
        public void IPanelAntMsg_AntConnected()
        {
            if (!m_form_loaded)
            {
                return;
            }

            // power messages frequncy     
            if (m_form_showed)
            {
                CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);
            }

            // A new connection starts from empty history, averages and graphs. An open recording
            // stays open, because ResetData does not touch m_log_file.
            ResetData();
        }

        /// <summary>
        /// Only an open recording is affected: it is closed (with optional FIT conversion) and a
        /// toast is shown. The displayed values, history and graphs stay as they were.
        /// </summary>
        public void IPanelAntMsg_AntDisconnected(bool signal_lost)
        {
            if (!m_form_loaded)
            {
                return;
            }

            // finalize the csv file
            if (m_log_file != null)
            {
                Training_Halt();
                UserWindows.ShowToastNotification(MsgLocale.frm_basic_training_IPanelAntMsg_AntDisconnected_notification);
            }
        }

        /// <summary>
        /// First message 10 or 13 accepted since the last reset. Its receive time is the zero point
        /// for time_received_sec in every entry.
        /// </summary>
        private ANT_MSG m_first_ant_msg = null;
        /// <summary>
        /// Latest accepted message. The rate label uses it together with m_first_ant_msg.
        /// </summary>
        private ANT_MSG m_last_ant_msg = null;
        /// <summary>
        /// Counts IPanelAntMsg_UpdateData calls while the rate label is visible; it is not a
        /// message count.
        /// </summary>
        private int m_num_cycles = 0;

        /// <summary>
        /// Entries, real and interpolated, in arrival order. The handler trims it to about 101
        /// seconds. The last entry is both the template for the next message and the source of the
        /// current values on screen.
        /// </summary>
        private List<MSG_DATA> m_list_msg = new List<MSG_DATA>();

        // only MSG_ID_10
        private int m_msg10_count = 0;
        /// <summary>
        /// Becomes false on the first message 10 that reports invalid pedal power, and only
        /// ResetData sets it back. While false, CSV rows leave both balance columns empty.
        /// </summary>
        private bool m_right_pedal_power_is_valid = true;
        /// <summary>
        /// Accumulated power of the first message 10 after a reset, so the total starts at zero.
        /// Example: a first value of 12000 and a later value of 12850 give m_power_total_w 850.
        /// </summary>
        private double? m_first_msg10_accumulated_power_w = null;
        private double m_power_total_w = 0;
        /// <summary>
        /// Current values start as NaN, so panels show "-" until the timer fills them. The
        /// _avg_total sums and the _avg results start at zero.
        /// </summary>
        private double m_power_inst_w = double.NaN;
        private double m_power_inst_w_avg = 0;
        private double m_power_inst_w_avg_total = 0;
        private double m_cadence_rpm = double.NaN;
        private double m_cadence_rpm_avg = 0;
        private double m_cadence_rpm_avg_total = 0;
        private double m_right_pedal_power_perc = double.NaN;
        private double m_right_pedal_power_perc_avg = 0;
        private double m_right_pedal_power_perc_avg_total = 0;
        // only MSG_ID_13
        private int m_msg13_count = 0;
        /// <summary>
        /// These validity flags work like the pedal power flag: each becomes false on the first
        /// message 13 that reports that field invalid, and stays false until ResetData.
        /// </summary>
        private bool m_left_torque_effectiveness_perc_is_valid = true;
        private bool m_right_torque_effectiveness_perc_is_valid = true;
        private bool m_pedal_smoothness_is_combined = true;
        private bool m_left_pedal_smoothness_perc_is_valid = true;
        private bool m_right_pedal_smoothness_perc_is_valid = true;
        private bool m_oca_deg_is_valid = true;

        /// <summary>
        /// Each measured quantity has three fields: the current value copied from the newest entry,
        /// the average shown on screen, and the running sum the average is computed from.
        /// </summary>
        private double m_left_torque_effectiveness_perc = double.NaN;
        private double m_left_torque_effectiveness_perc_avg = 0;
        private double m_left_torque_effectiveness_perc_avg_total = 0;

        public double m_right_torque_effectiveness_perc = double.NaN;
        private double m_right_torque_effectiveness_perc_avg = 0;
        private double m_right_torque_effectiveness_perc_avg_total = 0;

        private double m_left_pedal_smoothness_perc = double.NaN;
        private double m_left_pedal_smoothness_perc_avg = 0;
        private double m_left_pedal_smoothness_perc_avg_total = 0;

        private double m_right_pedal_smoothness_perc = double.NaN;
        private double m_right_pedal_smoothness_perc_avg = 0;
        private double m_right_pedal_smoothness_perc_avg_total = 0;

        /// <summary>
        /// OCA in degrees. The screen shows it only when valid and non-zero.
        /// </summary>
        private double m_oca_deg = double.NaN;
        private double m_oca_deg_avg = 0;
        private double m_oca_deg_avg_total = 0;

        /// <summary>
        /// When a line series passes this count, its ten oldest points are removed, so each series
        /// holds at most 200 points. Example: adding the 201st point drops ten, leaving 191.
        /// </summary>
        private const int GRAPH_MAX_POINTS = 200;

        /// <summary>
        /// Turns each message 10 or 13 into a history entry; other message types are ignored. The
        /// new entry starts as a copy of the previous one (or defaults), so fields the message does
        /// not carry keep their last values. Missing event counts are then filled by interpolation,
        /// totals and graphs are updated, the received entry is logged, and old history is trimmed.
        /// </summary>
        public void IPanelAntMsg_AntMsgHandler(ANT_MSG msg)
        {
            if (!m_form_loaded) return;

            // if is not in form mode, nothing is done
            if (!m_refresh_graph)
            {
                return;
            }

            // only msgs 10 and 13 (unpaired) are used, others are not used 
            if (msg is ANT_MSG_10 ||
                msg is ANT_MSG_13)
            {
                MSG_DATA msg_data_received = null;
                MSG_DATA msg_data_previous = null;

                // store the first received msg
                if (m_first_ant_msg == null)
                {
                    // The first accepted message fixes the time origin. ResetData clears it, so
                    // times restart from zero after a reset or a new recording.
                    m_first_ant_msg = msg;
                }
                m_last_ant_msg = msg;

                if (m_list_msg.Count > 0)
                {
                    // Copying carries forward the fields of the other message type. For example,
                    // power and cadence stay set in entries built from message 13.
                    msg_data_previous = m_list_msg[m_list_msg.Count - 1];
                    msg_data_received = new MSG_DATA(msg_data_previous);
                }
                else
                {
                    // With no history, the entry starts from defaults: zero for every value except
                    // a right pedal share of 50.
                    msg_data_received = new MSG_DATA();
                }

                if (msg is ANT_MSG_10)
                {
                    // The message 10 branch fills time, event count, power, cadence and right
                    // pedal share, and leaves the message 13 fields as copied.
                    ANT_MSG_10 msg_10 = msg as ANT_MSG_10;

                    // time
                    msg_data_received.time_received_sec
                        = (msg_10.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;

                    // update event count
                    msg_data_received.update_event_count
                        = msg_10.msg10_update_event_count;

                    // power
                    msg_data_received.msg10_instantaneous_power_w
                        = msg_10.msg10_instantaneous_power_w;

                    // cadence
                    msg_data_received.msg10_instantaneous_cadence_rpm
                        = msg_10.msg10_instantaneous_cadence_rpm;

                    // right pedal power
                    msg_data_received.msg10_right_pedal_power_perc
                        = msg_10.msg10_pedal_power_perc;

                    // An invalid pedal power value is still copied into the entry; the latched
                    // flag only hides it in CSV rows.
                    if (!msg_10.msg10_pedal_power_is_valid)
                    {
                        m_right_pedal_power_is_valid = false;
                    }

                    // first power
                    if (!m_first_msg10_accumulated_power_w.HasValue)
                    {
                        // Only the first message after a reset sets the baseline; every later
                        // message computes the total against it.
                        m_first_msg10_accumulated_power_w = msg_10.msg10_accumulated_power_w;
                    }

                    // total power
                    m_power_total_w = msg_10.msg10_accumulated_power_w - m_first_msg10_accumulated_power_w.Value;
                }
                else
                {
                    // The message 13 branch fills time, event count, torque effectiveness, pedal
                    // smoothness and OCA, and leaves the message 10 fields as copied.
                    ANT_MSG_13 msg_13 = msg as ANT_MSG_13;

                    // time
                    msg_data_received.time_received_sec
                        = (msg_13.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;

                    // update event count
                    msg_data_received.update_event_count
                        = msg_13.msg13_update_event_count;

                    // left torque effectiveness
                    msg_data_received.msg13_left_torque_effectiveness_perc
                        = msg_13.msg13_left_torque_effectiveness_perc;

                    // right torque effectiveness
                    msg_data_received.msg13_right_torque_effectiveness_perc
                        = msg_13.msg13_right_torque_effectiveness_perc;

                    // left pedal smoothness
                    msg_data_received.msg13_left_pedal_smoothness_perc
                        = msg_13.msg13_left_pedal_smoothness_perc;

                    // right pedal smoothness
                    msg_data_received.msg13_right_pedal_smoothness_perc
                        = msg_13.msg13_right_pedal_smoothness_perc;

                    // oca
                    msg_data_received.msg13_oca_deg
                        = msg_13.msg13_oca_deg;

                    // flags
                    if (!msg_13.msg13_left_torque_effectiveness_perc_is_valid)
                    {
                        m_left_torque_effectiveness_perc_is_valid = false;
                    }

                    if (!msg_13.msg13_right_torque_effectiveness_perc_is_valid)
                    {
                        m_right_torque_effectiveness_perc_is_valid = false;
                    }

                    // Latched like the validity flags, but nothing else in this class reads it.
                    if (!msg_13.msg13_pedal_smoothness_is_combined)
                    {
                        m_pedal_smoothness_is_combined = false;
                    }

                    if (!msg_13.msg13_left_pedal_smoothness_perc_is_valid)
                    {
                        m_left_pedal_smoothness_perc_is_valid = false;
                    }

                    if (!msg_13.msg13_right_pedal_smoothness_perc_is_valid)
                    {
                        m_right_pedal_smoothness_perc_is_valid = false;
                    }

                    if (!msg_13.msg13_oca_deg_is_valid)
                    {
                        m_oca_deg_is_valid = false;
                    }
                }

                // interpolate
                long update_event_count_diff = 0;
                // The event count gap is measured against the last stored entry. With no history
                // the gap is taken as 1, so nothing is interpolated. A zero or negative gap, such
                // as a repeated count, also skips interpolation.
                if (m_list_msg.Count > 0)
                {
                    msg_data_previous = m_list_msg[m_list_msg.Count - 1];
                    update_event_count_diff = msg_data_received.update_event_count - msg_data_previous.update_event_count;
                }
                else
                {
                    update_event_count_diff = 1;
                }
                if (update_event_count_diff > 1)
                {
                    // Adds one interpolated entry per missing count. Example: previous count 5 at
                    // 10.0 s with power 200, received count 8 at 10.75 s with power 230. Counts 6
                    // and 7 get times 10.25 and 10.5 s and power 210 and 220.
                    for (long i = msg_data_previous.update_event_count + 1; i < msg_data_received.update_event_count; i++)
                    {
                        MSG_DATA msg_data_interpolate = msg_data_previous.Interpolate(msg_data_received, i);
                        // Interpolated entries are stored, added to both sets of totals and
                        // graphed like received ones, but they are not written to the CSV.
                        m_list_msg.Add(msg_data_interpolate);

                        // MSG_ID_10: power, cadence, pedal power

                        m_msg10_count += 1;
                        m_power_inst_w_avg_total += msg_data_interpolate.msg10_instantaneous_power_w;
                        m_cadence_rpm_avg_total += msg_data_interpolate.msg10_instantaneous_cadence_rpm;
                        m_right_pedal_power_perc_avg_total += msg_data_interpolate.msg10_right_pedal_power_perc;

                        // MSG_ID_13

                        m_msg13_count += 1;
                        m_left_torque_effectiveness_perc_avg_total += msg_data_interpolate.msg13_left_torque_effectiveness_perc;
                        m_right_torque_effectiveness_perc_avg_total += msg_data_interpolate.msg13_right_torque_effectiveness_perc;
                        m_left_pedal_smoothness_perc_avg_total += msg_data_interpolate.msg13_left_pedal_smoothness_perc;
                        m_right_pedal_smoothness_perc_avg_total += msg_data_interpolate.msg13_right_pedal_smoothness_perc;
                        m_oca_deg_avg_total += msg_data_interpolate.msg13_oca_deg;

                        // graph
                        Msg10AddValueToGraph(msg_data_interpolate);
                    }
                }

                // add to list
                m_list_msg.Add(msg_data_received);

                // MSG_ID_10: power, cadence, pedal power

                m_msg10_count += 1;
                // Each stored entry adds every field to the totals, so a message 13 entry also
                // adds the carried-forward power and cadence. The averages are therefore taken
                // over all entries.
                m_power_inst_w_avg_total += msg_data_received.msg10_instantaneous_power_w;
                m_cadence_rpm_avg_total += msg_data_received.msg10_instantaneous_cadence_rpm;
                m_right_pedal_power_perc_avg_total += msg_data_received.msg10_right_pedal_power_perc;

                // MSG_ID_13

                m_msg13_count += 1;
                m_left_torque_effectiveness_perc_avg_total += msg_data_received.msg13_left_torque_effectiveness_perc;
                m_right_torque_effectiveness_perc_avg_total += msg_data_received.msg13_right_torque_effectiveness_perc;
                m_left_pedal_smoothness_perc_avg_total += msg_data_received.msg13_left_pedal_smoothness_perc;
                m_right_pedal_smoothness_perc_avg_total += msg_data_received.msg13_right_pedal_smoothness_perc;
                m_oca_deg_avg_total += msg_data_received.msg13_oca_deg;

                // graph
                Msg10AddValueToGraph(msg_data_received);

                // store training
                Training_AddValue(msg_data_received);

                // discard the last N sec
                while (m_list_msg.Count > 1)
                {
                    // Trims from the front while the span between the oldest and newest entry
                    // exceeds MAX_DIFF; at least one entry always remains. Example: with the
                    // newest entry at 250 s, an entry at 149 s is kept and one at 148.9 s is
                    // removed.
                    double diff = m_list_msg[m_list_msg.Count - 1].time_received_sec - m_list_msg[0].time_received_sec;
                    const double MAX_DIFF = 101;

                    if (diff > MAX_DIFF)
                    {
                        m_list_msg.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Called by the host to refresh the display. It redraws the three plots from their current
        /// models. When the normally hidden rate label is visible, it shows calls per second since
        /// the first message. Example: 120 calls with 30 s between the first and last message shows
        /// 4.000.
        /// </summary>
        public void IPanelAntMsg_UpdateData()
        {
            if (!m_form_loaded)
            {
                return;
            }

            // if is not in form mode, nothing is done
            if (!m_refresh_graph)
            {
                return;
            }

            // update graph
            msg10_graph_linear.InvalidatePlot(true);
            msg10_graph_bar_left.InvalidatePlot(true);
            msg10_graph_bar_right.InvalidatePlot(true);

            // message rate
            if (this.lbl_rate.Visible)
            {
                m_num_cycles += 1;
                if(m_last_ant_msg != null && m_first_ant_msg != null)
                {
                    // With no message yet, the label keeps its previous text. Because m_num_cycles
                    // counts calls, the value is update calls per second of message time.
                    double msg_per_sec = m_num_cycles / (m_last_ant_msg.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                    this.lbl_rate.Text = msg_per_sec.ToString("0.000");
                }
            }
        }

        #endregion

        #region screen

        /// <summary>
        /// Sets every visible label and the CSV header strings from translated names. It runs from
        /// the constructor and again in each ResetData. As a result, the header check in
        /// Training_SaveToFit compares against the strings built by the latest call.
        /// </summary>
        private void ApplyLanguage()
        {
            btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_start_record_training;
            btn_export_training_to_fit.Text_ = MsgLocale.frm_basic_training_btn_export_training_to_fit;

            PARAM_TIME_NAME = "Time";
            PARAM_TIME_UNIT = "sec";

            // Each block looks up the unit for a parameter name. The local named UNIT holds the
            // name and NAME holds the returned unit, and the pair is stored in the name and unit
            // fields.
            string UNIT = "Power";
            string NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            m_msg10_power_name = UNIT;
            m_msg10_power_unit = NAME;

            UNIT = "Cadence";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            m_msg10_cadence_name = UNIT;
            m_msg10_cadence_unit = NAME;

            UNIT = "OCA";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            m_msg13_oca_name = UNIT;
            m_msg13_oca_unit = NAME;

            // The balance, torque effectiveness and pedal smoothness pairs stay local. They are
            // used only for row labels and CSV header strings in this method.
            UNIT = "Balance Left";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            string NAME_MSG13_BALANCE_LEFT = UNIT;
            string NAME_MSG13_BALANCE_LEFT_UNIT = NAME;

            UNIT = "Balance Right";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            string NAME_MSG13_BALANCE_RIGHT = UNIT;
            string NAME_MSG13_BALANCE_RIGHT_UNIT = NAME;

            UNIT = "Torque Effectiveness Left";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            string NAME_MSG13_TORQUE_EFFECTIVENESS_LEFT = UNIT;
            string NAME_MSG13_TORQUE_EFFECTIVENESS_LEFT_UNIT = NAME;

            UNIT = "Torque Effectiveness Right";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            string NAME_MSG13_TORQUE_EFFECTIVENESS_RIGHT = UNIT;
            string NAME_MSG13_TORQUE_EFFECTIVENESS_RIGHT_UNIT = NAME;

            UNIT = "Pedal Smoothness Left";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            string NAME_MSG13_PEDAL_SMOOTHNESS_LEFT = UNIT;
            string NAME_MSG13_PEDAL_SMOOTHNESS_LEFT_UNIT = NAME;

            UNIT = "Pedal Smoothness Right";
            NAME = CPWRMeasMgr.Instance.GetUnitFromName(UNIT);
            string NAME_MSG13_PEDAL_SMOOTHNESS_RIGHT = UNIT;
            string NAME_MSG13_PEDAL_SMOOTHNESS_RIGHT_UNIT = NAME;

            // parameters
           
            param_timer.ICntrPanel_GetLabel(param_timer.COL_NAME, 0).Text = ApplyLanguage(PARAM_TIME_NAME).Replace(" ", "\n") + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            // Each row gets its color swatch and a label made of the translated name, with spaces
            // turned into line breaks, followed by the translated unit in brackets. For example,
            // "Pedal Smoothness Left" becomes three lines followed by its unit.
            param_power.ICntrPanel_GetLabel(param_power.COL_COLOR, 0).BackColor = m_power_backcolor;
            param_power.ICntrPanel_GetLabel(param_power.COL_NAME,  0).Text      = ApplyLanguage(m_msg10_power_name).Replace(" ", "\n") + " (" + ApplyLanguage(m_msg10_power_unit) + ")";
            param_cadence.ICntrPanel_GetLabel(param_cadence.COL_COLOR, 0).BackColor = m_cadence_backcolor;
            param_cadence.ICntrPanel_GetLabel(param_cadence.COL_NAME,  0).Text      = ApplyLanguage(m_msg10_cadence_name).Replace(" ", "\n") + " (" + ApplyLanguage(m_msg10_cadence_unit) + ")";

            // The left and right rows of the same quantity share one swatch color, which is also
            // the fill color of the matching bar series.
            param_balance_left.ICntrPanel_GetLabel(param_balance_left.COL_COLOR, 0).BackColor = m_balance_backcolor;
            param_balance_left.ICntrPanel_GetLabel(param_balance_left.COL_NAME,  0).Text      = ApplyLanguage(NAME_MSG13_BALANCE_LEFT).Replace(" ", "\n") + " (" + ApplyLanguage(NAME_MSG13_BALANCE_LEFT_UNIT) + ")";

            param_torque_effectiveness_left.ICntrPanel_GetLabel(param_torque_effectiveness_left.COL_COLOR, 0).BackColor = m_torque_effectiveness_backcolor;
            param_torque_effectiveness_left.ICntrPanel_GetLabel(param_torque_effectiveness_left.COL_NAME,  0).Text      = ApplyLanguage(NAME_MSG13_TORQUE_EFFECTIVENESS_LEFT).Replace(" ", "\n") + " (" + ApplyLanguage(NAME_MSG13_TORQUE_EFFECTIVENESS_LEFT_UNIT) + ")";

            param_pedal_smoothness_left.ICntrPanel_GetLabel(param_pedal_smoothness_left.COL_COLOR, 0).BackColor = m_pedal_smoothness_backcolor;
            param_pedal_smoothness_left.ICntrPanel_GetLabel(param_pedal_smoothness_left.COL_NAME,  0).Text      = ApplyLanguage(NAME_MSG13_PEDAL_SMOOTHNESS_LEFT).Replace(" ", "\n") + " (" + ApplyLanguage(NAME_MSG13_PEDAL_SMOOTHNESS_LEFT_UNIT) + ")";

            param_balance_right.ICntrPanel_GetLabel(param_balance_right.COL_COLOR, 0).BackColor = m_balance_backcolor;
            param_balance_right.ICntrPanel_GetLabel(param_balance_right.COL_NAME,  0).Text      = ApplyLanguage(NAME_MSG13_BALANCE_RIGHT).Replace(" ", "\n") + " (" + ApplyLanguage(NAME_MSG13_BALANCE_RIGHT_UNIT) + ")";

            param_torque_effectiveness_right.ICntrPanel_GetLabel(param_torque_effectiveness_right.COL_COLOR, 0).BackColor = m_torque_effectiveness_backcolor;
            param_torque_effectiveness_right.ICntrPanel_GetLabel(param_torque_effectiveness_right.COL_NAME,  0).Text      = ApplyLanguage(NAME_MSG13_TORQUE_EFFECTIVENESS_RIGHT).Replace(" ", "\n")  + " (" + ApplyLanguage(NAME_MSG13_TORQUE_EFFECTIVENESS_RIGHT_UNIT) + ")";

            param_pedal_smoothness_right.ICntrPanel_GetLabel(param_pedal_smoothness_right.COL_COLOR, 0).BackColor = m_pedal_smoothness_backcolor;
            param_pedal_smoothness_right.ICntrPanel_GetLabel(param_pedal_smoothness_right.COL_NAME,  0).Text      = ApplyLanguage(NAME_MSG13_PEDAL_SMOOTHNESS_RIGHT).Replace(" ", "\n") + " (" + ApplyLanguage(NAME_MSG13_PEDAL_SMOOTHNESS_RIGHT_UNIT) + ")";

            // csv file column labels

            LOG_DIRECTORY = MsgLocale.frm_basic_training_LOG_DIRECTORY;
            // CSV header fields have the form name(unit), with no space before the bracket. Time,
            // power, cadence and OCA are translated; balance, torque effectiveness and pedal
            // smoothness are written untranslated. Training_SaveToFit requires an exact match with
            // these strings.
            LOG_FIELD_TIME = ApplyLanguage(PARAM_TIME_NAME) + "(" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            LOG_FIELD_POWER = ApplyLanguage(m_msg10_power_name) + "(" + ApplyLanguage(m_msg10_power_unit) + ")";
            LOG_FIELD_CADENCE = ApplyLanguage(m_msg10_cadence_name) + "(" + ApplyLanguage(m_msg10_cadence_unit) + ")";
            LOG_FIELD_BALANCE_LEFT = NAME_MSG13_BALANCE_LEFT + "(" + NAME_MSG13_BALANCE_LEFT_UNIT + ")";
            LOG_FIELD_BALANCE_RIGHT = NAME_MSG13_BALANCE_RIGHT + "(" + NAME_MSG13_BALANCE_RIGHT_UNIT + ")";
            LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT = NAME_MSG13_TORQUE_EFFECTIVENESS_LEFT + "(" + NAME_MSG13_TORQUE_EFFECTIVENESS_LEFT_UNIT + ")";
            LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT = NAME_MSG13_TORQUE_EFFECTIVENESS_RIGHT + "(" + NAME_MSG13_TORQUE_EFFECTIVENESS_RIGHT_UNIT + ")";
            LOG_FIELD_PEDAL_SMOOTHNESS_LEFT = NAME_MSG13_PEDAL_SMOOTHNESS_LEFT + "(" + NAME_MSG13_PEDAL_SMOOTHNESS_LEFT_UNIT + ")";
            LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT = NAME_MSG13_PEDAL_SMOOTHNESS_RIGHT + "(" + NAME_MSG13_PEDAL_SMOOTHNESS_RIGHT_UNIT + ")";
            LOG_FIELD_OCA = ApplyLanguage(m_msg13_oca_name) + "(" + ApplyLanguage(m_msg13_oca_unit) + ")";
        }

        #region backcolor and color for graphs

        private Color m_timer_backcolor = Color.LightGray;

        /// <summary>
        /// Opaque line colors, plus fill colors with the same RGB at alpha 64 for the area under
        /// the power and cadence curves.
        /// </summary>
        private Color m_power_backcolor = Color.FromArgb(255, 134, 173, 0);
        private Color m_power_fillcolor = Color.FromArgb(64, 134, 173, 0);

        private Color m_cadence_backcolor = Color.FromArgb(255, 250, 174, 2);
        private Color m_cadence_fillcolor = Color.FromArgb(64, 250, 174, 2);

        /// <summary>
        /// Translucent colors for balance, torque effectiveness and pedal smoothness, shared by the
        /// swatches and the left and right bar charts.
        /// </summary>
        private Color m_balance_backcolor   = Color.FromArgb(128, 127, 24, 231);
        private Color m_torque_effectiveness_backcolor = Color.FromArgb(192, 255, 146, 239);
        private Color m_pedal_smoothness_backcolor     = Color.FromArgb(192, 210, 145, 245);

        #endregion

        #region events

        /// <summary>
        /// Load handler. Until it runs, the interface methods do nothing.
        /// </summary>
        private void frm_basic_training_Load(object sender, EventArgs e)
        {
            m_form_loaded = true;
        }

        #region reset data

        /// <summary>
        /// Clears history, baselines, latched validity flags, totals and averages, rebuilds the
        /// three plot models, syncs the record button and redraws the panels. Language is applied
        /// first, so the graphs are built with current labels. m_log_file is left alone, so a
        /// running recording continues, with times restarting from zero at the next message.
        /// </summary>
        private void ResetData()
        {
            // apply language
            ApplyLanguage();

            // reset local variables
            m_refresh_graph = true;
            m_first_ant_msg = null;

            // The history is replaced by an empty list. The timer then shows NaN values until at
            // least two entries exist.
            m_list_msg = new List<MSG_DATA>();

            m_first_msg10_accumulated_power_w = null;
            m_power_total_w = 0;
            // msgs 10 (power, cadence and pedal power)
            m_msg10_count = 0;
            m_right_pedal_power_is_valid = true;
            m_power_inst_w = double.NaN;
            m_power_inst_w_avg = 0;
            m_power_inst_w_avg_total = 0;
            m_cadence_rpm = double.NaN;
            m_cadence_rpm_avg = 0;
            m_cadence_rpm_avg_total = 0;
            m_right_pedal_power_perc = double.NaN;
            m_right_pedal_power_perc_avg = 0;
            m_right_pedal_power_perc_avg_total = 0;

            // msgs 13 (torque effectiveness, pedal smootheness)
            m_msg13_count = 0;
            m_left_torque_effectiveness_perc_is_valid = true;
            m_right_torque_effectiveness_perc_is_valid = true;
            m_pedal_smoothness_is_combined = true;
            m_left_pedal_smoothness_perc_is_valid = true;
            m_right_pedal_smoothness_perc_is_valid = true;
            m_oca_deg_is_valid = true;
            m_left_torque_effectiveness_perc = double.NaN;
            m_left_torque_effectiveness_perc_avg = 0;
            m_left_torque_effectiveness_perc_avg_total = 0;
            m_right_torque_effectiveness_perc = double.NaN;
            m_right_torque_effectiveness_perc_avg = 0;
            m_right_torque_effectiveness_perc_avg_total = 0;
            m_left_pedal_smoothness_perc = double.NaN;
            m_left_pedal_smoothness_perc_avg = 0;
            m_left_pedal_smoothness_perc_avg_total = 0;
            m_right_pedal_smoothness_perc = double.NaN;
            m_right_pedal_smoothness_perc_avg = 0;
            m_right_pedal_smoothness_perc_avg_total = 0;
            m_oca_deg = double.NaN;
            m_oca_deg_avg = 0;
            m_oca_deg_avg_total = 0;
            // The OCA display is cleared directly, because ScreenUpdateData below would set it
            // from a NaN value anyway.
            param_oca.SetOca(null);

            // reset graphs
            Msg10CreateGraph_linear();
            // New models replace the old ones, so all plotted points are dropped and all bar
            // values go back to zero.
            Msg10CreateGraph_bar_left();
            Msg10CreateGraph_bar_right();

            // reset buttons according to training
            Training_UpdateControls();

            // update screen
            ScreenUpdateData();

            // Cleared after the redraw, so the rate label restarts its count with the next
            // message.
            m_last_ant_msg = null;
            m_num_cycles = 0;

        }

        #endregion

        #region refresh of data

        /// <summary>
        /// Every 250 ms while the panel is shown, copies the newest entry into the current fields
        /// (NaN when fewer than two entries exist), turns the totals into averages and redraws the
        /// panels. Nothing happens before the first message after a reset. Any exception disables
        /// the timer and shows two warnings, so the same failure does not repeat on every tick.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_first_ant_msg == null)
                    return;

                // Needs at least two entries; with exactly one entry, all current values show as
                // NaN.
                if (m_list_msg.Count > 1)
                {
                    MSG_DATA msg_data = m_list_msg[m_list_msg.Count - 1];
                    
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
                    // nothing was received

                    m_power_inst_w = double.NaN;
                    m_cadence_rpm = double.NaN;
                    m_right_pedal_power_perc = double.NaN;

                    m_left_torque_effectiveness_perc = double.NaN;
                    m_right_torque_effectiveness_perc = double.NaN;
                    m_left_pedal_smoothness_perc = double.NaN;
                    m_right_pedal_smoothness_perc = double.NaN;
                    m_oca_deg = double.NaN;
                }

                // An average is the running sum divided by the number of stored entries. Example:
                // a power total of 2300 over 10 entries gives an average of 230. With no entries
                // the previous averages stay unchanged.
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
                    m_oca_deg_avg =  m_oca_deg_avg_total / m_msg13_count;
                }

                ScreenUpdateData();
            }
            catch (Exception ex)
            {
                refresh_timer.Enabled = false;
                UserWindows.ShowWarning(ex);
                UserWindows.ShowWarning(MsgLocale.error_refresh_timer_Tick_Exception);
            }
        }

        /// <summary>
        /// Fills the timer row, the nine value cells and the OCA display from the current and
        /// average fields. It runs on every tick and after every reset.
        /// </summary>
        private void ScreenUpdateData()
        {
            // parameter timer

            String date_time_text = "";
            // When no CSV is open, the clock shows a fixed "not saving" text. Otherwise it shows
            // the time of the newest entry, or dashes before the first entry.
            if (m_log_file == null)
            {
                date_time_text = MsgLocale.frm_basic_training_ScreenUpdateData_timer_value_not_saving;
            }
            else
            {
                if (m_list_msg.Count == 0)
                {
                    date_time_text = "--:--:--";
                }
                else
                {
                    // Converts seconds to hh:mm:ss with hours not capped at 24. Example: 3725.4 s
                    // gives 01:02:05, and 90061 s gives 25:01:01.
                    TimeSpan ts = new TimeSpan((long)(m_list_msg[m_list_msg.Count - 1].time_received_sec * TimeSpan.TicksPerSecond));
                    date_time_text = String.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
                }
            }
            param_timer.ICntrPanel_GetLabel(param_timer.COL_VAL, 0).Text = date_time_text;

            // Power and cadence are converted to user units before display, and their validity is
            // passed as true.
            ScreenUpdateData_cntrl(
                true,
                CDataConversionMgr.Instance.ConvertToUser(this.m_msg10_power_name, m_power_inst_w),
                CDataConversionMgr.Instance.ConvertToUser(this.m_msg10_power_name, m_power_inst_w_avg),
                param_power);
            ScreenUpdateData_cntrl(
                true,
                CDataConversionMgr.Instance.ConvertToUser(this.m_msg10_cadence_name, m_cadence_rpm),
                CDataConversionMgr.Instance.ConvertToUser(this.m_msg10_cadence_name, m_cadence_rpm_avg),
                param_cadence);

            // Left balance is 100 minus the right share; for example, a right share of 48 gives a
            // left balance of 52. Its validity is taken from the left torque effectiveness flag,
            // as passed here.
            double balance_left_percent = double.NaN;
            double balance_left_percent_avg = double.NaN;
            bool balance_left_percent_is_valid = m_left_torque_effectiveness_perc_is_valid;
            if (!double.IsNaN(m_right_pedal_power_perc))
            {
                balance_left_percent = 100 - m_right_pedal_power_perc;
            }
            if (!double.IsNaN(m_right_pedal_power_perc_avg))
            {
                balance_left_percent_avg = 100 - m_right_pedal_power_perc_avg;
            }
            ScreenUpdateData_cntrl(
                balance_left_percent_is_valid,
                balance_left_percent,
                balance_left_percent_avg,
                param_balance_left);
            ScreenUpdateData_cntrl(
                m_left_torque_effectiveness_perc_is_valid,
                m_left_torque_effectiveness_perc,
                m_left_torque_effectiveness_perc_avg,
                param_torque_effectiveness_left);
            ScreenUpdateData_cntrl(
                m_left_pedal_smoothness_perc_is_valid,
                m_left_pedal_smoothness_perc,
                m_left_pedal_smoothness_perc_avg,
                param_pedal_smoothness_left);

            // Right balance shows the right pedal share directly. Its validity is taken from the
            // right torque effectiveness flag.
            ScreenUpdateData_cntrl(
                m_right_torque_effectiveness_perc_is_valid,
                m_right_pedal_power_perc,
                m_right_pedal_power_perc_avg,
                param_balance_right);
            ScreenUpdateData_cntrl(
                m_right_torque_effectiveness_perc_is_valid,
                m_right_torque_effectiveness_perc,
                m_right_torque_effectiveness_perc_avg,
                param_torque_effectiveness_right);
            ScreenUpdateData_cntrl(
                m_right_pedal_smoothness_perc_is_valid,
                m_right_pedal_smoothness_perc,
                m_right_pedal_smoothness_perc_avg,
                param_pedal_smoothness_right);

            // OCA is shown only when it is valid, not NaN and non-zero. A value of exactly 0
            // clears the display, the same as missing data.
            if (m_oca_deg_is_valid)
            {
                if (double.IsNaN(m_oca_deg))
                {
                    param_oca.SetOca(null);
                }
                else
                {
                    if (m_oca_deg == 0)
                    {
                        param_oca.SetOca(null);
                    }
                    else
                    {
                        param_oca.SetOca(m_oca_deg);
                    }
                }
            }
            else
            {
                param_oca.SetOca(null);
            }
        }

        /// <summary>
        /// Writes instant and average values into either panel type. A value shows as "-" when the
        /// flag is false or the value is NaN; otherwise it shows with up to two decimals, so
        /// 231.456 becomes 231.46 and 230.0 becomes 230. Panels of any other type are left
        /// unchanged.
        /// </summary>
        private void ScreenUpdateData_cntrl(bool is_valid, double val_curr, double val_avg, ICntrPanel cntr)
        {
            if (cntr is cntrl_panel_value)
            {
                cntrl_panel_value param = (cntr as cntrl_panel_value);

                param.ICntrPanel_GetLabel(param.COL_VAL_INST, 0).Text =
                    is_valid && !double.IsNaN(val_curr) ?
                    String.Format("{0:0.##}", val_curr) : "-";

                param.ICntrPanel_GetLabel(param.COL_VAL_AVG, 0).Text =
                    is_valid && !double.IsNaN(val_avg) ?
                    String.Format("{0:0.##}", val_avg) : "-";

            }
            else if (cntr is cntrl_panel_value_right)
            {
                cntrl_panel_value_right param = (cntr as cntrl_panel_value_right);

                param.ICntrPanel_GetLabel(param.COL_VAL_INST, 0).Text =
                    is_valid && !double.IsNaN(val_curr) ?
                    String.Format("{0:0.##}", val_curr) : "-";

                param.ICntrPanel_GetLabel(param.COL_VAL_AVG, 0).Text =
                    is_valid && !double.IsNaN(val_avg) ?
                    String.Format("{0:0.##}", val_avg) : "-";

            }

        }

        #endregion

        #region graphs

        #region graph_linear

        /// <summary>
        /// Builds the upper plot: a top time axis starting at 0-30 s with 5 s major and 1 s minor
        /// steps, power in the upper band and cadence in the lower band, each drawn as an area
        /// series. Msg10AddValueToGraph relies on this order: Series[0] is power, Series[1] is
        /// cadence and Axes[0] is the time axis.
        /// </summary>
        private void Msg10CreateGraph_linear()
        {
            // model
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(40, 20, 15, 10);

            string DESCRIPTION_X = "";
            string DESCRIPTION_Y = "";

            // top axis (time)
            TimeSpanAxis axis_x = new TimeSpanAxis();
            axis_x.Position = AxisPosition.Top;
            axis_x.StringFormat = "hh:mm:ss";
            axis_x.MajorGridlineThickness *= 2;
            axis_x.MajorGridlineStyle = LineStyle.Dot;
            axis_x.MinorGridlineStyle = LineStyle.Dot;
            axis_x.IsZoomEnabled = false;
            axis_x.IsPanEnabled = false;
            // Only the initial visible range; Msg10AddValueToGraph scrolls the view once points
            // pass the right edge.
            axis_x.Minimum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0));
            axis_x.Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(30));
            axis_x.MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(5));  // 5 seconds
            axis_x.MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(1));   // 1 second
            DESCRIPTION_X = ApplyLanguage(PARAM_TIME_NAME) + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            axis_x.Key = "X";
            axis_x.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_x);

            // left axis (dummy)
            LinearAxis axis_y_dummy = new LinearAxis();
            // A hidden, non-interactive axis with no key. The series below are bound to the keyed
            // axes Y0 and Y1 instead.
            axis_y_dummy.IsAxisVisible = false;
            axis_y_dummy.IsZoomEnabled = false;
            axis_y_dummy.IsPanEnabled = false;
            axis_y_dummy.Title = "YDummy";
            model.Axes.Add(axis_y_dummy);

            // left axis 1 (power)
            LinearAxis axis_y = new LinearAxis();
            axis_y.Position = AxisPosition.Left;
            // Power takes 55-100% of the plot height and cadence 0-45%, leaving a gap between the
            // two bands.
            axis_y.EndPosition = 1;
            axis_y.StartPosition = 0.55;
            DESCRIPTION_Y = m_msg10_power_name + " (" + m_msg10_power_unit + ")";
            axis_y.Key = "Y0";
            axis_y.IsZoomEnabled = false;
            axis_y.IsPanEnabled = false;
            axis_y.MajorGridlineThickness *= 2;
            axis_y.MajorGridlineStyle = LineStyle.Dot;
            axis_y.MinorGridlineStyle = LineStyle.None;
            axis_y.MajorTickSize = 10;
            axis_y.MinorTickSize = 0;
            axis_y.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_y);
            TwoColorAreaSeries series = new TwoColorAreaSeries();
            series.YAxisKey = axis_y.Key;
            // The tracker shows the time label with the point's x value ({2}) and the series label
            // with its y value ({4}).
            series.TrackerFormatString = DESCRIPTION_X + ": {2}\r\n" + DESCRIPTION_Y + ": {4}";
            series.Color = AppTheme.ToOxyColor(m_power_backcolor);
            // Color2 and Fill2 match the main colors, so the area looks the same on both sides of
            // the series limit.
            series.Color2 = series.Color;
            series.Fill = AppTheme.ToOxyColor(m_power_fillcolor);
            series.Fill2 = series.Fill;
            model.Series.Add(series);

            // left axis 2 (cadence)
            axis_y = new LinearAxis();
            axis_y.Position = AxisPosition.Left;
            axis_y.EndPosition = 0.45;
            axis_y.StartPosition = 0;
            DESCRIPTION_Y = m_msg10_cadence_name + " (" + m_msg10_cadence_unit + ")";
            axis_y.Key = "Y1";
            axis_y.IsZoomEnabled = false;
            axis_y.IsPanEnabled = false;
            axis_y.MajorGridlineThickness *= 2;
            axis_y.MajorGridlineStyle = LineStyle.Dot;
            axis_y.MinorGridlineStyle = LineStyle.None;
            axis_y.MajorTickSize = 10;
            axis_y.MinorTickSize = 0;
            axis_y.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_y);
            series = new TwoColorAreaSeries();
            series.YAxisKey = axis_y.Key;
            series.TrackerFormatString = DESCRIPTION_X + ": {2}\r\n" + DESCRIPTION_Y + ": {4}";
            series.Color = AppTheme.ToOxyColor(m_cadence_backcolor);
            series.Color2 = series.Color;
            series.Fill = AppTheme.ToOxyColor(m_cadence_fillcolor);
            series.Fill2 = series.Fill;
            model.Series.Add(series);

            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false;

            // Assigning the new model drops all earlier points.
            msg10_graph_linear.Model = model;

            msg10_graph_linear.InvalidatePlot(true);
        }
        #endregion

        #region graph_bar_left & graph_bar_right
        /// <summary>
        /// Builds the left bar chart: a 0-100% top axis drawn reversed so bars grow to the left, a
        /// category axis whose labels are painted in the background color, and three single-item
        /// bar series. The series are added in the order pedal smoothness, torque effectiveness,
        /// balance, which gives the indexes 0, 1 and 2 used by Msg10AddValueToGraph.
        /// </summary>
        private void Msg10CreateGraph_bar_left()
        {
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(40, 20, 5, 5);

            // top axis (percent)
            LinearAxis axis_x = new LinearAxis();
            axis_x.Position = AxisPosition.Top;
            // Tick labels read like "25 %".
            axis_x.LabelFormatter = (x) => String.Format("{0} %", x);
            axis_x.MajorGridlineThickness *= 2;
            axis_x.MajorGridlineStyle = LineStyle.Dot;
            axis_x.MinorGridlineStyle = LineStyle.Dot;
            axis_x.IsZoomEnabled = false;
            axis_x.IsPanEnabled = false;
            axis_x.Minimum = 0;
            axis_x.Maximum = 100;
            axis_x.MajorStep = 25;
            axis_x.MinorStep = 12.5;
            // StartPosition 1 and EndPosition 0 reverse the axis, so this chart mirrors the right
            // one.
            axis_x.StartPosition = 1;
            axis_x.EndPosition = 0;
            axis_x.Key = "X";
            axis_x.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_x);

            // left axis (dummy)
            LinearAxis axis_y_dummy = new LinearAxis();
            axis_y_dummy.IsAxisVisible = false;
            axis_y_dummy.IsZoomEnabled = false;
            axis_y_dummy.IsPanEnabled = false;
            axis_y_dummy.Title = "YDummy";
            model.Axes.Add(axis_y_dummy);

            // left bar0 (types)
            CategoryAxis axis_y = new CategoryAxis();
            axis_y.Position = AxisPosition.Left;
            axis_y.Key = "Y0";
            axis_y.IsZoomEnabled = false;
            axis_y.IsPanEnabled = false;
            axis_y.AxisTitleDistance = 0;
            axis_y.GapWidth = 0.05;
            axis_y.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            // Category labels take the plot background color and blend into it.
            axis_y.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            axis_y.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_y);

            BarSeries s2;

            BarSeries s1 = new BarSeries();
            s1.YAxisKey = axis_y.Key;

            s1.StrokeThickness *= 3;
            s1.FillColor = AppTheme.ToOxyColor(m_balance_backcolor);
            s1.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            // The final stroke width is 3 in the background color, drawn around each bar.
            s1.StrokeThickness = 3;

            // Each series has a single item with value 0; Msg10AddValueToGraph overwrites Items[0]
            // for every entry.
            s1.Items.Add(new BarItem()
            {
                CategoryIndex = -1,
                Value = 0
            });

            s2 = new BarSeries();
            s2.YAxisKey = axis_y.Key;
            s2.StrokeThickness *= 3;
            s2.FillColor = AppTheme.ToOxyColor(m_torque_effectiveness_backcolor);
            s2.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            s2.StrokeThickness = 3;

            s2.Items.Add(new BarItem()
            {
                CategoryIndex = -1,
                Value = 0
            });

            BarSeries s3 = new BarSeries();
            s3.YAxisKey = axis_y.Key;
            s3.StrokeThickness *= 3;
            s3.FillColor = AppTheme.ToOxyColor(m_pedal_smoothness_backcolor);
            s3.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            s3.StrokeThickness = 3;

            s3.Items.Add(new BarItem()
            {
                CategoryIndex = -1,
                Value = 0
            });

            // The add order fixes the Series indexes: 0 pedal smoothness, 1 torque effectiveness,
            // 2 balance.
            model.Series.Add(s3);
            model.Series.Add(s2);
            model.Series.Add(s1);
            
            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false;

            msg10_graph_bar_left.Model = model;

            msg10_graph_bar_left.InvalidatePlot(true);
        }

        /// <summary>
        /// Same layout as the left chart, but with the percent axis in normal direction and the
        /// 40-unit margin moved to the right. Series order and indexes are identical.
        /// </summary>
        private void Msg10CreateGraph_bar_right()
        {
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(5, 20, 40, 5);

            // top axis (percent)
            LinearAxis axis_x = new LinearAxis();
            axis_x.Position = AxisPosition.Top;
            axis_x.LabelFormatter = (x) => String.Format("{0} %", x);
            axis_x.MajorGridlineThickness *= 2;
            axis_x.MajorGridlineStyle = LineStyle.Dot;
            axis_x.MinorGridlineStyle = LineStyle.Dot;
            axis_x.IsZoomEnabled = false;
            axis_x.IsPanEnabled = false;
            axis_x.Minimum = 0;
            axis_x.Maximum = 100;
            axis_x.MajorStep = 25;
            axis_x.MinorStep = 12.5;
            axis_x.Key = "X";
            axis_x.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_x.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_x);

            // left axis (dummy)
            LinearAxis axis_y_dummy = new LinearAxis();
            axis_y_dummy.IsAxisVisible = false;
            axis_y_dummy.IsZoomEnabled = false;
            axis_y_dummy.IsPanEnabled = false;
            axis_y_dummy.Title = "YDummy";
            model.Axes.Add(axis_y_dummy);

            // left bar0 (types)
            CategoryAxis axis_y = new CategoryAxis();
            axis_y.Position = AxisPosition.Left;
            axis_y.Key = "Y0";
            axis_y.IsZoomEnabled = false;
            axis_y.IsPanEnabled = false;
            axis_y.AxisTitleDistance = 0;
            axis_y.GapWidth = 0.05;
            axis_y.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            axis_y.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            axis_y.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.Axes.Add(axis_y);

            BarSeries s2;

            BarSeries s1 = new BarSeries();
            s1.YAxisKey = axis_y.Key;

            s1.StrokeThickness *= 3;
            s1.FillColor = AppTheme.ToOxyColor(m_balance_backcolor);
            s1.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            s1.StrokeThickness = 3;

            s1.Items.Add(new BarItem()
            {
                CategoryIndex = -1,
                Value = 0
            });

            s2 = new BarSeries();
            s2.YAxisKey = axis_y.Key;
            s2.StrokeThickness *= 3;
            s2.FillColor = AppTheme.ToOxyColor(m_torque_effectiveness_backcolor);
            s2.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            s2.StrokeThickness = 3;

            s2.Items.Add(new BarItem()
            {
                CategoryIndex = -1,
                Value = 0
            });

            BarSeries s3 = new BarSeries();
            s3.YAxisKey = axis_y.Key;
            s3.StrokeThickness *= 3;
            s3.FillColor = AppTheme.ToOxyColor(m_pedal_smoothness_backcolor);
            s3.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            s3.StrokeThickness = 3;

            s3.Items.Add(new BarItem()
            {
                CategoryIndex = -1,
                Value = 0
            });

            // Same order as the left chart, so one index mapping in Msg10AddValueToGraph serves
            // both.
            model.Series.Add(s3);
            model.Series.Add(s2);
            model.Series.Add(s1);

            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false;

            msg10_graph_bar_right.Model = model;

            msg10_graph_bar_right.InvalidatePlot(true);
        }
        #endregion

        /// <summary>
        /// Pushes one entry into the plots. It appends power and cadence points at the entry time,
        /// drops old points past the cap, scrolls the time axis and sets the six bar values. It
        /// expects the models built by ResetData; the line series cast works because the area
        /// series derive from LineSeries, and the axis cast because TimeSpanAxis derives from
        /// LinearAxis.
        /// </summary>
        private void Msg10AddValueToGraph(MSG_DATA msg_data)
        {
            // line series
            for (int i = 0; i < 2; i++)
            {
                LineSeries callib_series = msg10_graph_linear.Model.Series[i] as LineSeries;

                double val = 0;
                switch (i)
                {
                    case 0: // power
                        // Values go through the same user-unit conversion as the panels and the
                        // CSV.
                        val = CDataConversionMgr.Instance.ConvertToUser(this.m_msg10_power_name, msg_data.msg10_instantaneous_power_w);
                        callib_series.Points.Add(new DataPoint(msg_data.time_received_sec, val)); 
                        break;
                    case 1: // cadence
                        val = CDataConversionMgr.Instance.ConvertToUser(this.m_msg10_cadence_name, msg_data.msg10_instantaneous_cadence_rpm);
                        callib_series.Points.Add(new DataPoint(msg_data.time_received_sec, val)); 
                        break;
                }

                // check if points needs to be discarded
                if (callib_series.Points.Count > GRAPH_MAX_POINTS)
                {
                    // remove the first segments
                    callib_series.Points.RemoveRange(0, 10);
                }

                // zoom
                LinearAxis axis_x = msg10_graph_linear.Model.Axes[0] as LinearAxis;
                // When the new time passes the right edge, the view is set to a span of Maximum
                // width that ends at that time. Example: with Maximum 30 s, an entry at 31.2 s
                // shows 1.2 to 31.2 s.
                if (msg_data.time_received_sec > axis_x.ActualMaximum)
                {
                    // Zoom acts only on axes with zoom enabled, so the flag is switched on for the
                    // call and then restored, keeping user zoom disabled.
                    bool is_x_axis_zoom = axis_x.IsZoomEnabled;
                    axis_x.IsZoomEnabled = true;
                    axis_x.Zoom(TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec - axis_x.Maximum)), TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec)));
                    axis_x.IsZoomEnabled = is_x_axis_zoom;
                }
            }

            // bar series
            for (int i = 0; i < 3; i++)
            {
                // Left chart: index 0 pedal smoothness, index 1 torque effectiveness, index 2
                // balance as 100 minus the right share. For example, a right share of 48 gives a
                // 52% bar.
                BarSeries bar_series = msg10_graph_bar_left.Model.Series[i] as BarSeries;

                double val = 0;
                switch (i)
                {
                    case 0: // pedal smoothness
                        val = msg_data.msg13_left_pedal_smoothness_perc;
                        bar_series.Items[0].Value = val;
                        break;
                    case 1: // torque effectiveness
                        val = msg_data.msg13_left_torque_effectiveness_perc;
                        bar_series.Items[0].Value = val;
                        break;
                    case 2: // balance
                        val = 100 - msg_data.msg10_right_pedal_power_perc;
                        bar_series.Items[0].Value = val;
                        break;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                // The right chart shows the right-side values, and the right share unchanged.
                BarSeries bar_series = msg10_graph_bar_right.Model.Series[i] as BarSeries;

                double val = 0;
                switch (i)
                {
                    case 0: // pedal smoothness
                        val = msg_data.msg13_right_pedal_smoothness_perc;
                        bar_series.Items[0].Value = val;
                        break;
                    case 1: // torque effectiveness
                        val = msg_data.msg13_right_torque_effectiveness_perc;
                        bar_series.Items[0].Value = val;
                        break;
                    case 2: // balance
                        val = msg_data.msg10_right_pedal_power_perc;
                        bar_series.Items[0].Value = val;
                        break;
                }
            }
        }

        #endregion

        #region record training

        #region botoes START/STOP

        /// <summary>
        /// Toggles recording based on the button's Tag: START opens a new recording after a save
        /// dialog, STOP closes the current one. The button state is synced afterwards in both
        /// cases, and any exception only shows a warning.
        /// </summary>
        private void btn_record_training_Click(object sender, EventArgs e)
        {
            try
            {
                // When the user cancels the save dialog, Training_Start returns without opening a
                // file, so the sync below keeps START.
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
                Support.UserWindows.ShowWarning(ex);
            }
        }

        #region botao export to fit

        /// <summary>
        /// Converts a CSV chosen by the user into a FIT file. The open dialog starts in Documents,
        /// product name, log folder, creating it if needed. The save dialog suggests the same base
        /// name with .fit next to the source. Cancelling either dialog ends the action; success
        /// shows a toast naming both files, and a header mismatch is reported by Training_SaveToFit
        /// itself.
        /// </summary>
        private void btn_export_training_to_fit_Click(object sender, EventArgs e)
        {
            try
            {
                String csv_file_name;
                String fit_file_name;
                String file_name, dir_init;

                // input file
                var openFileDialog = new OpenFileDialog();
                {
                    file_name = "";
                    // Same default folder as Training_Start, so recorded files are offered first.
                    dir_init = Ixrora.SupportLib.OS.GetMyDocumentsDirectory();
                    dir_init = Path.Combine(dir_init, CGlobal.GetVersionInfo().ProductName);
                    dir_init = Path.Combine(dir_init, LOG_DIRECTORY);
                    if (!Directory.Exists(dir_init))
                        Directory.CreateDirectory(dir_init);

                    openFileDialog.FileName = file_name;
                    openFileDialog.InitialDirectory = dir_init;
                    openFileDialog.AddExtension = true;
                    openFileDialog.CheckPathExists = true;
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
                    openFileDialog.FilterIndex = 1;
                    openFileDialog.SupportMultiDottedExtensions = false;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.Title = MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_load_msg;
                }
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                csv_file_name = openFileDialog.FileName;

                // output file
                var saveFileDialog = new SaveFileDialog();
                {
                    // 1. determines suggestion of file name
                    var source_dir = Path.GetDirectoryName(csv_file_name);
                    // Example: a source named ride.csv suggests ride.fit in the same folder.
                    var source_file_name = Path.GetFileNameWithoutExtension(csv_file_name);
                    var target_file_name = source_file_name + ".fit";
                    file_name = target_file_name;

                    // 2. determines suggestion of diretory
                    var target_dir = source_dir;
                    if (!Directory.Exists(target_dir))
                        Directory.CreateDirectory(target_dir);
                    dir_init = target_dir;

                    saveFileDialog.FileName = file_name;
                    saveFileDialog.InitialDirectory = dir_init;
                    saveFileDialog.AddExtension = true;
                    saveFileDialog.CheckPathExists = true;
                    saveFileDialog.OverwritePrompt = true;
                    saveFileDialog.Filter = MsgLocale.file_fit + " (*.fit)|*.fit";
                    saveFileDialog.FilterIndex = 1;
                    saveFileDialog.SupportMultiDottedExtensions = false;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.Title = MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_save_msg;
                }
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                fit_file_name = saveFileDialog.FileName;

                // export
                if(Training_SaveToFit(csv_file_name, fit_file_name))
                {
                    UserWindows.ShowToastNotification(
                        String.Format(
                            MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_success_msg,
                            Environment.NewLine, csv_file_name, fit_file_name));
                }
            }
            catch (Exception ex)
            {
                Support.UserWindows.ShowWarning(ex);
            }
        }

        #endregion

        /// <summary>
        /// Any Tag other than BTN_START, including a Tag that was never set, reads as BTN_STOP.
        /// </summary>
        string BtnStartStop_Get()
        {
            if ((String)btn_record_training.Tag == BTN_START)
            {
                return BTN_START;
            }
            return BTN_STOP;
        }

        /// <summary>
        /// Sets the icons, text and Tag together, so the Tag read by BtnStartStop_Get matches what
        /// the button shows.
        /// </summary>
        void BtnStartStop_Set(string value)
        {
            if (value == BTN_START)
            {
                btn_record_training.Image_None = global::UserSoftware.Properties.Resources.btn_play_none;
                btn_record_training.Image_Hover = global::UserSoftware.Properties.Resources.btn_play_pressed;
                btn_record_training.Image_Pressed = global::UserSoftware.Properties.Resources.btn_play_pressed;
                btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_start_record_training;
                btn_record_training.Tag = value;
            }
            else
            {
                btn_record_training.Image_None = global::UserSoftware.Properties.Resources.btn_stop_none;
                btn_record_training.Image_Hover = global::UserSoftware.Properties.Resources.btn_stop_pressed;
                btn_record_training.Image_Pressed = global::UserSoftware.Properties.Resources.btn_stop_pressed;
                btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_stop_record_training;
                btn_record_training.Tag = value;
            }
        }

        #endregion

        private const string BTN_START = "START";
        private const string BTN_STOP  = "STOP";

        /// <summary>
        /// Field separator used both for writing rows and for reading them back in
        /// Training_SaveToFit.
        /// </summary>
        const char LOG_FILE_FIELD_SEPARATOR = ';';

        /// <summary>
        /// Log folder name under the product folder, and the CSV header strings; ApplyLanguage
        /// fills all of them.
        /// </summary>
        string LOG_DIRECTORY = "";
        string LOG_FIELD_TIME = "";
        string LOG_FIELD_POWER = "";
        string LOG_FIELD_CADENCE = "";
        string LOG_FIELD_BALANCE_LEFT = "";
        string LOG_FIELD_BALANCE_RIGHT = "";
        string LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT = "";
        string LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT = "";
        string LOG_FIELD_PEDAL_SMOOTHNESS_LEFT = "";
        string LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT = "";
        string LOG_FIELD_OCA = "";

        /// <summary>
        /// The open recording, or null when not recording. Its null state drives the record button,
        /// the clock text, the hide question and the disconnect toast.
        /// </summary>
        CsvFileWriter m_log_file = null;

        /// <summary>
        /// Closes any open recording, then asks for a CSV path. The default name is the current
        /// time as yyyyMMdd_HHmmss, in the log folder. It opens the file and writes the ten-field
        /// header, then calls ResetData so the recording starts with time zero and empty averages.
        /// Cancelling the dialog leaves no recording open.
        /// </summary>
        private void Training_Start()
        {
            if (m_log_file != null)
            {
                Training_Halt();
            }

            var saveFileDialog = new SaveFileDialog();
            String file_name, dir_init;
            {
                file_name = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                var dir_temp = Ixrora.SupportLib.OS.GetMyDocumentsDirectory();
                dir_temp = Path.Combine(dir_temp, CGlobal.GetVersionInfo().ProductName);
                dir_temp = Path.Combine(dir_temp, LOG_DIRECTORY);
                dir_init = dir_temp;
                if (!Directory.Exists(dir_temp))
                    Directory.CreateDirectory(dir_temp);

                saveFileDialog.FileName = file_name;
                saveFileDialog.InitialDirectory = dir_init;
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.SupportMultiDottedExtensions = false;
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.Title = MsgLocale.frm_basic_training_Training_Start_save_msg;
            }

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            file_name = saveFileDialog.FileName;
            // The header order must match the columns written by Training_AddValue and the checks
            // in Training_SaveToFit.
            m_log_file = new CsvFileWriter(file_name, LOG_FILE_FIELD_SEPARATOR);
            {
                var row_to_be_written = new CsvRow();
                row_to_be_written.Add(LOG_FIELD_TIME);
                row_to_be_written.Add(LOG_FIELD_POWER);
                row_to_be_written.Add(LOG_FIELD_CADENCE);
                row_to_be_written.Add(LOG_FIELD_BALANCE_LEFT);
                row_to_be_written.Add(LOG_FIELD_BALANCE_RIGHT);
                row_to_be_written.Add(LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT);
                row_to_be_written.Add(LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT);
                row_to_be_written.Add(LOG_FIELD_PEDAL_SMOOTHNESS_LEFT);
                row_to_be_written.Add(LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT);
                row_to_be_written.Add(LOG_FIELD_OCA);

                m_log_file.WriteRow(row_to_be_written);
            }

            // Resetting after the file is open means the first row written has time 0, and the
            // button, via Training_UpdateControls, switches to STOP.
            ResetData();
        }

        /// <summary>
        /// Disposes the writer and clears m_log_file. Only when chk_training_to_fit is checked does
        /// it then convert the CSV to a FIT file with the same base name in the same folder. With
        /// nothing open, it only syncs the button.
        /// </summary>
        private void Training_Halt()
        {
            // finalize the csv file
            if (m_log_file != null)
            {
                // closes csv
                String file_name_csv = m_log_file.FileName;
                // The writer is disposed before the conversion, so Training_SaveToFit reads a
                // finished file.
                m_log_file.Dispose();
                m_log_file = null;

                // save to fit
                if (chk_training_to_fit.Checked)
                {
                    String dir_name = Path.GetDirectoryName(file_name_csv);
                    String ft_name = Path.GetFileNameWithoutExtension(file_name_csv);
                    String file_name_fit = Path.Combine(dir_name, ft_name + ".fit");

                    Training_SaveToFit(file_name_csv, file_name_fit);
                }
            }

            Training_UpdateControls();
        }

        /// <summary>
        /// While recording, writes one CSV row per received entry; interpolated entries are not
        /// written. Columns: time with three decimals, power and cadence in user units, then left
        /// and right balance, torque effectiveness, pedal smoothness and OCA with up to two
        /// decimals. A latched invalid flag writes an empty cell, which Training_SaveToFit leaves
        /// out of the record.
        /// </summary>
        private void Training_AddValue(MSG_DATA msg_data)
        {
            if (m_log_file != null)
            {
                var row_to_be_written = new CsvRow();

                row_to_be_written.Add(String.Format("{0:0.000}", msg_data.time_received_sec));

                row_to_be_written.Add(String.Format("{0:0.##}", CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, msg_data.msg10_instantaneous_power_w)));
                row_to_be_written.Add(String.Format("{0:0.##}", CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, msg_data.msg10_instantaneous_cadence_rpm)));
                // Left balance is 100 minus the right share; for example, a right share of 48
                // writes 52 and 48.
                row_to_be_written.Add(m_right_pedal_power_is_valid ? String.Format("{0:0.##}", 100 - msg_data.msg10_right_pedal_power_perc) : "");
                row_to_be_written.Add(m_right_pedal_power_is_valid ? String.Format("{0:0.##}", msg_data.msg10_right_pedal_power_perc) : "");

                row_to_be_written.Add(m_left_torque_effectiveness_perc_is_valid ? String.Format("{0:0.##}", msg_data.msg13_left_torque_effectiveness_perc) : "");
                row_to_be_written.Add(m_right_torque_effectiveness_perc_is_valid ? String.Format("{0:0.##}", msg_data.msg13_right_torque_effectiveness_perc) : "");
                row_to_be_written.Add(m_left_pedal_smoothness_perc_is_valid ? String.Format("{0:0.##}", msg_data.msg13_left_pedal_smoothness_perc) : "");
                row_to_be_written.Add(m_right_pedal_smoothness_perc_is_valid ? String.Format("{0:0.##}", msg_data.msg13_right_pedal_smoothness_perc) : "");
                row_to_be_written.Add(m_oca_deg_is_valid ? String.Format("{0:0.##}", msg_data.msg13_oca_deg) : "");

                m_log_file.WriteRow(row_to_be_written);
            }
        }

        /// <summary>
        /// Maps the recording state onto the button: no open log shows START, an open log shows
        /// STOP.
        /// </summary>
        private void Training_UpdateControls()
        {
            if (m_log_file == null)
            {
                // is not training, so start button is enabled
                BtnStartStop_Set(BTN_START);
            }
            else
            {
                BtnStartStop_Set(BTN_STOP);
            }
        }


        /// <summary>
        /// Reads a CSV written by Training_AddValue and writes a FIT activity. The message order
        /// is: file id, creator, timer start, one record per row with a readable time, then timer
        /// stop, device info, lap, session event, session and activity. The start time is the CSV
        /// file's creation time, and each record's timestamp is the start plus the row's seconds.
        /// It returns false after a warning when the header does not match; file and encoding
        /// errors go to the caller.
        /// </summary>
        private Boolean Training_SaveToFit(String csv_file_name, String fit_file_name)
        {
            List<Mesg> msg_fit = new List<Mesg>();

            // training start
            DateTime date_time_start = File.GetCreationTime(csv_file_name);
            // End and last times start equal to the start time. With no readable rows, the total
            // time is zero and all closing messages carry the start time.
            DateTime date_time_end = date_time_start;
            DateTime date_time_last = date_time_start;
            using (CsvFileReader csv_reader = new CsvFileReader(csv_file_name, LOG_FILE_FIELD_SEPARATOR))
            {
                // reads the first row
                CsvRow row_to_be_read = new CsvRow();
                // The first row must be the header exactly as ApplyLanguage builds it at this
                // moment: ten fields, in order.
                csv_reader.ReadRow(row_to_be_read);
                // check columns
                if (row_to_be_read.Count != 10 ||
                    row_to_be_read[0] != LOG_FIELD_TIME ||
                    row_to_be_read[1] != LOG_FIELD_POWER ||
                    row_to_be_read[2] != LOG_FIELD_CADENCE ||
                    row_to_be_read[3] != LOG_FIELD_BALANCE_LEFT ||
                    row_to_be_read[4] != LOG_FIELD_BALANCE_RIGHT ||
                    row_to_be_read[5] != LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT ||
                    row_to_be_read[6] != LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT ||
                    row_to_be_read[7] != LOG_FIELD_PEDAL_SMOOTHNESS_LEFT ||
                    row_to_be_read[8] != LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT ||
                    row_to_be_read[9] != LOG_FIELD_OCA)
                {
                    Support.UserWindows.ShowWarning(
                        String.Format(
                            MsgLocale.frm_basic_training_Training_SaveToFit_warning_msg,
                            Environment.NewLine, csv_file_name));
                    // Returns before any FIT file is created, so an existing target file stays
                    // untouched.
                    return false;
                }

                // data from device
                const int DEVICE_ID = 60;
                // Device data comes from the currently connected ANT power meter, if any. Its last
                // messages 50, 51 and 52 fill product, serial number, versions and battery voltage
                // where present, whichever device recorded the CSV.
                IIxroraBikePowerMeter device = CConnectionStatusMgr.Instance.Ant_GetPwr(false);

                // File Id message
                FileIdMesg fileIdMsg = new FileIdMesg();
                fileIdMsg.SetType(Dynastream.Fit.File.Activity);
                // DEVICE_ID is written as the manufacturer here and again in the device info
                // message.
                fileIdMsg.SetManufacturer(DEVICE_ID);
                if (device != null &&
                    device.LastMsg50 != null)
                {
                    fileIdMsg.SetProduct((ushort)device.LastMsg50.msg50_model_number);
                }
                if (device != null &&
                    device.LastMsg51 != null)
                {
                    fileIdMsg.SetSerialNumber((uint)device.LastMsg51.msg51_serial_number);
                }
                // File id and start event both use the CSV creation time.
                fileIdMsg.SetTimeCreated(new Dynastream.Fit.DateTime(date_time_start));
                msg_fit.Add(fileIdMsg);

                // File Creator message
                FileCreatorMesg fileCreatorMesg = new FileCreatorMesg();
                fileCreatorMesg.SetSoftwareVersion(1);
                msg_fit.Add(fileCreatorMesg);

                // Event message
                EventMesg eventMsg = new EventMesg();
                eventMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_start));
                eventMsg.SetData(0);
                eventMsg.SetEvent(Dynastream.Fit.Event.Timer);
                eventMsg.SetEventType(Dynastream.Fit.EventType.Start);
                eventMsg.SetEventGroup(0);
                msg_fit.Add(eventMsg);

                // Records' value
                // reads raw data and writes into fit file
                while (csv_reader.ReadRow(row_to_be_read))
                {
                    // data

                    // rows
                    bool success = true;
                    // Each row is parsed field by field. Only an unreadable time drops the row;
                    // any other bad or empty cell leaves its field unset in the record.
                    double time_sec = 0;
                    ushort? power_watts = null;
                    byte? cadence_rpm = null;
                    byte? left_right_balance = null;
                    float? left_torque_effectiveness = null;
                    float? right_torque_effectiveness = null;
                    float? left_pedal_smoothness = null;
                    float? right_pedal_smoothness = null;

                    // Convert uses the current culture, the same culture as the String.Format
                    // calls that wrote the file.
                    try { time_sec = Convert.ToDouble(row_to_be_read[0]); }
                    catch { success = false; }

                    // The integer conversions round to whole numbers. Out-of-range values, such as
                    // negative power or cadence above 255, throw and are left out.
                    try { power_watts = Convert.ToUInt16(Convert.ToDouble(row_to_be_read[1])); }
                    catch { }

                    try { cadence_rpm = Convert.ToByte(Convert.ToDouble(row_to_be_read[2])); }
                    catch { }

                    try
                    {
                        // The balance byte combines the high bit with the right share from column
                        // 4; the left column 3 is not read. Example: 48.4 rounds to 48, giving
                        // 0x80 | 48 = 176.
                        const byte LEFT_RIGHT_BALANCE_RIGHT_PEDAL = 0x80;
                        byte lrb_temp = Convert.ToByte(Convert.ToDouble(row_to_be_read[4]));
                        left_right_balance = (byte)(LEFT_RIGHT_BALANCE_RIGHT_PEDAL | lrb_temp);
                    }
                    catch { }

                    try
                    {
                        left_torque_effectiveness = (float)Convert.ToDouble(row_to_be_read[5]);
                    }
                    catch { }

                    try
                    {
                        right_torque_effectiveness = (float)Convert.ToDouble(row_to_be_read[6]);
                    }
                    catch { }

                    try
                    {
                        left_pedal_smoothness = (float)Convert.ToDouble(row_to_be_read[7]);
                    }
                    catch { }

                    try
                    {
                        // An empty right smoothness cell is checked explicitly; the other columns
                        // rely on the catch to skip empty cells.
                        if (row_to_be_read[8] != "")
                        {
                            right_pedal_smoothness = (float)Convert.ToDouble(row_to_be_read[8]);
                        }
                    }
                    catch { }

                    // Rows whose time failed to parse add no record and do not move the end time.
                    if (success)
                    {
                        // record message

                        // set and write records
                        date_time_end = date_time_start.AddSeconds(time_sec);
                        // Records follow row order, and the last readable row sets the time of the
                        // stop, device, lap, session and activity messages.
                        date_time_last = date_time_end;
                        RecordMesg recordMsg = new RecordMesg();
                        recordMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_end));

                        if (power_watts != null)
                            recordMsg.SetPower(power_watts);

                        if (cadence_rpm != null)
                            recordMsg.SetCadence(cadence_rpm);

                        if (left_right_balance != null)
                            recordMsg.SetLeftRightBalance(left_right_balance);

                        if (left_torque_effectiveness != null)
                            recordMsg.SetLeftTorqueEffectiveness(left_torque_effectiveness);

                        if (right_torque_effectiveness != null)
                            recordMsg.SetRightTorqueEffectiveness(right_torque_effectiveness);

                        if (left_pedal_smoothness != null)
                            recordMsg.SetLeftPedalSmoothness(left_pedal_smoothness);

                        if (right_pedal_smoothness != null)
                            recordMsg.SetRightPedalSmoothness(right_pedal_smoothness);

                        msg_fit.Add(recordMsg);
                    }
                }

                // training end
                TimeSpan ts = date_time_end - date_time_start;
                // Total time runs from the start to the last readable row; for example, a last row
                // at 3600.5 s gives 3600.5.
                float total_time_sec = (float)ts.TotalSeconds;

                // Stop event
                EventMesg eventStopMsg = new EventMesg();
                eventStopMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_last));
                eventStopMsg.SetData(0);
                eventStopMsg.SetEvent(Dynastream.Fit.Event.Timer);
                eventStopMsg.SetEventType(Dynastream.Fit.EventType.StopAll);
                eventStopMsg.SetEventGroup(0);
                // The stop event closes the timer started by the start event, at the last record's
                // time.
                msg_fit.Add(eventStopMsg);

                // Device Info message
                DeviceInfoMesg deviceInfoMsg = new DeviceInfoMesg();
                deviceInfoMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_last));
                deviceInfoMsg.SetManufacturer(DEVICE_ID);
                if (device != null &&
                    device.LastMsg50 != null)
                {
                    deviceInfoMsg.SetProduct((ushort)device.LastMsg50.msg50_model_number);
                }
                if (device != null &&
                    device.LastMsg51 != null)
                {
                    deviceInfoMsg.SetSerialNumber((uint)device.LastMsg51.msg51_serial_number);
                }
                if (device != null &&
                    device.LastMsg51 != null)
                {
                    // The software revision is divided by 1000; for example, 1234 becomes 1.234.
                    deviceInfoMsg.SetSoftwareVersion(((float)device.LastMsg51.msg51_sw_revision) / 1000);
                }
                if (device != null &&
                    device.LastMsg50 != null)
                {
                    deviceInfoMsg.SetHardwareVersion((byte)device.LastMsg50.msg50_hw_revision);
                }
                if (device != null &&
                    device.LastMsg52 != null)
                {
                    deviceInfoMsg.SetBatteryVoltage((float)device.LastMsg52.msg52_battery_voltage_volt);
                }
                msg_fit.Add(deviceInfoMsg);

                // Lap message (filler)
                LapMesg lapMsg = new LapMesg();
                // A single lap and a single session span the whole recording with the same total
                // time.
                lapMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_last));
                lapMsg.SetEvent(Dynastream.Fit.Event.Lap);
                lapMsg.SetEventType(Dynastream.Fit.EventType.Stop);
                lapMsg.SetEventGroup(1);
                lapMsg.SetStartTime(new Dynastream.Fit.DateTime(date_time_start));
                lapMsg.SetTotalElapsedTime(total_time_sec);
                lapMsg.SetTotalTimerTime(total_time_sec);
                lapMsg.SetSport(Dynastream.Fit.Sport.Cycling);
                msg_fit.Add(lapMsg);

                // Event message
                EventMesg eventMsg2 = new EventMesg();
                eventMsg2.SetTimestamp(new Dynastream.Fit.DateTime(date_time_last));
                eventMsg2.SetData(0);
                eventMsg2.SetEvent(Dynastream.Fit.Event.Session);
                eventMsg2.SetEventType(Dynastream.Fit.EventType.StopDisableAll);
                eventMsg2.SetEventGroup(1);
                msg_fit.Add(eventMsg2);

                // Session message
                SessionMesg sessionMsg = new SessionMesg();
                sessionMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_last));
                sessionMsg.SetEvent(Dynastream.Fit.Event.Lap);
                sessionMsg.SetEventType(Dynastream.Fit.EventType.Stop);
                sessionMsg.SetStartTime(new Dynastream.Fit.DateTime(date_time_start));
                sessionMsg.SetTotalElapsedTime(total_time_sec);
                sessionMsg.SetTotalTimerTime(total_time_sec);
                sessionMsg.SetSport(Dynastream.Fit.Sport.Cycling);
                msg_fit.Add(sessionMsg);

                // Activity message
                ActivityMesg activityMsg = new ActivityMesg();
                activityMsg.SetTimestamp(new Dynastream.Fit.DateTime(date_time_last));
                activityMsg.SetNumSessions(1);
                // One manual activity containing the single session written above.
                activityMsg.SetType(Dynastream.Fit.Activity.Manual);
                activityMsg.SetEvent(Dynastream.Fit.Event.Activity);
                activityMsg.SetEventType(Dynastream.Fit.EventType.Stop);
                activityMsg.SetTotalTimerTime(total_time_sec);
                msg_fit.Add(activityMsg);
            }

            // exports to fit
            using (FileStream fit_file = new FileStream(fit_file_name, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                // FileMode.Create creates or overwrites the FIT file. All messages collected above
                // are encoded in one pass after the CSV has been closed.
                Encode encoder = new Encode();
                encoder.Open(fit_file);
                encoder.Write(msg_fit);
                encoder.Close();
            }

            return true;
        }

        #endregion

        #region language

        /// <summary>
        /// Translates one string through CDataConversionMgr, toward the user's language by default.
        /// </summary>
        private string ApplyLanguage(
            string value,
            CDataConversionMgr.TRANSLATION_DIRECTION dir = CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER)
        {
            return CDataConversionMgr.Instance.ApplyLanguage(value, dir);
        }
        #endregion

        #endregion

        #endregion

        #endregion

        #region my private classes and structs

        /// <summary>
        /// One history point: seconds since the first message, the event count, and the message 10
        /// and message 13 values. Entries are cloned from the previous one, so each holds the last
        /// known value of every field.
        /// </summary>
        private class MSG_DATA
        {
            public double time_received_sec;

            public long update_event_count;

            public double msg10_instantaneous_cadence_rpm;
            public double msg10_instantaneous_power_w;
            public double msg10_right_pedal_power_perc;

            public double msg13_left_torque_effectiveness_perc;
            public double msg13_right_torque_effectiveness_perc;
            public double msg13_left_pedal_smoothness_perc;
            public double msg13_right_pedal_smoothness_perc;
            public double msg13_oca_deg;


            public MSG_DATA()
            {
                time_received_sec = 0;

                update_event_count = 0;

                msg10_instantaneous_cadence_rpm = 0;
                msg10_instantaneous_power_w = 0;
                // The right share defaults to 50, so balance reads 50/50 before any message 10
                // arrives.
                msg10_right_pedal_power_perc = 50;

                msg13_left_torque_effectiveness_perc = 0;
                msg13_right_torque_effectiveness_perc = 0;
                msg13_left_pedal_smoothness_perc = 0;
                msg13_right_pedal_smoothness_perc = 0;
                msg13_oca_deg = 0;
            }

            /// <summary>
            /// Copies every field. The handler uses the copy as the starting point for each new
            /// entry.
            /// </summary>
            public MSG_DATA(MSG_DATA msg_data)
            {
                time_received_sec = msg_data.time_received_sec;

                update_event_count = msg_data.update_event_count;

                msg10_instantaneous_cadence_rpm = msg_data.msg10_instantaneous_cadence_rpm;
                msg10_instantaneous_power_w = msg_data.msg10_instantaneous_power_w;
                msg10_right_pedal_power_perc = msg_data.msg10_right_pedal_power_perc;

                msg13_left_torque_effectiveness_perc = msg_data.msg13_left_torque_effectiveness_perc;
                msg13_right_torque_effectiveness_perc = msg_data.msg13_right_torque_effectiveness_perc;
                msg13_left_pedal_smoothness_perc = msg_data.msg13_left_pedal_smoothness_perc;
                msg13_right_pedal_smoothness_perc = msg_data.msg13_right_pedal_smoothness_perc;
                msg13_oca_deg = msg_data.msg13_oca_deg;
            }

            /// <summary>
            /// Linearly interpolates every value between this entry and msg_data_to at the given
            /// event count: from + (to - from) * (count - from count) / (to count - from count).
            /// The handler passes only counts strictly between the two, so count_diff is at least
            /// 2.
            /// </summary>
            public MSG_DATA Interpolate(MSG_DATA msg_data_to, long update_event_count)
            {
                double val_from;
                double val_to;

                long count_diff = msg_data_to.update_event_count - this.update_event_count;
                long count_curr = update_event_count - this.update_event_count;

                MSG_DATA msg_data_res = new MSG_DATA()
                {
                    update_event_count = update_event_count
                };

                val_from = this.time_received_sec;
                val_to = msg_data_to.time_received_sec - val_from;
                // Example: from 10.0 s at count 5 to 10.75 s at count 8, count 7 gives 10.0 + 0.75
                // * 2 / 3 = 10.5 s.
                msg_data_res.time_received_sec = val_from + val_to * count_curr / count_diff;

                val_from = this.msg10_instantaneous_cadence_rpm;
                val_to = msg_data_to.msg10_instantaneous_cadence_rpm - val_from;
                msg_data_res.msg10_instantaneous_cadence_rpm = val_from + val_to * count_curr / count_diff;

                val_from = this.msg10_instantaneous_power_w;
                val_to = msg_data_to.msg10_instantaneous_power_w - val_from;
                msg_data_res.msg10_instantaneous_power_w = val_from + val_to * count_curr / count_diff;

                val_from = this.msg10_right_pedal_power_perc;
                val_to = msg_data_to.msg10_right_pedal_power_perc - val_from;
                msg_data_res.msg10_right_pedal_power_perc = val_from + val_to * count_curr / count_diff;

                val_from = this.msg13_left_torque_effectiveness_perc;
                val_to = msg_data_to.msg13_left_torque_effectiveness_perc - val_from;
                msg_data_res.msg13_left_torque_effectiveness_perc = val_from + val_to * count_curr / count_diff;

                val_from = this.msg13_right_torque_effectiveness_perc;
                val_to = msg_data_to.msg13_right_torque_effectiveness_perc - val_from;
                msg_data_res.msg13_right_torque_effectiveness_perc = val_from + val_to * count_curr / count_diff;

                val_from = this.msg13_left_pedal_smoothness_perc;
                val_to = msg_data_to.msg13_left_pedal_smoothness_perc - val_from;
                msg_data_res.msg13_left_pedal_smoothness_perc = val_from + val_to * count_curr / count_diff;

                val_from = this.msg13_right_pedal_smoothness_perc;
                val_to = msg_data_to.msg13_right_pedal_smoothness_perc - val_from;
                msg_data_res.msg13_right_pedal_smoothness_perc = val_from + val_to * count_curr / count_diff;

                val_from = this.msg13_oca_deg;
                val_to = msg_data_to.msg13_oca_deg - val_from;
                msg_data_res.msg13_oca_deg = val_from + val_to * count_curr / count_diff;

                return msg_data_res;
            }

        }

        #endregion

        #region designer

        /// <summary>
        /// Owns the timer, so the timer is disposed with the panel.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The designer sets a 250 ms interval and hooks refresh_timer_Tick. Show and hide turn the
        /// timer on and off.
        /// </summary>
        private System.Windows.Forms.Timer refresh_timer;
        private System.Windows.Forms.Panel pn_back;
        private System.Windows.Forms.Panel pn_main;
        private System.Windows.Forms.TableLayoutPanel layout_main;
        private System.Windows.Forms.TableLayoutPanel layout_down;
        private System.Windows.Forms.TableLayoutPanel layout_btn;
        private System.Windows.Forms.TableLayoutPanel layout_up;
        private System.Windows.Forms.TableLayoutPanel layout_up_param_left;
        private System.Windows.Forms.TableLayoutPanel layout_down_param_left;
        private System.Windows.Forms.TableLayoutPanel layout_down_param_right;
        private System.Windows.Forms.TableLayoutPanel layout_up_graph;
        private System.Windows.Forms.TableLayoutPanel layout_down_graph;
        /// <summary>
        /// Hidden by default; while hidden, IPanelAntMsg_UpdateData skips the rate calculation.
        /// </summary>
        private System.Windows.Forms.Label lbl_rate;
        private System.Windows.Forms.Panel panel_btn_commands_not_used;
        /// <summary>
        /// Hidden by default. Its Checked state decides whether Training_Halt also writes a FIT
        /// file.
        /// </summary>
        private CheckBoxColor chk_training_to_fit;
        private cntrl_panel_value param_title_up;
        private cntrl_panel_blind_panel graphic_linear_title;
        private cntrl_panel_timer param_timer;
        private cntrl_panel_value param_power;
        private cntrl_panel_value param_cadence;
        private cntrl_panel_value param_title_down_left;
        private cntrl_panel_value param_balance_left;
        private cntrl_panel_value param_torque_effectiveness_left;
        private cntrl_panel_value param_pedal_smoothness_left;
        private cntrl_panel_value_right param_title_down_right;
        private cntrl_panel_value_right param_balance_right;
        private cntrl_panel_value_right param_torque_effectiveness_right;
        private cntrl_panel_value_right param_pedal_smoothness_right;
        private cntrl_panel_blind_panel graphic_bar_title_left;
        /// <summary>
        /// Line plot for power and cadence; its model is replaced on each ResetData.
        /// </summary>
        private OxyPlot.WindowsForms.PlotView msg10_graph_linear;
        /// <summary>
        /// Left and right bar plots; each is rebuilt with three one-item series on every reset.
        /// </summary>
        private OxyPlot.WindowsForms.PlotView msg10_graph_bar_left;
        private cntrl_panel_oca param_oca;
        private PanelBorderColor panelBorderColor2;
        private ButtonFlat btn_export_training_to_fit;
        private PanelBorderColor panelBorderColor1;
        private ButtonFlat btn_record_training;
        private OxyPlot.WindowsForms.PlotView msg10_graph_bar_right;
        private cntrl_panel_blind_panel graphic_bar_title_right;

        /// <summary>
        /// Disposes designer-owned components, including the refresh timer, before the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. A six-row main table holds the button row (record, export, OCA), a
        /// hidden row with the rate label and the FIT checkbox, the upper block of time, power and
        /// cadence values beside the line plot, and the lower block of left values, two bar plots
        /// and right values. The timer interval and the Load, Tick and button Click events are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.pn_back = new System.Windows.Forms.Panel();
            this.pn_main = new System.Windows.Forms.Panel();
            this.layout_main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_btn_commands_not_used = new System.Windows.Forms.Panel();
            this.lbl_rate = new System.Windows.Forms.Label();
            this.chk_training_to_fit = new CheckBoxColor();
            this.layout_up = new System.Windows.Forms.TableLayoutPanel();
            this.layout_up_param_left = new System.Windows.Forms.TableLayoutPanel();
            this.param_cadence = new cntrl_panel_value();
            this.param_power = new cntrl_panel_value();
            this.param_timer = new cntrl_panel_timer();
            this.param_title_up = new cntrl_panel_value();
            this.layout_up_graph = new System.Windows.Forms.TableLayoutPanel();
            this.msg10_graph_linear = new OxyPlot.WindowsForms.PlotView();
            this.graphic_linear_title = new cntrl_panel_blind_panel();
            this.layout_down = new System.Windows.Forms.TableLayoutPanel();
            this.layout_down_graph = new System.Windows.Forms.TableLayoutPanel();
            this.msg10_graph_bar_right = new OxyPlot.WindowsForms.PlotView();
            this.graphic_bar_title_right = new cntrl_panel_blind_panel();
            this.msg10_graph_bar_left = new OxyPlot.WindowsForms.PlotView();
            this.graphic_bar_title_left = new cntrl_panel_blind_panel();
            this.layout_down_param_left = new System.Windows.Forms.TableLayoutPanel();
            this.param_pedal_smoothness_left = new cntrl_panel_value();
            this.param_torque_effectiveness_left = new cntrl_panel_value();
            this.param_title_down_left = new cntrl_panel_value();
            this.param_balance_left = new cntrl_panel_value();
            this.layout_down_param_right = new System.Windows.Forms.TableLayoutPanel();
            this.param_title_down_right = new cntrl_panel_value_right();
            this.param_balance_right = new cntrl_panel_value_right();
            this.param_torque_effectiveness_right = new cntrl_panel_value_right();
            this.param_pedal_smoothness_right = new cntrl_panel_value_right();
            this.layout_btn = new System.Windows.Forms.TableLayoutPanel();
            this.param_oca = new cntrl_panel_oca();
            this.panelBorderColor2 = new PanelBorderColor();
            this.btn_export_training_to_fit = new ButtonFlat();
            this.panelBorderColor1 = new PanelBorderColor();
            this.btn_record_training = new ButtonFlat();
            this.pn_back.SuspendLayout();
            this.pn_main.SuspendLayout();
            this.layout_main.SuspendLayout();
            this.panel_btn_commands_not_used.SuspendLayout();
            this.layout_up.SuspendLayout();
            this.layout_up_param_left.SuspendLayout();
            this.layout_up_graph.SuspendLayout();
            this.layout_down.SuspendLayout();
            this.layout_down_graph.SuspendLayout();
            this.layout_down_param_left.SuspendLayout();
            this.layout_down_param_right.SuspendLayout();
            this.layout_btn.SuspendLayout();
            this.panelBorderColor2.SuspendLayout();
            this.panelBorderColor1.SuspendLayout();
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
            this.layout_main.ColumnCount = 3;
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.layout_main.Controls.Add(this.panel_btn_commands_not_used, 1, 1);
            this.layout_main.Controls.Add(this.layout_up, 1, 2);
            this.layout_main.Controls.Add(this.layout_down, 1, 4);
            this.layout_main.Controls.Add(this.layout_btn, 1, 0);
            this.layout_main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_main.ForeColor = System.Drawing.Color.White;
            this.layout_main.Location = new System.Drawing.Point(0, 0);
            this.layout_main.Margin = new System.Windows.Forms.Padding(0);
            this.layout_main.Name = "layout_main";
            this.layout_main.RowCount = 6;
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.Size = new System.Drawing.Size(1019, 594);
            this.layout_main.TabIndex = 1;
            // 
            // panel_btn_commands_not_used
            // 
            this.panel_btn_commands_not_used.Controls.Add(this.lbl_rate);
            this.panel_btn_commands_not_used.Controls.Add(this.chk_training_to_fit);
            this.panel_btn_commands_not_used.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_btn_commands_not_used.Location = new System.Drawing.Point(10, 30);
            this.panel_btn_commands_not_used.Margin = new System.Windows.Forms.Padding(0);
            this.panel_btn_commands_not_used.Name = "panel_btn_commands_not_used";
            this.panel_btn_commands_not_used.Size = new System.Drawing.Size(999, 15);
            this.panel_btn_commands_not_used.TabIndex = 53;
            // 
            // lbl_rate
            // 
            this.lbl_rate.AutoSize = true;
            this.lbl_rate.BackColor = System.Drawing.Color.Transparent;
            this.lbl_rate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbl_rate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbl_rate.Location = new System.Drawing.Point(3, 578);
            this.lbl_rate.Name = "lbl_rate";
            this.lbl_rate.Size = new System.Drawing.Size(33, 13);
            this.lbl_rate.TabIndex = 45;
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
            // layout_up
            // 
            this.layout_up.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_up.ColumnCount = 2;
            this.layout_up.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.layout_up.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_up.Controls.Add(this.layout_up_param_left, 0, 0);
            this.layout_up.Controls.Add(this.layout_up_graph, 1, 0);
            this.layout_up.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_up.Location = new System.Drawing.Point(10, 45);
            this.layout_up.Margin = new System.Windows.Forms.Padding(0);
            this.layout_up.Name = "layout_up";
            this.layout_up.RowCount = 1;
            this.layout_up.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_up.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 206F));
            this.layout_up.Size = new System.Drawing.Size(999, 207);
            this.layout_up.TabIndex = 0;
            // 
            // layout_up_param_left
            // 
            this.layout_up_param_left.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_up_param_left.ColumnCount = 1;
            this.layout_up_param_left.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_up_param_left.Controls.Add(this.param_cadence, 0, 3);
            this.layout_up_param_left.Controls.Add(this.param_power, 0, 2);
            this.layout_up_param_left.Controls.Add(this.param_timer, 0, 1);
            this.layout_up_param_left.Controls.Add(this.param_title_up, 0, 0);
            this.layout_up_param_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_up_param_left.Location = new System.Drawing.Point(1, 1);
            this.layout_up_param_left.Margin = new System.Windows.Forms.Padding(0);
            this.layout_up_param_left.Name = "layout_up_param_left";
            this.layout_up_param_left.RowCount = 4;
            this.layout_up_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_up_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.layout_up_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_up_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_up_param_left.Size = new System.Drawing.Size(225, 205);
            this.layout_up_param_left.TabIndex = 0;
            // 
            // param_cadence
            // 
            this.param_cadence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_cadence.Location = new System.Drawing.Point(1, 129);
            this.param_cadence.Margin = new System.Windows.Forms.Padding(0);
            this.param_cadence.Name = "param_cadence";
            this.param_cadence.Size = new System.Drawing.Size(223, 75);
            this.param_cadence.TabIndex = 55;
            // 
            // param_power
            // 
            this.param_power.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_power.Location = new System.Drawing.Point(1, 53);
            this.param_power.Margin = new System.Windows.Forms.Padding(0);
            this.param_power.Name = "param_power";
            this.param_power.Size = new System.Drawing.Size(223, 75);
            this.param_power.TabIndex = 54;
            // 
            // param_timer
            // 
            this.param_timer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_timer.Location = new System.Drawing.Point(1, 22);
            this.param_timer.Margin = new System.Windows.Forms.Padding(0);
            this.param_timer.Name = "param_timer";
            this.param_timer.Size = new System.Drawing.Size(223, 30);
            this.param_timer.TabIndex = 53;
            // 
            // param_title_up
            // 
            this.param_title_up.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_title_up.Location = new System.Drawing.Point(1, 1);
            this.param_title_up.Margin = new System.Windows.Forms.Padding(0);
            this.param_title_up.Name = "param_title_up";
            this.param_title_up.Size = new System.Drawing.Size(223, 20);
            this.param_title_up.TabIndex = 52;
            // 
            // layout_up_graph
            // 
            this.layout_up_graph.ColumnCount = 1;
            this.layout_up_graph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_up_graph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_up_graph.Controls.Add(this.msg10_graph_linear, 0, 1);
            this.layout_up_graph.Controls.Add(this.graphic_linear_title, 0, 0);
            this.layout_up_graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_up_graph.Location = new System.Drawing.Point(227, 1);
            this.layout_up_graph.Margin = new System.Windows.Forms.Padding(0);
            this.layout_up_graph.Name = "layout_up_graph";
            this.layout_up_graph.RowCount = 2;
            this.layout_up_graph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_up_graph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_up_graph.Size = new System.Drawing.Size(771, 205);
            this.layout_up_graph.TabIndex = 1;
            // 
            // msg10_graph_linear
            // 
            this.msg10_graph_linear.BackColor = System.Drawing.Color.DarkRed;
            this.msg10_graph_linear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msg10_graph_linear.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msg10_graph_linear.Location = new System.Drawing.Point(0, 20);
            this.msg10_graph_linear.Margin = new System.Windows.Forms.Padding(0);
            this.msg10_graph_linear.Name = "msg10_graph_linear";
            this.msg10_graph_linear.PanCursor = System.Windows.Forms.Cursors.Hand;
            this.msg10_graph_linear.Size = new System.Drawing.Size(771, 185);
            this.msg10_graph_linear.TabIndex = 54;
            this.msg10_graph_linear.Text = "plotView1";
            this.msg10_graph_linear.ZoomHorizontalCursor = System.Windows.Forms.Cursors.SizeWE;
            this.msg10_graph_linear.ZoomRectangleCursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.msg10_graph_linear.ZoomVerticalCursor = System.Windows.Forms.Cursors.SizeNS;
            // 
            // graphic_linear_title
            // 
            this.graphic_linear_title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphic_linear_title.Location = new System.Drawing.Point(0, 0);
            this.graphic_linear_title.Margin = new System.Windows.Forms.Padding(0);
            this.graphic_linear_title.Name = "graphic_linear_title";
            this.graphic_linear_title.Size = new System.Drawing.Size(771, 20);
            this.graphic_linear_title.TabIndex = 53;
            // 
            // layout_down
            // 
            this.layout_down.ColumnCount = 3;
            this.layout_down.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.layout_down.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this.layout_down.Controls.Add(this.layout_down_graph, 1, 0);
            this.layout_down.Controls.Add(this.layout_down_param_left, 0, 0);
            this.layout_down.Controls.Add(this.layout_down_param_right, 2, 0);
            this.layout_down.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_down.Location = new System.Drawing.Point(10, 267);
            this.layout_down.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down.Name = "layout_down";
            this.layout_down.RowCount = 1;
            this.layout_down.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 311F));
            this.layout_down.Size = new System.Drawing.Size(999, 311);
            this.layout_down.TabIndex = 1;
            // 
            // layout_down_graph
            // 
            this.layout_down_graph.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_down_graph.ColumnCount = 2;
            this.layout_down_graph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_down_graph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout_down_graph.Controls.Add(this.msg10_graph_bar_right, 1, 1);
            this.layout_down_graph.Controls.Add(this.graphic_bar_title_right, 1, 0);
            this.layout_down_graph.Controls.Add(this.msg10_graph_bar_left, 0, 1);
            this.layout_down_graph.Controls.Add(this.graphic_bar_title_left, 0, 0);
            this.layout_down_graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_down_graph.Location = new System.Drawing.Point(225, 0);
            this.layout_down_graph.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down_graph.Name = "layout_down_graph";
            this.layout_down_graph.RowCount = 2;
            this.layout_down_graph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_graph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down_graph.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_graph.Size = new System.Drawing.Size(549, 311);
            this.layout_down_graph.TabIndex = 3;
            // 
            // msg10_graph_bar_right
            // 
            this.msg10_graph_bar_right.BackColor = System.Drawing.Color.DarkRed;
            this.msg10_graph_bar_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msg10_graph_bar_right.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msg10_graph_bar_right.Location = new System.Drawing.Point(275, 22);
            this.msg10_graph_bar_right.Margin = new System.Windows.Forms.Padding(0);
            this.msg10_graph_bar_right.Name = "msg10_graph_bar_right";
            this.msg10_graph_bar_right.PanCursor = System.Windows.Forms.Cursors.Hand;
            this.msg10_graph_bar_right.Size = new System.Drawing.Size(273, 288);
            this.msg10_graph_bar_right.TabIndex = 56;
            this.msg10_graph_bar_right.Text = "plotView1";
            this.msg10_graph_bar_right.ZoomHorizontalCursor = System.Windows.Forms.Cursors.SizeWE;
            this.msg10_graph_bar_right.ZoomRectangleCursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.msg10_graph_bar_right.ZoomVerticalCursor = System.Windows.Forms.Cursors.SizeNS;
            // 
            // graphic_bar_title_right
            // 
            this.graphic_bar_title_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphic_bar_title_right.Location = new System.Drawing.Point(275, 1);
            this.graphic_bar_title_right.Margin = new System.Windows.Forms.Padding(0);
            this.graphic_bar_title_right.Name = "graphic_bar_title_right";
            this.graphic_bar_title_right.Size = new System.Drawing.Size(273, 20);
            this.graphic_bar_title_right.TabIndex = 55;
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
            this.msg10_graph_bar_left.Size = new System.Drawing.Size(273, 288);
            this.msg10_graph_bar_left.TabIndex = 54;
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
            this.graphic_bar_title_left.Size = new System.Drawing.Size(273, 20);
            this.graphic_bar_title_left.TabIndex = 53;
            // 
            // layout_down_param_left
            // 
            this.layout_down_param_left.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_down_param_left.ColumnCount = 1;
            this.layout_down_param_left.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down_param_left.Controls.Add(this.param_pedal_smoothness_left, 0, 3);
            this.layout_down_param_left.Controls.Add(this.param_torque_effectiveness_left, 0, 2);
            this.layout_down_param_left.Controls.Add(this.param_title_down_left, 0, 0);
            this.layout_down_param_left.Controls.Add(this.param_balance_left, 0, 1);
            this.layout_down_param_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_down_param_left.Location = new System.Drawing.Point(0, 0);
            this.layout_down_param_left.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down_param_left.Name = "layout_down_param_left";
            this.layout_down_param_left.RowCount = 4;
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_param_left.Size = new System.Drawing.Size(225, 311);
            this.layout_down_param_left.TabIndex = 1;
            // 
            // param_pedal_smoothness_left
            // 
            this.param_pedal_smoothness_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_pedal_smoothness_left.Location = new System.Drawing.Point(1, 214);
            this.param_pedal_smoothness_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_pedal_smoothness_left.Name = "param_pedal_smoothness_left";
            this.param_pedal_smoothness_left.Size = new System.Drawing.Size(223, 96);
            this.param_pedal_smoothness_left.TabIndex = 56;
            // 
            // param_torque_effectiveness_left
            // 
            this.param_torque_effectiveness_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_torque_effectiveness_left.Location = new System.Drawing.Point(1, 118);
            this.param_torque_effectiveness_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_torque_effectiveness_left.Name = "param_torque_effectiveness_left";
            this.param_torque_effectiveness_left.Size = new System.Drawing.Size(223, 95);
            this.param_torque_effectiveness_left.TabIndex = 55;
            // 
            // param_title_down_left
            // 
            this.param_title_down_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_title_down_left.Location = new System.Drawing.Point(1, 1);
            this.param_title_down_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_title_down_left.Name = "param_title_down_left";
            this.param_title_down_left.Size = new System.Drawing.Size(223, 20);
            this.param_title_down_left.TabIndex = 53;
            // 
            // param_balance_left
            // 
            this.param_balance_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_balance_left.Location = new System.Drawing.Point(1, 22);
            this.param_balance_left.Margin = new System.Windows.Forms.Padding(0);
            this.param_balance_left.Name = "param_balance_left";
            this.param_balance_left.Size = new System.Drawing.Size(223, 95);
            this.param_balance_left.TabIndex = 54;
            // 
            // layout_down_param_right
            // 
            this.layout_down_param_right.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_down_param_right.ColumnCount = 1;
            this.layout_down_param_right.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down_param_right.Controls.Add(this.param_title_down_right, 0, 0);
            this.layout_down_param_right.Controls.Add(this.param_balance_right, 0, 1);
            this.layout_down_param_right.Controls.Add(this.param_torque_effectiveness_right, 0, 2);
            this.layout_down_param_right.Controls.Add(this.param_pedal_smoothness_right, 0, 3);
            this.layout_down_param_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_down_param_right.Location = new System.Drawing.Point(774, 0);
            this.layout_down_param_right.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down_param_right.Name = "layout_down_param_right";
            this.layout_down_param_right.RowCount = 4;
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_param_right.Size = new System.Drawing.Size(225, 311);
            this.layout_down_param_right.TabIndex = 2;
            // 
            // param_title_down_right
            // 
            this.param_title_down_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_title_down_right.Location = new System.Drawing.Point(1, 1);
            this.param_title_down_right.Margin = new System.Windows.Forms.Padding(0);
            this.param_title_down_right.Name = "param_title_down_right";
            this.param_title_down_right.Size = new System.Drawing.Size(223, 20);
            this.param_title_down_right.TabIndex = 0;
            // 
            // param_balance_right
            // 
            this.param_balance_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_balance_right.Location = new System.Drawing.Point(1, 22);
            this.param_balance_right.Margin = new System.Windows.Forms.Padding(0);
            this.param_balance_right.Name = "param_balance_right";
            this.param_balance_right.Size = new System.Drawing.Size(223, 95);
            this.param_balance_right.TabIndex = 1;
            // 
            // param_torque_effectiveness_right
            // 
            this.param_torque_effectiveness_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_torque_effectiveness_right.Location = new System.Drawing.Point(1, 118);
            this.param_torque_effectiveness_right.Margin = new System.Windows.Forms.Padding(0);
            this.param_torque_effectiveness_right.Name = "param_torque_effectiveness_right";
            this.param_torque_effectiveness_right.Size = new System.Drawing.Size(223, 95);
            this.param_torque_effectiveness_right.TabIndex = 2;
            // 
            // param_pedal_smoothness_right
            // 
            this.param_pedal_smoothness_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_pedal_smoothness_right.Location = new System.Drawing.Point(1, 214);
            this.param_pedal_smoothness_right.Margin = new System.Windows.Forms.Padding(0);
            this.param_pedal_smoothness_right.Name = "param_pedal_smoothness_right";
            this.param_pedal_smoothness_right.Size = new System.Drawing.Size(223, 96);
            this.param_pedal_smoothness_right.TabIndex = 3;
            // 
            // layout_btn
            // 
            this.layout_btn.ColumnCount = 3;
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 112F));
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 112F));
            this.layout_btn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_btn.Controls.Add(this.param_oca, 2, 0);
            this.layout_btn.Controls.Add(this.panelBorderColor2, 1, 0);
            this.layout_btn.Controls.Add(this.panelBorderColor1, 0, 0);
            this.layout_btn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_btn.Location = new System.Drawing.Point(10, 0);
            this.layout_btn.Margin = new System.Windows.Forms.Padding(0);
            this.layout_btn.Name = "layout_btn";
            this.layout_btn.RowCount = 1;
            this.layout_btn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_btn.Size = new System.Drawing.Size(999, 30);
            this.layout_btn.TabIndex = 2;
            // 
            // param_oca
            // 
            this.param_oca.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_oca.Location = new System.Drawing.Point(224, 0);
            this.param_oca.Margin = new System.Windows.Forms.Padding(0);
            this.param_oca.Name = "param_oca";
            this.param_oca.Size = new System.Drawing.Size(775, 30);
            this.param_oca.TabIndex = 55;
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
            this.panelBorderColor2.Size = new System.Drawing.Size(112, 30);
            this.panelBorderColor2.TabIndex = 2;
            // 
            // btn_export_training_to_fit
            // 
            this.btn_export_training_to_fit.BackColor = System.Drawing.Color.Transparent;
            this.btn_export_training_to_fit.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_export_training_to_fit.BackColor_None = System.Drawing.Color.White;
            this.btn_export_training_to_fit.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_export_training_to_fit.BorderSize_ = 0;
            this.btn_export_training_to_fit.ButtonStyle = ButtonFlat.Style.TextAndImage;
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
            this.btn_export_training_to_fit.Size = new System.Drawing.Size(112, 30);
            this.btn_export_training_to_fit.TabIndex = 45;
            this.btn_export_training_to_fit.Text_ = "EXPORT FIT";
            this.btn_export_training_to_fit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_export_training_to_fit.Click += new System.EventHandler(this.btn_export_training_to_fit_Click);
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
            this.panelBorderColor1.TabIndex = 1;
            // 
            // btn_record_training
            // 
            this.btn_record_training.BackColor = System.Drawing.Color.Transparent;
            this.btn_record_training.BackColor_Hover = System.Drawing.Color.Gray;
            this.btn_record_training.BackColor_None = System.Drawing.Color.White;
            this.btn_record_training.BackColor_Pressed = System.Drawing.Color.DarkRed;
            this.btn_record_training.BorderSize_ = 0;
            this.btn_record_training.ButtonStyle = ButtonFlat.Style.TextAndImage;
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
            // frm_basic_training_2INpower
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_back);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "frm_basic_training_2INpower";
            this.Size = new System.Drawing.Size(1019, 626);
            this.Load += new System.EventHandler(this.frm_basic_training_Load);
            this.Controls.SetChildIndex(this.pn_back, 0);
            this.pn_back.ResumeLayout(false);
            this.pn_main.ResumeLayout(false);
            this.layout_main.ResumeLayout(false);
            this.panel_btn_commands_not_used.ResumeLayout(false);
            this.panel_btn_commands_not_used.PerformLayout();
            this.layout_up.ResumeLayout(false);
            this.layout_up_param_left.ResumeLayout(false);
            this.layout_up_graph.ResumeLayout(false);
            this.layout_down.ResumeLayout(false);
            this.layout_down_graph.ResumeLayout(false);
            this.layout_down_param_left.ResumeLayout(false);
            this.layout_down_param_right.ResumeLayout(false);
            this.layout_btn.ResumeLayout(false);
            this.panelBorderColor2.ResumeLayout(false);
            this.panelBorderColor1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
