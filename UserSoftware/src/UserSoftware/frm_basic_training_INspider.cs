/*
 * Live power-meter training screen: incoming ANT messages of two kinds are merged into one rolling
 * list of MSG_DATA samples. One kind carries power, cadence and balance; the other carries torque
 * effectiveness, smoothness and OCA. Gaps in the update event count are filled by linear
 * interpolation, and each sample feeds running sums, the graphs and, while recording, one row of a
 * semicolon-separated CSV log. A 250 ms timer turns the latest sample and the sums into displayed
 * instantaneous and average values, while IPanelAntMsg_UpdateData redraws the plots. ResetData
 * creates the sample list and plot models the handler writes into, so it must run first; it runs
 * on show, on ANT connect and at each recording start. Stopping a recording closes the CSV and can
 * convert it to a FIT activity, and the export button converts any CSV whose header matches the
 * current field names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using Ixrora.SupportLib;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.SupportLib.WindowsForms;
using System.ComponentModel;
using Dynastream.Fit;
using Support;
using TestSoftware;

namespace UserSoftware
{
    public class frm_basic_training_INspider : usercontrol_menu, IPanelMain, IPanelAntMsg
    {
        /// <summary>
        /// Set by the Load event; every IPanelMain and IPanelAntMsg entry point returns at once
        /// while it is false, so calls arriving before the control is loaded do nothing.
        /// </summary>
        private bool m_form_loaded;
        /// <summary>
        /// True between IPanelMain_Show and IPanelMain_Hide; IPanelAntMsg_AntConnected changes the
        /// ANT rate only while this is set.
        /// </summary>
        private bool m_form_showed;
        private CfgDataMgr.Cfg_Basic_Training_Data m_cfg_data = null;

        /// <summary>
        /// Gate checked by the message handler and by the plot refresh; ResetData sets it back to
        /// true.
        /// </summary>
        private bool m_refresh_graph = true;
        private string PARAM_TIME_NAME;
        private string PARAM_TIME_UNIT;
        /// <summary>
        /// Names and units filled by ApplyLanguage. The names hold the raw parameter names, which
        /// are also the keys passed to CDataConversionMgr.ConvertToUser; they are passed through
        /// ApplyLanguage only when shown.
        /// </summary>
        private string m_msg10_power_name = "";
        private string m_msg10_power_unit = "";
        private string m_msg10_cadence_name = "";
        private string m_msg10_cadence_unit = "";
        private string m_msg13_oca_name = "";
        private string m_msg13_oca_unit = "";
        private System.Drawing.Color m_timer_backcolor = Color.LightGray;
        /// <summary>
        /// Power and cadence each use an opaque line color, plus the same RGB at alpha 64 for the
        /// area filled under the curve.
        /// </summary>
        private System.Drawing.Color m_power_backcolor = System.Drawing.Color.FromArgb(255, 134, 173, 0);
        private System.Drawing.Color m_power_fillcolor = System.Drawing.Color.FromArgb(64, 134, 173, 0);
        private System.Drawing.Color m_cadence_backcolor = System.Drawing.Color.FromArgb(255, 250, 174, 2);
        private System.Drawing.Color m_cadence_fillcolor = System.Drawing.Color.FromArgb(64, 250, 174, 2);
        private System.Drawing.Color m_balance_backcolor = System.Drawing.Color.FromArgb(128, 127, 24, 231);  
        private System.Drawing.Color m_torque_effectiveness_backcolor = System.Drawing.Color.FromArgb(192, 255, 146, 239);
        private System.Drawing.Color m_pedal_smoothness_backcolor = System.Drawing.Color.FromArgb(192, 210, 145, 245);

        /// <summary>
        /// The message whose receive time is time zero for every sample since the last ResetData.
        /// </summary>
        private ANT_MSG m_first_ant_msg = null;
        /// <summary>
        /// Latest accepted message; together with m_first_ant_msg and m_num_cycles it gives the
        /// rate shown in lbl_rate.
        /// </summary>
        private ANT_MSG m_last_ant_msg = null;
        private int m_num_cycles = 0;

        /// <summary>
        /// One merged sample, holding the latest values of both message kinds at one update event
        /// count, with time in seconds since m_first_ant_msg. Fields of the kind that did not
        /// arrive are carried over from the previous sample by the copy constructor.
        /// </summary>
        private class MSG_DATA
        {
            public MSG_DATA()
            {
                this.time_received_sec = 0;
                this.update_event_count = 0;
                this.msg10_instantaneous_cadence_rpm = 0.0;
                this.msg10_instantaneous_power_w = 0.0;
                // The right pedal share starts at 50, so the balance bars show an even split until
                // a power message supplies a real value.
                this.msg10_right_pedal_power_perc = 50.0;
                this.msg13_left_torque_effectiveness_perc = 0.0;
                this.msg13_right_torque_effectiveness_perc = 0.0;
                this.msg13_left_pedal_smoothness_perc = 0.0;
                this.msg13_right_pedal_smoothness_perc = 0.0;
                this.msg13_oca_deg = 0.0;
            }

            /// <summary>
            /// Field-by-field copy used to start a new sample from the previous one, so a message
            /// of one kind keeps the last known values of the other kind.
            /// </summary>
            public MSG_DATA(MSG_DATA copy_from)
            {
                this.time_received_sec = copy_from.time_received_sec;
                this.update_event_count = copy_from.update_event_count;
                this.msg10_instantaneous_cadence_rpm = copy_from.msg10_instantaneous_cadence_rpm;
                this.msg10_instantaneous_power_w = copy_from.msg10_instantaneous_power_w;
                this.msg10_right_pedal_power_perc = copy_from.msg10_right_pedal_power_perc;
                this.msg13_left_torque_effectiveness_perc = copy_from.msg13_left_torque_effectiveness_perc;
                this.msg13_right_torque_effectiveness_perc = copy_from.msg13_right_torque_effectiveness_perc;
                this.msg13_left_pedal_smoothness_perc = copy_from.msg13_left_pedal_smoothness_perc;
                this.msg13_right_pedal_smoothness_perc = copy_from.msg13_right_pedal_smoothness_perc;
                this.msg13_oca_deg = copy_from.msg13_oca_deg;
            }

            /// <summary>
            /// Returns the sample at update_event_count on the straight line from this sample to
            /// msg_data_to. The same fraction, (update_event_count - this count) / (to count - this
            /// count), is applied to the time and to every value. Example: from count 5 at 1.0 s
            /// and 200 W to count 8 at 1.75 s and 260 W, count 6 gives a fraction of 1/3, so 1.25 s
            /// and 220 W. The handler calls it only when the gap is at least 2, so the divisor is
            /// not zero there.
            /// </summary>
            public MSG_DATA Interpolate(MSG_DATA msg_data_to, long update_event_count)
            {
                long tot_update_event_count = msg_data_to.update_event_count - this.update_event_count;
                long curr_update_event_count = update_event_count - this.update_event_count; 

                MSG_DATA interpolate_msg = new MSG_DATA();
                interpolate_msg.update_event_count = update_event_count;

                double start = 0, total = 0;

                start = this.time_received_sec;
                total = msg_data_to.time_received_sec - start;
                interpolate_msg.time_received_sec = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg10_instantaneous_cadence_rpm;
                total = msg_data_to.msg10_instantaneous_cadence_rpm - start;
                interpolate_msg.msg10_instantaneous_cadence_rpm = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg10_instantaneous_power_w;
                total = msg_data_to.msg10_instantaneous_power_w - start;
                interpolate_msg.msg10_instantaneous_power_w = start + ((total * curr_update_event_count) / tot_update_event_count);
  
                start = this.msg10_right_pedal_power_perc;
                total = msg_data_to.msg10_right_pedal_power_perc - start;
                interpolate_msg.msg10_right_pedal_power_perc = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg13_left_torque_effectiveness_perc;
                total = msg_data_to.msg13_left_torque_effectiveness_perc - start;
                interpolate_msg.msg13_left_torque_effectiveness_perc = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg13_right_torque_effectiveness_perc;
                total = msg_data_to.msg13_right_torque_effectiveness_perc - start;
                interpolate_msg.msg13_right_torque_effectiveness_perc = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg13_left_pedal_smoothness_perc;
                total = msg_data_to.msg13_left_pedal_smoothness_perc - start;
                interpolate_msg.msg13_left_pedal_smoothness_perc = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg13_right_pedal_smoothness_perc;
                total = msg_data_to.msg13_right_pedal_smoothness_perc - start;
                interpolate_msg.msg13_right_pedal_smoothness_perc = start + ((total * curr_update_event_count) / tot_update_event_count);

                start = this.msg13_oca_deg;
                total = msg_data_to.msg13_oca_deg - start;
                interpolate_msg.msg13_oca_deg = start + ((total * curr_update_event_count) / tot_update_event_count);
              
                return interpolate_msg;
            }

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
        }
        /// <summary>
        /// Rolling sample list, created by ResetData and trimmed by the handler to about 101
        /// seconds. Its last entry is the current state, read by the timer and copied by the next
        /// message.
        /// </summary>
        private List<MSG_DATA> m_list_msg;
        /// <summary>
        /// Divisors for the averages. The handler increments both counts for every sample,
        /// interpolated or real, whichever message kind produced it, so each average runs over all
        /// samples, carried-over values included.
        /// </summary>
        private int m_msg10_count;
        /// <summary>
        /// Validity flags start true in ResetData and latch false on the first message that reports
        /// the value invalid. They stay false until the next reset and blank both the display and
        /// the CSV column.
        /// </summary>
        private bool m_right_pedal_power_is_valid;
        /// <summary>
        /// Accumulated power of the first power message since the reset; m_power_total_w is each
        /// later accumulated value minus this baseline.
        /// </summary>
        private double? m_first_msg10_accumulated_power_w;
        private double m_power_total_w;
        /// <summary>
        /// Each measured value has three fields: the instantaneous value the timer copies from the
        /// last sample (NaN when there is none), the average the timer computes, and the running
        /// sum the handler adds to.
        /// </summary>
        private double m_power_inst_w;
        private double m_power_inst_w_avg;
        private double m_power_inst_w_avg_total;
        private double m_cadence_rpm;
        private double m_cadence_rpm_avg;
        private double m_cadence_rpm_avg_total;
        private double m_right_pedal_power_perc;
        private double m_right_pedal_power_perc_avg;
        private double m_right_pedal_power_perc_avg_total;
        private int m_msg13_count;
        private bool m_left_torque_effectiveness_perc_is_valid;
        private bool m_right_torque_effectiveness_perc_is_valid;
        private bool m_pedal_smoothness_is_combined;
        private bool m_left_pedal_smoothness_perc_is_valid;
        private bool m_right_pedal_smoothness_perc_is_valid;
        private bool m_oca_deg_is_valid;
        private double m_left_torque_effectiveness_perc;
        private double m_left_torque_effectiveness_perc_avg;
        private double m_left_torque_effectiveness_perc_avg_total;
        public double m_right_torque_effectiveness_perc;
        private double m_right_torque_effectiveness_perc_avg;
        private double m_right_torque_effectiveness_perc_avg_total;
        private double m_left_pedal_smoothness_perc;
        private double m_left_pedal_smoothness_perc_avg;
        private double m_left_pedal_smoothness_perc_avg_total;
        private double m_right_pedal_smoothness_perc;
        private double m_right_pedal_smoothness_perc_avg;
        private double m_right_pedal_smoothness_perc_avg_total;
        private double m_oca_deg;
        private double m_oca_deg_avg;
        private double m_oca_deg_avg_total;

        // <<<<< Screen Controls

        private const int GRAPH_MAX_POINTS = 200;

        /// <summary>
        /// Folder name under the product folder in My Documents where CSV logs are proposed and
        /// looked for.
        /// </summary>
        private string LOG_DIRECTORY;
        private CsvFileWriter m_log_file;
        /// <summary>
        /// Separator shared by the CSV writer and reader. Numbers are formatted and parsed with the
        /// current culture, so a semicolon keeps fields apart even where the decimal mark is a
        /// comma.
        /// </summary>
        private const char LOG_FILE_FIELD_SEPARATOR = ';';
        /// <summary>
        /// Header names written by Training_Start and compared exactly by Training_SaveToFit, so
        /// changing how ApplyLanguage builds them makes older logs fail the export check.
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
        /// Tag values of the record button that tell which action the next click performs; the text
        /// shown on the button comes from MsgLocale instead.
        /// </summary>
        private const string BTN_START = "START";
        private const string BTN_STOP = "STOP";

        // >>>>> Screen Controls

        private IContainer components;
        /// <summary>
        /// Ticks every 250 ms while the panel is shown and drives refresh_timer_Tick.
        /// </summary>
        private Timer refresh_timer;
        private Panel pn_back;
        private Panel pn_main;
        private TableLayoutPanel layout_main;
        private TableLayoutPanel layout_down;
        private TableLayoutPanel layout_btn;
        private TableLayoutPanel layout_up;
        private TableLayoutPanel layout_up_param_left;
        private TableLayoutPanel layout_down_param_left;
        private TableLayoutPanel layout_down_param_right;
        private TableLayoutPanel layout_up_graph;
        private TableLayoutPanel layout_down_graph;
        private Label lbl_rate;
        private Panel panel_btn_commands_not_used;
        private CheckBoxColor chk_training_to_fit;
        private cntrl_panel_value param_title_up;
        private cntrl_panel_blind_panel graphic_linear_title;
        private cntrl_panel_timer param_timer;
        private cntrl_panel_value param_power;
        private cntrl_panel_value param_cadence;
        private cntrl_panel_value param_title_down_left;
        private cntrl_panel_value param_balance_left;
        private cntrl_panel_value_right param_title_down_right;
        private cntrl_panel_value_right param_balance_right;
        private cntrl_panel_blind_panel graphic_bar_title_left;
        private OxyPlot.WindowsForms.PlotView msg10_graph_linear;
        private OxyPlot.WindowsForms.PlotView msg10_graph_bar_left;
        private cntrl_panel_oca param_oca;
        private PanelBorderColor panelBorderColor2;
        private ButtonFlat btn_export_training_to_fit;
        private PanelBorderColor panelBorderColor1;
        private ButtonFlat btn_record_training;
        private OxyPlot.WindowsForms.PlotView msg10_graph_bar_right;
        private cntrl_panel_blind_panel graphic_bar_title_right;

        /// <summary>
        /// Fills parameter names, units, panel captions and CSV header names, looking units up in
        /// CPWRMeasMgr by parameter name. Captions pass the name through ApplyLanguage and put each
        /// word on its own line. The time, power, cadence and OCA log headers also go through
        /// ApplyLanguage, while the balance, torque and smoothness headers keep the raw names. It
        /// runs in the constructor and again in each ResetData, so a change of language or unit
        /// reaches the labels and the next log header.
        /// </summary>
        private void ApplyLanguage()
        {
            btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_start_record_training;
            btn_export_training_to_fit.Text_ = MsgLocale.frm_basic_training_btn_export_training_to_fit;

            //
            //
            //

            PARAM_TIME_NAME = "Time";
            PARAM_TIME_UNIT = "sec";

            //

            string param_name;
            string param_unit;

            //

            param_name = "Power";
            param_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_name);
            m_msg10_power_name = param_name;
            m_msg10_power_unit = param_unit;

            param_name = "Cadence";
            param_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_name);
            m_msg10_cadence_name = param_name;
            m_msg10_cadence_unit = param_unit;

            param_name = "OCA";
            param_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_name);
            m_msg13_oca_name = param_name;
            m_msg13_oca_unit = param_unit;

            string param_balance_left_name = "Balance Left";
            string param_balance_left_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_balance_left_name);

            string param_balance_right_name = "Balance Right";
            string param_balance_right_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_balance_right_name);

            string param_torque_effectiveness_left_name = "Torque Effectiveness Left";
            string param_torque_effectiveness_left_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_torque_effectiveness_left_name);

            string param_torque_effectiveness_right_name = "Torque Effectiveness Right";
            string param_torque_effectiveness_right_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_torque_effectiveness_right_name);

            string param_pedal_smoothness_left_name = "Pedal Smoothness Left";
            string param_pedal_smoothness_left_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_pedal_smoothness_left_name);

            string param_pedal_smoothness_right_name = "Pedal Smoothness Right";
            string param_pedal_smoothness_right_unit = CPWRMeasMgr.Instance.GetUnitFromName(param_pedal_smoothness_right_name);

            //

            param_timer.ICntrPanel_GetLabel(param_timer.COL_NAME, 0).Text = ApplyLanguage(PARAM_TIME_NAME).Replace(" ", "\n") + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";

            param_power.ICntrPanel_GetLabel(param_power.COL_COLOR, 0).BackColor = m_power_backcolor;
            param_power.ICntrPanel_GetLabel(param_power.COL_NAME, 0).Text = ApplyLanguage(m_msg10_power_name).Replace(" ", "\n") + " (" + ApplyLanguage(m_msg10_power_unit) + ")";

            param_cadence.ICntrPanel_GetLabel(param_cadence.COL_COLOR, 0).BackColor = m_cadence_backcolor;
            param_cadence.ICntrPanel_GetLabel(param_cadence.COL_NAME, 0).Text = ApplyLanguage(m_msg10_cadence_name).Replace(" ", "\n") + " (" + ApplyLanguage(m_msg10_cadence_unit) + ")";
    
            param_balance_left.ICntrPanel_GetLabel(param_balance_left.COL_COLOR, 0).BackColor = m_balance_backcolor;
            param_balance_left.ICntrPanel_GetLabel(param_balance_left.COL_NAME, 0).Text = ApplyLanguage(param_balance_left_name).Replace(" ", "\n") + " (" + ApplyLanguage(param_balance_left_unit) + ")";

            param_balance_right.ICntrPanel_GetLabel(param_balance_right.COL_COLOR, 0).BackColor = m_balance_backcolor;
            param_balance_right.ICntrPanel_GetLabel(param_balance_right.COL_NAME, 0).Text = ApplyLanguage(param_balance_right_name).Replace(" ", "\n") + " (" + ApplyLanguage(param_balance_right_unit) + ")";

            //

            LOG_DIRECTORY = MsgLocale.frm_basic_training_LOG_DIRECTORY;
            LOG_FIELD_TIME = ApplyLanguage(PARAM_TIME_NAME) + "(" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            LOG_FIELD_POWER = ApplyLanguage(m_msg10_power_name) + "(" + ApplyLanguage(m_msg10_power_unit) + ")";
            LOG_FIELD_CADENCE = ApplyLanguage(m_msg10_cadence_name) + "(" + ApplyLanguage(m_msg10_cadence_unit) + ")";
            LOG_FIELD_BALANCE_LEFT = param_balance_left_name + "(" + param_balance_left_unit + ")";
            LOG_FIELD_BALANCE_RIGHT = param_balance_right_name + "(" + param_balance_right_unit + ")";
            LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT = param_torque_effectiveness_left_name + "(" + param_torque_effectiveness_left_unit + ")";
            LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT = param_torque_effectiveness_right_name + "(" + param_torque_effectiveness_right_unit + ")";
            LOG_FIELD_PEDAL_SMOOTHNESS_LEFT = param_pedal_smoothness_left_name + "(" + param_pedal_smoothness_left_unit + ")";
            LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT = param_pedal_smoothness_right_name + "(" + param_pedal_smoothness_right_unit + ")";
            LOG_FIELD_OCA = ApplyLanguage(m_msg13_oca_name) + "(" + ApplyLanguage(m_msg13_oca_unit) + ")";
        }

        /// <summary>
        /// Builds the controls, applies texts and theme colors, and styles the plots and
        /// sub-panels. The sample list and the plot models are left to ResetData.
        /// </summary>
        public frm_basic_training_INspider()
        {
            // Must come first, since every later step addresses controls created here.
            InitializeComponent();

            ApplyLanguage();

            CTheme.FixColors(this);
            AppTheme.Instance.FixColors_White(pn_back);

            // PANELS : main menu

            MainMenu_Initialize();

            //

            msg10_graph_linear.BackColor = AppTheme.GraphicBackColor;
            msg10_graph_linear.ForeColor = Color.Black;

            msg10_graph_bar_left.BackColor = AppTheme.GraphicBackColor;
            msg10_graph_bar_left.ForeColor = Color.Black;

            msg10_graph_bar_right.BackColor = AppTheme.GraphicBackColor;
            msg10_graph_bar_right.ForeColor = Color.Black;

            //

            List<TableLayoutPanel> tlps = new List<TableLayoutPanel>();
            tlps.Add(layout_btn);
            foreach (var tlp in tlps)
            {
                int rc = tlp.RowCount;

                for (int c = 0, nc = tlp.ColumnCount; c < nc; c++)
                {
                    for (int r = 0; r < rc; r++)
                    {
                        Control ctrl = tlp.GetControlFromPosition(c, r);
                        if (ctrl != null)
                        {
                            ctrl.BackColor = AppTheme.GroupBox1BackColor;
                            ctrl.ForeColor = AppTheme.GroupBox1ForeColor_Grayed;
                        }

                        if (ctrl is LabelBorderColor)
                        {
                            (ctrl as LabelBorderColor).BorderBottomColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (ctrl as LabelBorderColor).BorderLeftColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (ctrl as LabelBorderColor).BorderRightColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                            (ctrl as LabelBorderColor).BorderTopColor_ = AppTheme.GroupBox1ForeColor_Grayed;
                        }
                    }
                }
            }

            param_oca.SetDefaultColor();

            //

            List<ButtonFlat> btns = new List<ButtonFlat>();
            btns.Add(btn_record_training);
            btns.Add(btn_export_training_to_fit);
            foreach (var btn in btns)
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

            //
            //
            //

            tlps = new List<TableLayoutPanel>();
            tlps.Add(param_title_up.GetTableLayoutPanel);
            tlps.Add(param_title_down_left.GetTableLayoutPanel);
            tlps.Add(param_title_down_right.GetTableLayoutPanel);
            tlps.Add(graphic_linear_title.GetTableLayoutPanel);
            tlps.Add(graphic_bar_title_left.GetTableLayoutPanel);
            tlps.Add(graphic_bar_title_right.GetTableLayoutPanel);
            foreach (var tlp in tlps)
            {
                int rc = tlp.RowCount;

                for (int c = 0, nc = tlp.ColumnCount; c < nc; c++)
                {
                    for (int r = 0; r < rc; r++)
                    {
                        Control ctrl = tlp.GetControlFromPosition(c, r);
                        if (ctrl != null)
                        {
                            ctrl.BackColor = AppTheme.GroupBox1BackColor;
                            ctrl.ForeColor = AppTheme.GroupBox1ForeColor;
                        }

                        if (ctrl is LabelBorderColor)
                        {
                            (ctrl as LabelBorderColor).BorderBottomColor_ = AppTheme.BackColor_White;
                            (ctrl as LabelBorderColor).BorderLeftColor_ = AppTheme.BackColor_White;
                            (ctrl as LabelBorderColor).BorderRightColor_ = AppTheme.BackColor_White;
                            (ctrl as LabelBorderColor).BorderTopColor_ = AppTheme.BackColor_White;
                        }
                    }
                }
            }

            //

            List<ICntrPanel> cntrs = new List<ICntrPanel>();
            cntrs.Add(param_title_up);
            cntrs.Add(param_title_down_left);
            cntrs.Add(param_title_down_right);
            foreach (var cntr in cntrs)
            {
                if (cntr is cntrl_panel_value)
                {
                    cntrl_panel_value tmp = cntr as cntrl_panel_value;

                    tmp.ICntrPanel_GetLabel(tmp.COL_NAME, 0).Text = MsgLocale.frm_basic_training_param_title_COL_NAME;
                    tmp.ICntrPanel_GetLabel(tmp.COL_VAL_INST, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_INST;
                    tmp.ICntrPanel_GetLabel(tmp.COL_VAL_AVG, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_AVG;
                }
                else
                if (cntr is cntrl_panel_value_right)
                {
                    cntrl_panel_value_right tmp = cntr as cntrl_panel_value_right;

                    tmp.ICntrPanel_GetLabel(tmp.COL_NAME, 0).Text = MsgLocale.frm_basic_training_param_title_COL_NAME;
                    tmp.ICntrPanel_GetLabel(tmp.COL_VAL_INST, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_INST;
                    tmp.ICntrPanel_GetLabel(tmp.COL_VAL_AVG, 0).Text = MsgLocale.frm_basic_training_param_title_COL_VAL_AVG;
                }
            }

            //
            //
            //

            tlps = new List<TableLayoutPanel>();
            tlps.Add(param_timer.GetTableLayoutPanel);
            tlps.Add(param_power.GetTableLayoutPanel);
            tlps.Add(param_cadence.GetTableLayoutPanel);
            tlps.Add(param_balance_right.GetTableLayoutPanel);
            tlps.Add(param_balance_left.GetTableLayoutPanel);
            foreach (var tlp in tlps)
            {
                int rc = tlp.RowCount;

                for (int c = 0, nc = tlp.ColumnCount; c < nc; c++)
                {
                    for (int r = 0; r < rc; r++)
                    {
                        Control ctrl = tlp.GetControlFromPosition(c, r);
                        if (ctrl != null)
                        {
                            ctrl.BackColor = AppTheme.GroupBox2BackColor;
                            ctrl.ForeColor = CTheme.GetColorBrightness(ctrl.BackColor);
                        }

                        if (ctrl is LabelBorderColor)
                        {
                            (ctrl as LabelBorderColor).BorderBottomColor_ = AppTheme.BackColor_White;
                            (ctrl as LabelBorderColor).BorderLeftColor_ = AppTheme.BackColor_White;
                            (ctrl as LabelBorderColor).BorderRightColor_ = AppTheme.BackColor_White;
                            (ctrl as LabelBorderColor).BorderTopColor_ = AppTheme.BackColor_White;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entered each time this becomes the main panel. It selects the menu entry, sets the
        /// standard ANT rate, closes any recording still open, clears all data and starts the
        /// refresh timer, in that order, so the timer starts only after the reset.
        /// </summary>
        public void IPanelMain_Show()
        {
            if (m_form_loaded == false)
                return;

            MainMenu_SelectOption(CGlobal.CAPTION_BASIC_TRAINING_MODE);            
            MainMenu_Show();

            //
            //
            //

            param_oca.Initialize();
            // The configuration is read on every show, so changes made elsewhere take effect the
            // next time the panel opens.
            m_cfg_data = CfgDataMgr.Instance.CfgBasicTrainingData;

            //
            //
            //

            CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);
            // Also resets the record button when nothing was being recorded.
            Training_Halt();

            ResetData();

            refresh_timer.Enabled = true;
            m_form_showed = true;
        }

        /// <summary>
        /// Returns false to keep the panel when the user declines leaving during a recording. With
        /// no recording open, a loaded panel may always be hidden.
        /// </summary>
        public bool IPanelMain_QueryHide()
        {
            if (m_form_loaded == false)
                return false;

            if (m_log_file != null)
            {
                if (UserWindows.ShowQuestion_YesNo(MsgLocale.frm_basic_training_IPanelMain_QueryHide_question, MainForm.Instance, false) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A recording still open is closed, and converted to FIT if that option is checked, before
        /// the timer stops.
        /// </summary>
        public void IPanelMain_Hide()
        {
            if (m_form_loaded == false)
                return;

            if (m_log_file != null)
                Training_Halt();

            refresh_timer.Enabled = false;
            m_form_showed = false;
        }

        /// <summary>
        /// Every new connection starts from empty data, so time zero and the averages restart; the
        /// ANT rate is set only while this panel is shown.
        /// </summary>
        public void IPanelAntMsg_AntConnected()
        {
            if (m_form_loaded == false)
                return;

            if (m_form_showed == true)
                CConnectionStatusMgr.Instance.Ant_SetRate(CGlobal.PWR_FREQ_STANDARD);

            ResetData();
        }

        /// <summary>
        /// A lost connection ends an open recording and tells the user; the data already collected
        /// stays on screen.
        /// </summary>
        public void IPanelAntMsg_AntDisconnected(bool signal_lost)
        {
            if (m_form_loaded == false)
                return;

            if (m_log_file != null)
            {
                Training_Halt();
                UserWindows.ShowToastNotification(MsgLocale.frm_basic_training_IPanelAntMsg_AntDisconnected_notification, CGlobal.NOTIFICATION_DURATION_LONG);
            }
        }

        /// <summary>
        /// Merges a power message (ANT_MSG_10) or a pedal-metrics message (ANT_MSG_13) into a new
        /// sample based on the previous one. Skipped update event counts are filled with
        /// interpolated samples, and every sample is added to the sums and graphs. Only the real
        /// sample is logged, and the list is trimmed at the end. Other message types are ignored.
        /// </summary>
        public void IPanelAntMsg_AntMsgHandler(ANT_MSG msg)
        {
            if (m_form_loaded == false)
                return;

            if (m_refresh_graph == false)
                return;
            
            if (msg is ANT_MSG_10 || msg is ANT_MSG_13)
            {
                MSG_DATA msg_data_to = null;
                MSG_DATA msg_data_from = null;

                // The first message after a reset fixes time zero.
                if (m_first_ant_msg == null)
                    m_first_ant_msg = msg;

                m_last_ant_msg = msg;

                // Starts from a copy of the last sample so fields this message kind does not carry
                // keep their last values; the very first sample starts from the defaults.
                if (m_list_msg.Count > 0)
                {
                    msg_data_from = m_list_msg[m_list_msg.Count - 1];
                    msg_data_to = new MSG_DATA(msg_data_from);
                }
                else
                {
                    msg_data_to = new MSG_DATA();
                }

                if (msg is ANT_MSG_10)
                {
                    ANT_MSG_10 msg10 = msg as ANT_MSG_10;

                    // Time is relative to the first message, so a power message received 2.5 s
                    // after it gets 2.5.
                    msg_data_to.time_received_sec = (msg10.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;
                    
                    msg_data_to.update_event_count = msg10.msg10_update_event_count;
                    msg_data_to.msg10_instantaneous_power_w = msg10.msg10_instantaneous_power_w;
                    msg_data_to.msg10_instantaneous_cadence_rpm = msg10.msg10_instantaneous_cadence_rpm;

                    msg_data_to.msg10_right_pedal_power_perc = msg10.msg10_pedal_power_perc;

                    // Latches the flag; a later valid message does not set it back.
                    if (msg10.msg10_pedal_power_is_valid == false)
                        m_right_pedal_power_is_valid = false;
 
                    // The first power message fixes the baseline, e.g. a first accumulated value
                    // of 1000 and a later one of 1450 give m_power_total_w = 450.
                    if (m_first_msg10_accumulated_power_w.HasValue == false)
                        m_first_msg10_accumulated_power_w = msg10.msg10_accumulated_power_w;

                    m_power_total_w = msg10.msg10_accumulated_power_w - m_first_msg10_accumulated_power_w.Value;
                }
                else
                {
                    ANT_MSG_13 msg13 = msg as ANT_MSG_13;

                    msg_data_to.time_received_sec = (msg13.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;

                    msg_data_to.update_event_count = msg13.msg13_update_event_count;

                    msg_data_to.msg13_left_torque_effectiveness_perc = msg13.msg13_left_torque_effectiveness_perc;
                    msg_data_to.msg13_right_torque_effectiveness_perc = msg13.msg13_right_torque_effectiveness_perc;

                    msg_data_to.msg13_left_pedal_smoothness_perc = msg13.msg13_left_pedal_smoothness_perc;
                    msg_data_to.msg13_right_pedal_smoothness_perc = msg13.msg13_right_pedal_smoothness_perc;

                    msg_data_to.msg13_oca_deg = msg13.msg13_oca_deg;

                    if (msg13.msg13_left_torque_effectiveness_perc_is_valid == false)
                        m_left_torque_effectiveness_perc_is_valid = false;
                    if (msg13.msg13_right_torque_effectiveness_perc_is_valid == false)
                        m_right_torque_effectiveness_perc_is_valid = false;

                    if (msg13.msg13_pedal_smoothness_is_combined == false)
                        m_pedal_smoothness_is_combined = false;
                    if (msg13.msg13_left_pedal_smoothness_perc_is_valid == false)
                        m_left_pedal_smoothness_perc_is_valid = false;
                    if (msg13.msg13_right_pedal_smoothness_perc_is_valid == false)
                        m_right_pedal_smoothness_perc_is_valid = false;

                    if (msg13.msg13_oca_deg_is_valid == false)
                        m_oca_deg_is_valid = false;
                }

                // repeat_msg is the step in update event count from the previous sample, and the
                // first sample counts as a step of 1. A step of 1 or less, including a repeated or
                // lower count, adds only the new sample.
                long repeat_msg = 0;
                if (m_list_msg.Count > 0)
                {
                    msg_data_from = m_list_msg[m_list_msg.Count - 1];
                    repeat_msg = msg_data_to.update_event_count - msg_data_from.update_event_count;
                }
                else
                {
                    repeat_msg = 1;
                }
                if (repeat_msg > 1)
                {
                    // Adds one interpolated sample for each skipped count, e.g. from count 10 to
                    // 13 the counts 11 and 12 are inserted before the real sample 13. These enter
                    // the averages and graphs like real samples but are not written to the CSV.
                    for (long repeat_msg_cntr = (msg_data_from.update_event_count + 1); repeat_msg_cntr < msg_data_to.update_event_count; repeat_msg_cntr++)
                    {
                        MSG_DATA interpolate_msg = msg_data_from.Interpolate(msg_data_to, repeat_msg_cntr);
                        m_list_msg.Add(interpolate_msg);

                        m_msg10_count += 1;
                        m_power_inst_w_avg_total += interpolate_msg.msg10_instantaneous_power_w;
                        m_cadence_rpm_avg_total += interpolate_msg.msg10_instantaneous_cadence_rpm;
                        m_right_pedal_power_perc_avg_total += interpolate_msg.msg10_right_pedal_power_perc;

                        m_msg13_count += 1;
                        m_left_torque_effectiveness_perc_avg_total += interpolate_msg.msg13_left_torque_effectiveness_perc;
                        m_right_torque_effectiveness_perc_avg_total += interpolate_msg.msg13_right_torque_effectiveness_perc;
                        m_left_pedal_smoothness_perc_avg_total += interpolate_msg.msg13_left_pedal_smoothness_perc;
                        m_right_pedal_smoothness_perc_avg_total += interpolate_msg.msg13_right_pedal_smoothness_perc;
                        m_oca_deg_avg_total += interpolate_msg.msg13_oca_deg;

                        Msg10AddValueToGraph(interpolate_msg);
                    }
                }

                //

                m_list_msg.Add(msg_data_to);

                // Both counts grow with each sample whichever message kind arrived, so they stay
                // equal.
                m_msg10_count += 1;
                m_power_inst_w_avg_total += msg_data_to.msg10_instantaneous_power_w;
                m_cadence_rpm_avg_total += msg_data_to.msg10_instantaneous_cadence_rpm;
                m_right_pedal_power_perc_avg_total += msg_data_to.msg10_right_pedal_power_perc;

                m_msg13_count += 1;
                m_left_torque_effectiveness_perc_avg_total += msg_data_to.msg13_left_torque_effectiveness_perc;
                m_right_torque_effectiveness_perc_avg_total += msg_data_to.msg13_right_torque_effectiveness_perc;
                m_left_pedal_smoothness_perc_avg_total += msg_data_to.msg13_left_pedal_smoothness_perc;
                m_right_pedal_smoothness_perc_avg_total += msg_data_to.msg13_right_pedal_smoothness_perc;
                m_oca_deg_avg_total += msg_data_to.msg13_oca_deg;

                Msg10AddValueToGraph(msg_data_to);

                // Only the real sample is logged, and only while a CSV is open.
                Training_AddValue(msg_data_to);             

                // Drops the oldest samples until the list spans at most 101 seconds, keeping at
                // least one. E.g. with samples from 0 s to 102 s, those before 1 s are removed.
                while (m_list_msg.Count > 1)
                {
                    if ((m_list_msg[m_list_msg.Count - 1].time_received_sec - m_list_msg[0].time_received_sec) > 101.0)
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
        /// Redraws the three plots with the points the handler added. While lbl_rate is visible it
        /// also counts these calls and shows them per second of message time, e.g. 40 calls over 10
        /// s between the first and last message gives 4.000.
        /// </summary>
        public void IPanelAntMsg_UpdateData()
        {
            if (m_form_loaded == false)
                return;

            if (m_refresh_graph == false)
                return;
            
            msg10_graph_linear.InvalidatePlot(true);
            msg10_graph_bar_left.InvalidatePlot(true);
            msg10_graph_bar_right.InvalidatePlot(true);

            if (lbl_rate.Visible == true)
            {
                m_num_cycles++;
                if ((m_last_ant_msg != null) && (m_first_ant_msg != null))
                {
                    double temp = m_num_cycles / (m_last_ant_msg.MsgTimeReceived - m_first_ant_msg.MsgTimeReceived).TotalSeconds;

                    lbl_rate.Text = temp.ToString("0.000");
                }
            }
        }

        /// <summary>
        /// Only after this event do the panel's entry points act.
        /// </summary>
        private void frm_basic_training_Load(object sender, EventArgs e)
        {
            m_form_loaded = true;
        }

        /// <summary>
        /// Returns the panel to an empty session: a fresh sample list, a cleared power baseline,
        /// NaN instantaneous values, zero sums and counts, validity flags back to true, new plot
        /// models, and a refresh of the button and screen. ApplyLanguage runs first so captions,
        /// units and log headers follow the current settings. m_log_file is left open, so
        /// Training_Start can call this after creating the log and the recording begins at time
        /// zero.
        /// </summary>
        private void ResetData()
        {
            ApplyLanguage();

            m_refresh_graph = true;

            m_first_ant_msg = null;
            m_list_msg = new List<MSG_DATA>();

            m_first_msg10_accumulated_power_w = null;

            m_power_total_w = 0.0;

            m_msg10_count = 0;
            m_right_pedal_power_is_valid = true;
            // NaN marks a missing value and shows as "-".
            m_power_inst_w = Double.NaN;
            m_power_inst_w_avg = 0.0;
            m_power_inst_w_avg_total = 0.0;
            m_cadence_rpm = Double.NaN;
            m_cadence_rpm_avg = 0.0;
            m_cadence_rpm_avg_total = 0.0;
            m_right_pedal_power_perc = Double.NaN;
            m_right_pedal_power_perc_avg = 0.0;
            m_right_pedal_power_perc_avg_total = 0.0;

            m_msg13_count = 0;
            m_left_torque_effectiveness_perc_is_valid = true;
            m_right_torque_effectiveness_perc_is_valid = true;
            m_pedal_smoothness_is_combined = true;
            m_left_pedal_smoothness_perc_is_valid = true;
            m_right_pedal_smoothness_perc_is_valid = true;
            m_oca_deg_is_valid = true;
            m_left_torque_effectiveness_perc = Double.NaN;
            m_left_torque_effectiveness_perc_avg = 0.0;
            m_left_torque_effectiveness_perc_avg_total = 0.0;
            m_right_torque_effectiveness_perc = Double.NaN;
            m_right_torque_effectiveness_perc_avg = 0.0;
            m_right_torque_effectiveness_perc_avg_total = 0.0;
            m_left_pedal_smoothness_perc = Double.NaN;
            m_left_pedal_smoothness_perc_avg = 0.0;
            m_left_pedal_smoothness_perc_avg_total = 0.0;
            m_right_pedal_smoothness_perc = Double.NaN;
            m_right_pedal_smoothness_perc_avg = 0.0;
            m_right_pedal_smoothness_perc_avg_total = 0.0;
            m_oca_deg = Double.NaN;
            m_oca_deg_avg = 0.0;
            m_oca_deg_avg_total = 0.0;

            param_oca.SetOca(null);

            //

            Msg10CreateGraph_linear();
            Msg10CreateGraph_bar_left();
            Msg10CreateGraph_bar_right();

            //

            Training_UpdateControls();

            //

            ScreenUpdateData();

            //

            m_last_ant_msg = null;
            m_num_cycles = 0;
        }

        /// <summary>
        /// Every 250 ms turns the shared state into displayed numbers. Instantaneous values come
        /// from the last sample once the list holds at least two samples, and are NaN otherwise.
        /// Each average is its running sum divided by the sample count, e.g. a sum of 600 W over 3
        /// samples gives 200 W. Any exception stops the timer and is shown, so a failing refresh is
        /// reported once rather than on every tick.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Nothing is computed before the first message after a reset.
                if (m_first_ant_msg == null)
                    return;

                if (m_list_msg.Count > 1)
                {
                    MSG_DATA msg_last = m_list_msg[m_list_msg.Count - 1];

                    m_power_inst_w = msg_last.msg10_instantaneous_power_w;
                    m_cadence_rpm = msg_last.msg10_instantaneous_cadence_rpm;
                    m_right_pedal_power_perc = msg_last.msg10_right_pedal_power_perc;

                    m_left_torque_effectiveness_perc = msg_last.msg13_left_torque_effectiveness_perc;
                    m_right_torque_effectiveness_perc = msg_last.msg13_right_torque_effectiveness_perc;
                    m_left_pedal_smoothness_perc = msg_last.msg13_left_pedal_smoothness_perc;
                    m_right_pedal_smoothness_perc = msg_last.msg13_right_pedal_smoothness_perc;
                    m_oca_deg = msg_last.msg13_oca_deg;
                }
                else
                {
                    m_power_inst_w = Double.NaN;
                    m_cadence_rpm = Double.NaN;
                    m_right_pedal_power_perc = Double.NaN;

                    m_left_torque_effectiveness_perc = Double.NaN;
                    m_right_torque_effectiveness_perc = Double.NaN;
                    m_left_pedal_smoothness_perc = Double.NaN;
                    m_right_pedal_smoothness_perc = Double.NaN;
                    m_oca_deg = Double.NaN;
                }

                // Averages are recomputed only once samples exist, so the zero averages set by
                // ResetData remain until then.
                if (m_msg10_count > 0)
                {
                    m_power_inst_w_avg = (m_power_inst_w_avg_total / m_msg10_count);
                    m_cadence_rpm_avg = (m_cadence_rpm_avg_total / m_msg10_count);

                    m_right_pedal_power_perc_avg = (m_right_pedal_power_perc_avg_total / m_msg10_count);
                }

                if (m_msg13_count > 0)
                {
                    m_left_torque_effectiveness_perc_avg = (m_left_torque_effectiveness_perc_avg_total / m_msg13_count);
                    m_right_torque_effectiveness_perc_avg = (m_right_torque_effectiveness_perc_avg_total / m_msg13_count);
                    m_left_pedal_smoothness_perc_avg = (m_left_pedal_smoothness_perc_avg_total / m_msg13_count);
                    m_right_pedal_smoothness_perc_avg = (m_right_pedal_smoothness_perc_avg_total / m_msg13_count);
                    m_oca_deg_avg = (m_oca_deg_avg_total / m_msg13_count);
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
        /// Writes the timer, power, cadence, balance and OCA panels from the fields the timer tick
        /// computed. The timer panel shows a "not saving" text while no CSV is open. Otherwise it
        /// shows the last sample time as hours:minutes:seconds, e.g. 3725.4 s gives 01:02:05; hours
        /// do not wrap at 24.
        /// </summary>
        private void ScreenUpdateData()
        {
            // - UpdateData - param_timer
           
            string val = "";
            if (m_log_file == null)
            {
                val = MsgLocale.frm_basic_training_ScreenUpdateData_timer_value_not_saving;
            }
            else
            if (m_list_msg.Count == 0)
            {
                val = "--:--:--";
            }
            else
            {
                TimeSpan ts = new TimeSpan((long)(m_list_msg[m_list_msg.Count - 1].time_received_sec * TimeSpan.TicksPerSecond));
                val = String.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            }
            param_timer.ICntrPanel_GetLabel(param_timer.COL_VAL, 0).Text = val;

            // - UpdateData - param_power

            ScreenUpdateData_cntrl(true, CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, m_power_inst_w), CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, m_power_inst_w_avg), param_power);

            // - UpdateData - param_cadence

            ScreenUpdateData_cntrl(true, CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, m_cadence_rpm), CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, m_cadence_rpm_avg), param_cadence);

            // - UpdateData - param_balance_left / param_balance_right

            double left_pedal_power_perc = Double.NaN;
            double left_pedal_power_perc_avg = Double.NaN;

            // Left balance is 100 minus the right share, e.g. right 52.5 gives left 47.5; NaN
            // stays NaN.
            if (Double.IsNaN(m_right_pedal_power_perc) == false)
            {
                left_pedal_power_perc = 100.0 - m_right_pedal_power_perc;
            }

            if (Double.IsNaN(m_right_pedal_power_perc_avg) == false)
            {
                left_pedal_power_perc_avg = 100.0 - m_right_pedal_power_perc_avg;
            }

            // Both balance panels depend on the single right-pedal validity flag.
            ScreenUpdateData_cntrl(m_right_pedal_power_is_valid, left_pedal_power_perc, left_pedal_power_perc_avg, param_balance_left);

            ScreenUpdateData_cntrl(m_right_pedal_power_is_valid, m_right_pedal_power_perc, m_right_pedal_power_perc_avg, param_balance_right);

            // - UpdateData - param_oca

            if (m_oca_deg_is_valid == true)
            {
                if (Double.IsNaN(m_oca_deg))
                    param_oca.SetOca(null);
                else
                if (m_oca_deg == 0.0)
                    param_oca.SetOca(null);
                else
                    param_oca.SetOca(m_oca_deg);
            }
            else
            {
                param_oca.SetOca(null);
            }
        }

        /// <summary>
        /// Shows val_curr and val_avg with up to two decimals, e.g. 245.678 as 245.68 and 90 as 90.
        /// A value shows as "-" when it is NaN or is_valid is false; other panel types are left
        /// unchanged.
        /// </summary>
        private void ScreenUpdateData_cntrl(bool is_valid, double val_curr, double val_avg, ICntrPanel cntr)
        {
            if (cntr is cntrl_panel_value)
            {
                cntrl_panel_value tmp = cntr as cntrl_panel_value;

                var lbl_inst = tmp.ICntrPanel_GetLabel(tmp.COL_VAL_INST, 0);
                lbl_inst.Text = is_valid && !Double.IsNaN(val_curr) ? String.Format("{0:0.##}", val_curr) : "-";

                var lbl_avg = tmp.ICntrPanel_GetLabel(tmp.COL_VAL_AVG, 0);
                lbl_avg.Text = is_valid && !Double.IsNaN(val_avg) ? String.Format("{0:0.##}", val_avg) : "-";
            }
            else
            if (cntr is cntrl_panel_value_right)
            {
                cntrl_panel_value_right tmp = cntr as cntrl_panel_value_right;

                var lbl_inst = tmp.ICntrPanel_GetLabel(tmp.COL_VAL_INST, 0);
                lbl_inst.Text = is_valid && !Double.IsNaN(val_curr) ? String.Format("{0:0.##}", val_curr) : "-";

                var lbl_avg = tmp.ICntrPanel_GetLabel(tmp.COL_VAL_AVG, 0);
                lbl_avg.Text = is_valid && !Double.IsNaN(val_avg) ? String.Format("{0:0.##}", val_avg) : "-";                
            }
        }

        /// <summary>
        /// Builds the upper plot. The time axis is 30 s wide (GRAPH_MAX_POINTS * 0.15), with major
        /// steps of 5 s and minor steps of 1 s. Two area series are stacked: power in the top 45 %
        /// of the height and cadence in the bottom 45 %. Zoom and pan are off, so only
        /// Msg10AddValueToGraph moves the window; it relies on series 0 being power, series 1
        /// cadence and axis 0 the time axis.
        /// </summary>
        private void Msg10CreateGraph_linear()
        {
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(40, 20, 15, 10);

            //
            // Time
            //

            TimeSpanAxis x = new TimeSpanAxis();
            x.Position = AxisPosition.Top;
            x.StringFormat = "hh:mm:ss";
            x.MajorGridlineThickness *= 2;
            x.MajorGridlineStyle = LineStyle.Dot;
            x.MinorGridlineStyle = LineStyle.Dot;
            x.IsZoomEnabled = false;
            x.IsPanEnabled = false;

            x.Minimum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(0));
            x.Maximum = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(GRAPH_MAX_POINTS * 0.15));
            x.MajorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(GRAPH_MAX_POINTS * 0.15 / 6));
            x.MinorStep = TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(GRAPH_MAX_POINTS * 0.15 / 30));

            string title = ApplyLanguage(PARAM_TIME_NAME) + " (" + ApplyLanguage(PARAM_TIME_UNIT) + ")";
            x.Key = "X";

            x.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(x);

            // generate axis

            {
                LinearAxis dummy = new LinearAxis();
                dummy.IsAxisVisible = false;
                dummy.IsZoomEnabled = false;
                dummy.IsPanEnabled = false;
                dummy.Title = "YDummy";
                model.Axes.Add(dummy);
            }

            LinearAxis y;
            TwoColorAreaSeries series;
            string y_title;

            //

            y = new LinearAxis();
            y.Position = AxisPosition.Left;
            // Vertical axis positions count from the bottom, so 0.55 to 1.0 is the upper part of
            // the plot.
            y.EndPosition = 1.0;
            y.StartPosition = 0.55;

            y_title = m_msg10_power_name + " (" + m_msg10_power_unit + ")";
            y.Key = "Y0";
            y.IsZoomEnabled = false;
            y.IsPanEnabled = false;

            y.MajorGridlineThickness *= 2;
            y.MajorGridlineStyle = LineStyle.Dot;
            y.MinorGridlineStyle = LineStyle.None;

            y.MajorTickSize = 10;
            y.MinorTickSize = 0;

            y.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(y);

            series = new TwoColorAreaSeries();
            series.YAxisKey = y.Key;
            // In the tracker format, {2} is the point's time and {4} its value.
            series.TrackerFormatString = title + ": {2}"
                + "\r\n" + y_title + ": {4}";

            series.Color = AppTheme.ToOxyColor(m_power_backcolor);
            // Both colors of the two-color series are the same, so the area looks one-colored
            // whatever its values.
            series.Color2 = series.Color;
            series.Fill = AppTheme.ToOxyColor(m_power_fillcolor);
            series.Fill2 = series.Fill;
            model.Series.Add(series);

            //

            y = new LinearAxis();
            y.Position = AxisPosition.Left;
            y.EndPosition = 0.45;
            y.StartPosition = 0.0;

            y_title = m_msg10_cadence_name + " (" + m_msg10_cadence_unit + ")";
            y.Key = "Y1";
            y.IsZoomEnabled = false;
            y.IsPanEnabled = false;

            y.MajorGridlineThickness *= 2;
            y.MajorGridlineStyle = LineStyle.Dot;
            y.MinorGridlineStyle = LineStyle.None;

            y.MajorTickSize = 10;
            y.MinorTickSize = 0;

            y.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(y);

            series = new TwoColorAreaSeries();
            series.YAxisKey = y.Key;
            series.TrackerFormatString = title + ": {2}"
                + "\r\n" + y_title + ": {4}";

            series.Color = AppTheme.ToOxyColor(m_cadence_backcolor);
            series.Color2 = series.Color;
            series.Fill = AppTheme.ToOxyColor(m_cadence_fillcolor);
            series.Fill2 = series.Fill;
            model.Series.Add(series);

            //
            //


            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false;

            msg10_graph_linear.Model = model;
            msg10_graph_linear.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds the left balance plot: one horizontal bar on a 0–100 % axis whose start and end
        /// positions are swapped. The bar therefore grows from the right edge toward the left,
        /// mirroring the right plot. Its single BarItem starts at 0 and is updated in place by
        /// Msg10AddValueToGraph. Category labels take the graph back color so they do not show.
        /// </summary>
        private void Msg10CreateGraph_bar_left() {
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(40, 20, 5, 5);

            LinearAxis x = new LinearAxis();
            x.Position = AxisPosition.Top;
            x.LabelFormatter = delegate(double value) 
            {
                return String.Format("{0} %", value); 
            };
            x.MajorGridlineThickness *= 2;
            x.MajorGridlineStyle = LineStyle.Dot;
            x.MinorGridlineStyle = LineStyle.Dot;
            x.IsZoomEnabled = false;
            x.IsPanEnabled = false;

            x.Minimum = 0.0;
            x.Maximum = 100.0;
            x.MajorStep = 25.0;
            x.MinorStep = 12.5;
            x.StartPosition = 1.0;
            x.EndPosition = 0.0;
            x.Key = "X";

            x.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(x);

            //
            //
            //

            // generate axis

            {
                LinearAxis dummy = new LinearAxis();
                dummy.IsAxisVisible = false;
                dummy.IsZoomEnabled = false;
                dummy.IsPanEnabled = false;
                dummy.Title = "YDummy";
                model.Axes.Add(dummy);
            }

            CategoryAxis y0;
            BarSeries barS;

            y0 = new CategoryAxis();
            y0.Position = AxisPosition.Left;
            y0.Key = "Y0";
            y0.IsZoomEnabled = false;
            y0.IsPanEnabled = false;

            y0.AxisTitleDistance = 0;
            y0.GapWidth = 0.05;

            y0.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            y0.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(y0);

            barS = new BarSeries();
            barS.YAxisKey = y0.Key;

            barS.StrokeThickness *= 3;
            barS.FillColor = AppTheme.ToOxyColor(m_balance_backcolor);
            barS.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            barS.StrokeThickness = 3;

            barS.Items.Add(new BarItem(0.0));

            model.Series.Add(barS);

            //
            //
            //

            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false;

            msg10_graph_bar_left.Model = model;
            msg10_graph_bar_left.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds the same bar plot as the left one, but with the axis in its normal direction and
        /// the margins mirrored (40 on the right instead of the left). The two bars thus start at
        /// the shared middle edge and grow outward.
        /// </summary>
        private void Msg10CreateGraph_bar_right()
        {
            PlotModel model = new PlotModel();
            model.PlotMargins = new OxyThickness(5, 20, 40, 5);

            LinearAxis x = new LinearAxis();
            x.Position = AxisPosition.Top;
            x.LabelFormatter = delegate(double value)
            {
                return String.Format("{0} %", value);
            };
            x.MajorGridlineThickness *= 2;
            x.MajorGridlineStyle = LineStyle.Dot;
            x.MinorGridlineStyle = LineStyle.Dot;
            x.IsZoomEnabled = false;
            x.IsPanEnabled = false;

            x.Minimum = 0.0;
            x.Maximum = 100.0;
            x.MajorStep = 25.0;
            x.MinorStep = 12.5;
            x.Key = "X";

            x.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            x.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(x);

            //
            //
            //

            // generate axis

            {
                LinearAxis dummy = new LinearAxis();
                dummy.IsAxisVisible = false;
                dummy.IsZoomEnabled = false;
                dummy.IsPanEnabled = false;
                dummy.Title = "YDummy";
                model.Axes.Add(dummy);
            }

            CategoryAxis y0;
            BarSeries barS;

            y0 = new CategoryAxis();
            y0.Position = AxisPosition.Left;
            y0.Key = "Y0";
            y0.IsZoomEnabled = false;
            y0.IsPanEnabled = false;

            y0.AxisTitleDistance = 0;
            y0.GapWidth = 0.05;

            y0.AxislineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.ExtraGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.MajorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.MinorGridlineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.TextColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            y0.TicklineColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            y0.TitleColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);

            model.Axes.Add(y0);

            barS = new BarSeries();
            barS.YAxisKey = y0.Key;

            barS.StrokeThickness *= 3;
            barS.FillColor = AppTheme.ToOxyColor(m_balance_backcolor);
            barS.StrokeColor = AppTheme.ToOxyColor(AppTheme.GraphicBackColor);
            barS.StrokeThickness = 3;

            barS.Items.Add(new BarItem(0.0));

            model.Series.Add(barS);

            //
            //
            //

            model.PlotAreaBorderColor = AppTheme.ToOxyColor(AppTheme.GraphicForeColor);
            model.IsLegendVisible = false;

            msg10_graph_bar_right.Model = model;
            msg10_graph_bar_right.InvalidatePlot(true);   
        }

        /// <summary>
        /// Adds one sample to the graphs: a power point and a cadence point at the sample time,
        /// converted by CDataConversionMgr, and the two balance bar values. When a series exceeds
        /// GRAPH_MAX_POINTS it loses its ten oldest points, so each series swings between 191 and
        /// 201 points. When the sample time passes the visible end, the time axis moves to the 30 s
        /// ending at that time, e.g. a sample at 47 s shows 17 s to 47 s.
        /// </summary>
        private void Msg10AddValueToGraph(MSG_DATA msg_data)
        {
            double val;

            // ---- linear

            for (int cntr = 0; cntr < 2; cntr++)
            {
                // OxyPlot area series derive from LineSeries, so this cast reaches their point
                // lists.
                LineSeries line = msg10_graph_linear.Model.Series[cntr] as LineSeries;

                switch (cntr)
                {
                    case 0:
                        val = CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, msg_data.msg10_instantaneous_power_w);
                        line.Points.Add(new OxyPlot.DataPoint(msg_data.time_received_sec, val));
                        break;

                    case 1:
                        val = CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, msg_data.msg10_instantaneous_cadence_rpm);
                        line.Points.Add(new OxyPlot.DataPoint(msg_data.time_received_sec, val));
                        break;
                }

                if (line.Points.Count > GRAPH_MAX_POINTS)
                {
                    line.Points.RemoveRange(0, 10);
                }

                {
                    LinearAxis x = msg10_graph_linear.Model.Axes[0] as LinearAxis;
                    if (msg_data.time_received_sec > x.ActualMaximum)
                    {
                        // Axis.Zoom does nothing while zoom is disabled, so zoom is enabled just
                        // for this call and then restored.
                        bool zoom_backup = x.IsZoomEnabled;
                        x.IsZoomEnabled = true;
                        x.Zoom(TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec - x.Maximum)), TimeSpanAxis.ToDouble(TimeSpan.FromSeconds(msg_data.time_received_sec)));
                        x.IsZoomEnabled = zoom_backup;
                    }
                }
            }

            // ---- bar

            int num_line = 1;
            for (int cntr = 0; cntr < num_line; cntr++)
            {
                BarSeries bar = msg10_graph_bar_left.Model.Series[cntr] as BarSeries;

                if (cntr == 0)
                {
                    val = 100.0 - msg_data.msg10_right_pedal_power_perc;
                    bar.Items[0].Value = val;
                }
            }
            for (int cntr = 0; cntr < num_line; cntr++)
            {
                BarSeries bar = msg10_graph_bar_right.Model.Series[cntr] as BarSeries;

                if (cntr == 0)
                {
                    val = msg_data.msg10_right_pedal_power_perc;
                    bar.Items[0].Value = val;
                }
            }
        }

        // ====================================================================================

        // Messes with m_log_file
        private void btn_record_training_Click(object sender, EventArgs e)
        {
            // The button's Tag picks start or stop. Afterwards the button is set again from
            // whether a log is open, so a cancelled save dialog leaves it on START.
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
                UserWindows.ShowWarning(ex);
            }
        }

        /// <summary>
        /// Converts a chosen CSV log to FIT. The open dialog starts in the log folder, created when
        /// missing; the save dialog proposes the same base name with .fit in the CSV's folder and
        /// asks before overwriting. A toast confirms success. A header mismatch is reported by
        /// Training_SaveToFit itself, and exceptions are shown as a warning.
        /// </summary>
        private void btn_export_training_to_fit_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog load_dlg = new OpenFileDialog();
                string filename = "";
                string path = OS.GetMyDocumentsDirectory();
                path = Path.Combine(path, CGlobal.GetVersionInfo().ProductName);
                path = Path.Combine(path, LOG_DIRECTORY);
                if (Directory.Exists(path) == false)
                    Directory.CreateDirectory(path);
                load_dlg.FileName = filename;
                load_dlg.InitialDirectory = path;
                load_dlg.AddExtension = true;
                load_dlg.CheckPathExists = true;
                load_dlg.CheckFileExists = true;
                load_dlg.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
                load_dlg.FilterIndex = 1;
                load_dlg.SupportMultiDottedExtensions = false;
                load_dlg.RestoreDirectory = true;
                load_dlg.Title = MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_load_msg;

                if (load_dlg.ShowDialog() != DialogResult.OK)
                    return;

                string csv_file_name = load_dlg.FileName;

                SaveFileDialog save_dlg = new SaveFileDialog();
                string dir_name = Path.GetDirectoryName(csv_file_name);
                string file_name_n = Path.GetFileNameWithoutExtension(csv_file_name);
                string file_name_e = Path.GetExtension(csv_file_name);
                filename = file_name_n + ".fit";
                if (Directory.Exists(dir_name) == false)
                    Directory.CreateDirectory(dir_name);
                save_dlg.FileName = filename;
                save_dlg.InitialDirectory = dir_name;
                save_dlg.AddExtension = true;
                save_dlg.CheckPathExists = true;
                save_dlg.OverwritePrompt = true;
                save_dlg.Filter = MsgLocale.file_fit + " (*.fit)|*.fit";
                save_dlg.FilterIndex = 1;
                save_dlg.SupportMultiDottedExtensions = false;
                save_dlg.RestoreDirectory = true;
                save_dlg.Title = MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_save_msg;

                if (save_dlg.ShowDialog() != DialogResult.OK)
                    return;

                string fit_file_name = save_dlg.FileName;

                if (Training_SaveToFit(csv_file_name, fit_file_name) == true)
                {
                    // The message gets a line break, the CSV path and the FIT path as its three
                    // arguments.
                    UserWindows.ShowToastNotification(string.Format(MsgLocale.frm_basic_training_btn_export_training_to_fit_Click_success_msg, Environment.NewLine, csv_file_name, fit_file_name), CGlobal.NOTIFICATION_DURATION_LONG);
                }
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex);
            }
        }

        // Messes with (this) buttons - btn_record_training (uses m_log_file)
        private string BtnStartStop_Get()
        {
            // Any other Tag, including an unset one, reads as STOP.
            if (btn_record_training.Tag as string == BTN_START)
                return BTN_START;
            return BTN_STOP;
        }
        /// <summary>
        /// Sets icons, text and Tag together, so the Tag matches what the button shows.
        /// </summary>
        private void BtnStartStop_Set(string value)
        {
            if (value == BTN_START)
            {
                btn_record_training.Image_None = Properties.Resources.btn_play_none;   
                btn_record_training.Image_Hover = Properties.Resources.btn_play_pressed;
                btn_record_training.Image_Pressed = Properties.Resources.btn_play_pressed;

                btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_start_record_training;

                btn_record_training.Tag = value;
            }
            else
            {
                btn_record_training.Image_None = Properties.Resources.btn_stop_none;
                btn_record_training.Image_Hover = Properties.Resources.btn_stop_pressed;
                btn_record_training.Image_Pressed = Properties.Resources.btn_stop_pressed;

                btn_record_training.Text_ = MsgLocale.frm_basic_training_btn_stop_record_training;

                btn_record_training.Tag = value;
            }
        }

        // Messes with m_log_file
        private void Training_Start()
        {
            // Starts a recording: an open log is closed first, then a save dialog proposes a name
            // from the local time (yyyyMMdd_HHmmss) in the log folder. On cancel nothing else
            // changes. Otherwise the CSV is created, its ten-column header is written in the order
            // Training_SaveToFit checks, and ResetData restarts time zero, averages and graphs for
            // the new log.
            if (m_log_file != null)
                Training_Halt();

            //

            SaveFileDialog save_dlg = new SaveFileDialog();
            string filename = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string path = OS.GetMyDocumentsDirectory();
            path = Path.Combine(path, CGlobal.GetVersionInfo().ProductName);
            path = Path.Combine(path, LOG_DIRECTORY);
            if (Directory.Exists(path) == false)
                Directory.CreateDirectory(path);
            save_dlg.FileName = filename;
            save_dlg.InitialDirectory = path;
            save_dlg.AddExtension = true;
            save_dlg.CheckPathExists = true;
            save_dlg.OverwritePrompt = true;
            save_dlg.Filter = MsgLocale.file_csv + " (*.csv)|*.csv";
            save_dlg.FilterIndex = 1;
            save_dlg.SupportMultiDottedExtensions = false;
            save_dlg.RestoreDirectory = true;
            save_dlg.Title = MsgLocale.frm_basic_training_Training_Start_save_msg;

            if (save_dlg.ShowDialog() != DialogResult.OK)
                return;

            filename = save_dlg.FileName;

            // A non-null m_log_file is what marks a recording as running across the whole panel.
            m_log_file = new CsvFileWriter(filename, LOG_FILE_FIELD_SEPARATOR);

            CsvRow titulo = new CsvRow();
            titulo.Add(LOG_FIELD_TIME);
            titulo.Add(LOG_FIELD_POWER);
            titulo.Add(LOG_FIELD_CADENCE);
            titulo.Add(LOG_FIELD_BALANCE_LEFT);
            titulo.Add(LOG_FIELD_BALANCE_RIGHT);
            titulo.Add(LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT);
            titulo.Add(LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT);
            titulo.Add(LOG_FIELD_PEDAL_SMOOTHNESS_LEFT);
            titulo.Add(LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT);
            titulo.Add(LOG_FIELD_OCA);
            m_log_file.WriteRow(titulo);

            //

            ResetData();
        }

        // Messes with m_log_file
        private void Training_Halt()
        {
            // Closes the open log, if any. When the FIT option is checked it then writes a .fit
            // file with the same base name next to the CSV, replacing an existing one. The button
            // is reset in every case.
            if (m_log_file != null)
            {
                // The name is read before Dispose because the writer is dropped right after.
                string csv_file_name = m_log_file.FileName;
                m_log_file.Dispose();
                m_log_file = null;

                if (chk_training_to_fit.Checked == true)
                {
                    string dir_name = Path.GetDirectoryName(csv_file_name);
                    string file_name_n = Path.GetFileNameWithoutExtension(csv_file_name);
                    string file_name_e = Path.GetExtension(csv_file_name);
                    string fit_file_name = Path.Combine(dir_name, file_name_n + ".fit");

                    Training_SaveToFit(csv_file_name, fit_file_name);
                }
            }            

            Training_UpdateControls();
        }

        // Messes with m_log_file
        private void Training_AddValue(MSG_DATA msg_data)
        {
            // Writes one row per real sample: the time with three decimals, power and cadence in
            // user units, then balance, torque effectiveness, smoothness and OCA with up to two
            // decimals. A column whose validity flag is already false is left blank. E.g. a right
            // share of 51.25 gives balance cells 48.75 and 51.25.
            if (m_log_file == null)
                return;

            CsvRow data = new CsvRow();
            data.Add(String.Format("{0:0.000}", msg_data.time_received_sec));
            data.Add(String.Format("{0:0.##}", CDataConversionMgr.Instance.ConvertToUser(m_msg10_power_name, msg_data.msg10_instantaneous_power_w)));
            data.Add(String.Format("{0:0.##}", CDataConversionMgr.Instance.ConvertToUser(m_msg10_cadence_name, msg_data.msg10_instantaneous_cadence_rpm)));
            data.Add(m_right_pedal_power_is_valid ? (String.Format("{0:0.##}", 100.0 - msg_data.msg10_right_pedal_power_perc)) : "");
            data.Add(m_right_pedal_power_is_valid ? (String.Format("{0:0.##}", msg_data.msg10_right_pedal_power_perc)) : "");
            data.Add(m_left_torque_effectiveness_perc_is_valid ? (String.Format("{0:0.##}", msg_data.msg13_left_torque_effectiveness_perc)) : "");
            data.Add(m_right_torque_effectiveness_perc_is_valid ? (String.Format("{0:0.##}", msg_data.msg13_right_torque_effectiveness_perc)) : "");
            data.Add(m_left_pedal_smoothness_perc_is_valid ? (String.Format("{0:0.##}", msg_data.msg13_left_pedal_smoothness_perc)) : "");
            data.Add(m_right_pedal_smoothness_perc_is_valid ? (String.Format("{0:0.##}", msg_data.msg13_right_pedal_smoothness_perc)) : "");
            data.Add(m_oca_deg_is_valid ? (String.Format("{0:0.##}", msg_data.msg13_oca_deg)) : "");
            m_log_file.WriteRow(data);
        }

        // Messes with (this) buttons - btn_record_training (uses m_log_file)
        private void Training_UpdateControls()
        {
            // The button state follows m_log_file alone.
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
        /// Converts one CSV log into a FIT activity. The header must match the current LOG_FIELD_*
        /// names exactly; otherwise a warning is shown and false is returned. The CSV's creation
        /// time is the start, and each row's time in seconds is added to it. Messages go out as
        /// file id, creator, timer start, one record per row, timer stop, device info, lap, session
        /// stop event, session and activity. Exceptions from reading or writing pass to the caller.
        /// </summary>
        private bool Training_SaveToFit(string csv_file_name, string fit_file_name)
        {
            List<Mesg> list_mesg = new List<Mesg>();

            // Every timestamp is built on the file's creation time, so anything that changes that
            // time shifts the whole activity.
            System.DateTime file_create_time = System.IO.File.GetCreationTime(csv_file_name);

            System.DateTime start_time = file_create_time;
            System.DateTime end_time = file_create_time;

            using (var reader = new CsvFileReader(csv_file_name, LOG_FILE_FIELD_SEPARATOR))
            {
                CsvRow row = new CsvRow();

                reader.ReadRow(row);

                // Exactly ten columns named like the current headers are required; a log written
                // under other language or unit settings fails here.
                if ((row.Count != 10)
                    || (row[0] != LOG_FIELD_TIME)
                    || (row[1] != LOG_FIELD_POWER)
                    || (row[2] != LOG_FIELD_CADENCE)
                    || (row[3] != LOG_FIELD_BALANCE_LEFT)
                    || (row[4] != LOG_FIELD_BALANCE_RIGHT)
                    || (row[5] != LOG_FIELD_TORQUE_EFFECTIVENESS_LEFT)
                    || (row[6] != LOG_FIELD_TORQUE_EFFECTIVENESS_RIGHT)
                    || (row[7] != LOG_FIELD_PEDAL_SMOOTHNESS_LEFT)
                    || (row[8] != LOG_FIELD_PEDAL_SMOOTHNESS_RIGHT)
                    || (row[9] != LOG_FIELD_OCA))
                {
                    UserWindows.ShowWarning(string.Format(MsgLocale.frm_basic_training_Training_SaveToFit_warning_msg, Environment.NewLine, csv_file_name));
                    return false;
                }

                // Device details come from the meter the connection manager knows at conversion
                // time, not from the CSV, and are set only when those messages are available.
                IIxroraBikePowerMeter pwr_drv = CConnectionStatusMgr.Instance.Ant_GetPwr(false);

                {
                    FileIdMesg fileIdMesg = new FileIdMesg();
                    fileIdMesg.SetType(Dynastream.Fit.File.Activity); // Set the type of the file
                    fileIdMesg.SetManufacturer(60); // Set the manufacturer of the file
                    if (pwr_drv != null)
                    {
                        if (pwr_drv.LastMsg50 != null)
                            fileIdMesg.SetProduct((ushort)pwr_drv.LastMsg50.msg50_model_number);
                        if (pwr_drv.LastMsg51 != null)
                            fileIdMesg.SetSerialNumber((uint)pwr_drv.LastMsg51.msg51_serial_number);
                    }
                    // The file id and the start event both carry the CSV creation time.
                    fileIdMesg.SetTimeCreated(new Dynastream.Fit.DateTime(file_create_time));
                    list_mesg.Add(fileIdMesg);
                }

                {
                    FileCreatorMesg fileCreatorMesg = new FileCreatorMesg();
                    fileCreatorMesg.SetSoftwareVersion(1);
                    list_mesg.Add(fileCreatorMesg);
                }

                {
                    EventMesg eventMesg = new EventMesg();
                    eventMesg.SetTimestamp(new Dynastream.Fit.DateTime(file_create_time));
                    eventMesg.SetData(0);
                    eventMesg.SetEvent(Dynastream.Fit.Event.Timer);
                    eventMesg.SetEventType(Dynastream.Fit.EventType.Start);
                    eventMesg.SetEventGroup(0);
                    list_mesg.Add(eventMesg);
                }

                //  P r i n t    d a t a    p o i n t s  //

                while (reader.ReadRow(row) == true)
                {
                    System.DateTime row_time;
                    ushort? instant_power_w = null;
                    byte? cadence_rpm = null;
                    byte? left_right_balance = null;
                    float? left_torque_effectiveness_perc = null;
                    float? right_torque_effectiveness_perc = null;
                    float? left_pedal_smoothness_perc = null;
                    float? right_pedal_smoothness_perc = null;

                    // A row whose time does not parse is skipped entirely. Every other cell is
                    // optional: one that fails to parse just leaves its field out of the record.
                    bool cont = true;
                    double row_time_1970 = 0.0;
                    try
                    {
                        row_time_1970 = Convert.ToDouble(row[0]);
                    }
                    catch
                    {
                        cont = false;
                    }

                    try
                    {
                        // A power or cadence written with decimals is read as a number and rounded
                        // (Convert.ToUInt16 and ToByte alone would reject the decimal text).
                        instant_power_w = Convert.ToUInt16(Convert.ToDouble(row[1]));
                    }
                    catch
                    {
                    }

                    try
                    {
                        // A cadence outside the byte range fails the conversion and is dropped
                        // like an unreadable cell.
                        cadence_rpm = Convert.ToByte(Convert.ToDouble(row[2]));
                    }
                    catch
                    {
                    }

                    //

                    try
                    {
                        // Balance is taken from the right column and rounded to a byte. In the FIT
                        // left_right_balance field the 0x80 bit marks the value as the right
                        // pedal's share, e.g. 52.4 becomes 52 | 0x80 = 180.
                        Byte left_right_balance_val = Convert.ToByte(Convert.ToDouble(row[4]));
                        left_right_balance = (Byte)(0x80 | left_right_balance_val);
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Torque effectiveness and smoothness stay as floats without rounding.
                        left_torque_effectiveness_perc = (float)Convert.ToDouble(row[5]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        right_torque_effectiveness_perc = (float)Convert.ToDouble(row[6]);
                    }
                    catch
                    {
                    }

                    try
                    {
                        left_pedal_smoothness_perc = (float)Convert.ToDouble(row[7]);
                    }
                    catch
                    {
                    }
                    try
                    {
                        string tmp = row[8];
                        if (String.IsNullOrWhiteSpace(tmp) == false)
                        {
                            right_pedal_smoothness_perc = (float)Convert.ToDouble(row[8]);
                        }
                    }
                    catch
                    {
                    }

                    if (cont == true)
                    {
                        // end_time follows the last valid row and so sets the duration; with no
                        // valid rows the duration is 0.
                        row_time = file_create_time.AddSeconds(row_time_1970);
                        end_time = row_time;

                        RecordMesg recordMesg = new RecordMesg();
                        recordMesg.SetTimestamp(new Dynastream.Fit.DateTime(row_time));
                        if (instant_power_w.HasValue == true)
                            recordMesg.SetPower(instant_power_w);
                        if (cadence_rpm.HasValue == true)
                            recordMesg.SetCadence(cadence_rpm);
                        if (left_right_balance.HasValue == true)
                            recordMesg.SetLeftRightBalance(left_right_balance.Value);
                        if (left_torque_effectiveness_perc.HasValue == true)
                            recordMesg.SetLeftTorqueEffectiveness(left_torque_effectiveness_perc.Value);
                        if (right_torque_effectiveness_perc.HasValue == true)
                            recordMesg.SetRightTorqueEffectiveness(right_torque_effectiveness_perc.Value);
                        if (left_pedal_smoothness_perc.HasValue == true)
                            recordMesg.SetLeftPedalSmoothness(left_pedal_smoothness_perc.Value);
                        if (right_pedal_smoothness_perc.HasValue == true)
                            recordMesg.SetRightPedalSmoothness(right_pedal_smoothness_perc.Value);

                        list_mesg.Add(recordMesg);
                    }
                }

                //
                //
                //

                TimeSpan elapsed_time = end_time - start_time;
                // Elapsed time runs from the CSV creation time to the last row, e.g. a last row at
                // 3600.5 s gives 3600.5 s for the lap, session and activity.
                float elapsed_time_sec = (float)elapsed_time.TotalSeconds;

                {
                    EventMesg eventMesg = new EventMesg();
                    eventMesg.SetTimestamp(new Dynastream.Fit.DateTime(end_time));
                    eventMesg.SetData(0);
                    eventMesg.SetEvent(Dynastream.Fit.Event.Timer);
                    eventMesg.SetEventType(Dynastream.Fit.EventType.StopAll);
                    eventMesg.SetEventGroup(0);
                    list_mesg.Add(eventMesg);
                }

                {
                    DeviceInfoMesg deviceInfoMesg = new DeviceInfoMesg();
                    deviceInfoMesg.SetTimestamp(new Dynastream.Fit.DateTime(end_time));
                    deviceInfoMesg.SetManufacturer(60);
                    if (pwr_drv != null)
                    {
                        if (pwr_drv.LastMsg50 != null)
                            deviceInfoMesg.SetProduct((ushort)pwr_drv.LastMsg50.msg50_model_number);
                        if (pwr_drv.LastMsg51 != null)
                            deviceInfoMesg.SetSerialNumber((uint)pwr_drv.LastMsg51.msg51_serial_number);
                    }
                    if (pwr_drv != null)
                    {
                        if (pwr_drv.LastMsg51 != null)
                            deviceInfoMesg.SetSoftwareVersion(pwr_drv.LastMsg51.msg51_sw_revision / 1000.0f);
                        if (pwr_drv.LastMsg50 != null)
                            deviceInfoMesg.SetHardwareVersion((byte)pwr_drv.LastMsg50.msg50_hw_revision);
                        if (pwr_drv.LastMsg52 != null)
                            deviceInfoMesg.SetBatteryVoltage((float)pwr_drv.LastMsg52.msg52_battery_voltage_volt);
                    }
                    list_mesg.Add(deviceInfoMesg);
                }

                {
                    // One lap and one session cover the whole recording as cycling. Timer time
                    // equals elapsed time because the log holds no pauses.
                    LapMesg lapMesg = new LapMesg();
                    lapMesg.SetTimestamp(new Dynastream.Fit.DateTime(end_time));
                    lapMesg.SetEvent(Dynastream.Fit.Event.Lap);
                    lapMesg.SetEventType(Dynastream.Fit.EventType.Stop);
                    lapMesg.SetEventGroup(1);
                    lapMesg.SetStartTime(new Dynastream.Fit.DateTime(start_time));
                    lapMesg.SetTotalElapsedTime(elapsed_time_sec);
                    lapMesg.SetTotalTimerTime(elapsed_time_sec);
                    lapMesg.SetSport(Sport.Cycling);
                    list_mesg.Add(lapMesg);
                }

                {
                    EventMesg eventMesg = new EventMesg();
                    eventMesg.SetTimestamp(new Dynastream.Fit.DateTime(end_time));
                    eventMesg.SetData(0);
                    eventMesg.SetEvent(Dynastream.Fit.Event.Session);
                    eventMesg.SetEventType(Dynastream.Fit.EventType.StopDisableAll);
                    eventMesg.SetEventGroup(1);
                    list_mesg.Add(eventMesg);
                }

                {
                    SessionMesg sessionMesg = new SessionMesg();
                    sessionMesg.SetTimestamp(new Dynastream.Fit.DateTime(end_time));
                    sessionMesg.SetEvent(Dynastream.Fit.Event.Lap);
                    sessionMesg.SetEventType(Dynastream.Fit.EventType.Stop);
                    sessionMesg.SetStartTime(new Dynastream.Fit.DateTime(start_time));
                    sessionMesg.SetTotalElapsedTime(elapsed_time_sec);
                    sessionMesg.SetTotalTimerTime(elapsed_time_sec);
                    sessionMesg.SetSport(Sport.Cycling);
                    list_mesg.Add(sessionMesg);
                }

                {
                    ActivityMesg activityMesg = new ActivityMesg();
                    activityMesg.SetTimestamp(new Dynastream.Fit.DateTime(end_time));
                    activityMesg.SetNumSessions(1);
                    activityMesg.SetType(Dynastream.Fit.Activity.Manual);
                    activityMesg.SetEvent(Dynastream.Fit.Event.Activity);
                    activityMesg.SetEventType(Dynastream.Fit.EventType.Stop);
                    activityMesg.SetTotalTimerTime(elapsed_time_sec);
                    list_mesg.Add(activityMesg);
                }

                //                
                //                

                using (FileStream f_out = new FileStream(fit_file_name, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    Encode fitPackWriter = new Encode();
                    {
                        fitPackWriter.Open(f_out);
                        fitPackWriter.Write(list_mesg);
                        fitPackWriter.Close();
                    }
                }
            }

            return true;
        }

        // ======================================================================================================

        private string ApplyLanguage(string value, CDataConversionMgr.TRANSLATION_DIRECTION dir = CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER)
        {
            // Thin wrapper over CDataConversionMgr.ApplyLanguage, converting toward the user
            // unless another direction is given.
            return CDataConversionMgr.Instance.ApplyLanguage(value, dir);
        }

        // ===================================================================================================================

        protected override void Dispose(bool disposing)
        {
            // Frees the designer container, which owns refresh_timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. A button row at the top holds the record and export
        /// buttons and the OCA panel. Below it, the upper area puts the timer, power and cadence
        /// panels beside the time graph. The lower area places the left and right balance panels
        /// around the two bar plots. refresh_timer is set to 250 ms, and lbl_rate and the FIT
        /// checkbox start hidden.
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
            this.chk_training_to_fit = new Ixrora.SupportLib.WindowsForms.CheckBoxColor();
            this.layout_up = new System.Windows.Forms.TableLayoutPanel();
            this.layout_up_param_left = new System.Windows.Forms.TableLayoutPanel();
            this.param_cadence = new UserSoftware.cntrl_panel_value();
            this.param_power = new UserSoftware.cntrl_panel_value();
            this.param_timer = new UserSoftware.cntrl_panel_timer();
            this.param_title_up = new UserSoftware.cntrl_panel_value();
            this.layout_up_graph = new System.Windows.Forms.TableLayoutPanel();
            this.msg10_graph_linear = new OxyPlot.WindowsForms.PlotView();
            this.graphic_linear_title = new UserSoftware.cntrl_panel_blind_panel();
            this.layout_down = new System.Windows.Forms.TableLayoutPanel();
            this.layout_down_graph = new System.Windows.Forms.TableLayoutPanel();
            this.msg10_graph_bar_right = new OxyPlot.WindowsForms.PlotView();
            this.graphic_bar_title_right = new UserSoftware.cntrl_panel_blind_panel();
            this.msg10_graph_bar_left = new OxyPlot.WindowsForms.PlotView();
            this.graphic_bar_title_left = new UserSoftware.cntrl_panel_blind_panel();
            this.layout_down_param_left = new System.Windows.Forms.TableLayoutPanel();
            this.param_title_down_left = new UserSoftware.cntrl_panel_value();
            this.param_balance_left = new UserSoftware.cntrl_panel_value();
            this.layout_down_param_right = new System.Windows.Forms.TableLayoutPanel();
            this.param_title_down_right = new UserSoftware.cntrl_panel_value_right();
            this.param_balance_right = new UserSoftware.cntrl_panel_value_right();
            this.layout_btn = new System.Windows.Forms.TableLayoutPanel();
            this.param_oca = new UserSoftware.cntrl_panel_oca();
            this.panelBorderColor2 = new Ixrora.SupportLib.WindowsForms.PanelBorderColor();
            this.btn_export_training_to_fit = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
            this.panelBorderColor1 = new Ixrora.SupportLib.WindowsForms.PanelBorderColor();
            this.btn_record_training = new Ixrora.SupportLib.WindowsForms.ButtonFlat();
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
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.layout_main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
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
            this.lbl_rate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.layout_up.Size = new System.Drawing.Size(999, 345);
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
            this.layout_up_param_left.Size = new System.Drawing.Size(225, 343);
            this.layout_up_param_left.TabIndex = 0;
            // 
            // param_cadence
            // 
            this.param_cadence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_cadence.Location = new System.Drawing.Point(1, 198);
            this.param_cadence.Margin = new System.Windows.Forms.Padding(0);
            this.param_cadence.Name = "param_cadence";
            this.param_cadence.Size = new System.Drawing.Size(223, 144);
            this.param_cadence.TabIndex = 55;
            // 
            // param_power
            // 
            this.param_power.Dock = System.Windows.Forms.DockStyle.Fill;
            this.param_power.Location = new System.Drawing.Point(1, 53);
            this.param_power.Margin = new System.Windows.Forms.Padding(0);
            this.param_power.Name = "param_power";
            this.param_power.Size = new System.Drawing.Size(223, 144);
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
            this.layout_up_graph.Size = new System.Drawing.Size(771, 343);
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
            this.msg10_graph_linear.Size = new System.Drawing.Size(771, 323);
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
            this.layout_down.Location = new System.Drawing.Point(10, 405);
            this.layout_down.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down.Name = "layout_down";
            this.layout_down.RowCount = 1;
            this.layout_down.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 311F));
            this.layout_down.Size = new System.Drawing.Size(999, 172);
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
            this.layout_down_graph.Size = new System.Drawing.Size(549, 172);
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
            this.msg10_graph_bar_right.Size = new System.Drawing.Size(273, 149);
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
            this.msg10_graph_bar_left.Size = new System.Drawing.Size(273, 149);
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
            this.layout_down_param_left.Controls.Add(this.param_title_down_left, 0, 0);
            this.layout_down_param_left.Controls.Add(this.param_balance_left, 0, 1);
            this.layout_down_param_left.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_down_param_left.Location = new System.Drawing.Point(0, 0);
            this.layout_down_param_left.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down_param_left.Name = "layout_down_param_left";
            this.layout_down_param_left.RowCount = 2;
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_param_left.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layout_down_param_left.Size = new System.Drawing.Size(225, 172);
            this.layout_down_param_left.TabIndex = 1;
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
            this.param_balance_left.Size = new System.Drawing.Size(223, 149);
            this.param_balance_left.TabIndex = 54;
            // 
            // layout_down_param_right
            // 
            this.layout_down_param_right.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.layout_down_param_right.ColumnCount = 1;
            this.layout_down_param_right.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout_down_param_right.Controls.Add(this.param_title_down_right, 0, 0);
            this.layout_down_param_right.Controls.Add(this.param_balance_right, 0, 1);
            this.layout_down_param_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layout_down_param_right.Location = new System.Drawing.Point(774, 0);
            this.layout_down_param_right.Margin = new System.Windows.Forms.Padding(0);
            this.layout_down_param_right.Name = "layout_down_param_right";
            this.layout_down_param_right.RowCount = 2;
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout_down_param_right.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layout_down_param_right.Size = new System.Drawing.Size(225, 172);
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
            this.param_balance_right.Size = new System.Drawing.Size(223, 149);
            this.param_balance_right.TabIndex = 1;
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
            this.btn_export_training_to_fit.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.ButtonFlat_SingleColor;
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
            this.btn_record_training.ButtonStyle = Ixrora.SupportLib.WindowsForms.ButtonFlat.Style.ButtonFlat_SingleColor;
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
            // frm_basic_training_INspider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pn_back);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Name = "frm_basic_training_INspider";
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
    }
}
