/*
 * A modal dialog that edits an advanced-training configuration: a graph type, linear or polar, and
 * for each type a list of measurement slots that each hold a selected flag and a measurement id.
 * The caller sets CfgAdvancedTrainingData and calls ShowWindow, which checks the radio for the
 * stored type and fills the six measurement controls from that type's list through UpdateView.
 * Measurement names are translated to the user's language when shown and back when read, and ids
 * are turned into names and back by CPWRMeasMgr. OK writes the graph type and the controls' state
 * into that type's list only and sets DialogResult_ to true; UpdateView only reads the data, so
 * Cancel leaves it as it was.
 */
namespace UserSoftware
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Ixrora.SupportLib.WindowsForms;
    using TestSoftware;
    using Support;
    using static CfgDataMgr;
    
    public class frm_edit_cfg_data_advanced_training : Form
    {
        /// <summary>
        /// The six measurement controls in display order; entry i is bound to item i of the linear
        /// or polar list and gets ControlIndex i, so change events report it.
        /// </summary>
        private List<cntrl_edit_cfg_data_meas>      m_meas_list;

        /// <summary>
        /// Set by the Load handler and returned by IPanelMain_QueryHide, so the panel closer sees
        /// true only after the form has loaded.
        /// </summary>
        private bool        m_form_loaded = false;

        /// <summary>
        /// Must be set before ShowWindow, since ShowWindow, UpdateView and the OK handler
        /// dereference it; OK edits its lists in place.
        /// </summary>
        public CfgDataMgr.Cfg_Advanced_Training_Data CfgAdvancedTrainingData { get; set; }
        
        /// <summary>
        /// True only after OK finishes its write-back; false after Cancel, and left at its default
        /// false if the window is closed any other way.
        /// </summary>
        public bool DialogResult_ { get; set; }

        /**************************************************************/
        /// <summary>
        /// Constructor
        /// </summary>
        ///
        public frm_edit_cfg_data_advanced_training()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it sets text on the controls that call
            // creates.
            ApplyLanguage();

            // Color Fixer
            CTheme.FixColors(this);
            
            // Set after FixColors so the theme's default back color wins for the form itself.
            BackColor = AppTheme.BackColor_Def;

            gb_graphic_type.CaptionBackColor = AppTheme.GroupBox2BackColor;
            gb_graphic_type.CaptionForeColor = AppTheme.GroupBox2ForeColor;
            gb_fast_data.CaptionBackColor = AppTheme.GroupBox2BackColor;
            gb_fast_data.CaptionForeColor = AppTheme.GroupBox2ForeColor;
            gb_slow_data.CaptionBackColor = AppTheme.GroupBox2BackColor;
            gb_slow_data.CaptionForeColor = AppTheme.GroupBox2ForeColor;

            // The order of these adds defines the slot index: meas1 and meas2 sit in the fast-data
            // group, meas3 to meas6 in the slow-data group.
            m_meas_list = new List<cntrl_edit_cfg_data_meas>();
            m_meas_list.Add(meas1);
            m_meas_list.Add(meas2);
            m_meas_list.Add(meas3);
            m_meas_list.Add(meas4);
            m_meas_list.Add(meas5);
            m_meas_list.Add(meas6);

            foreach (cntrl_edit_cfg_data_meas meas in m_meas_list)
            {
                meas.EventMeasChange += OnMeasChange;
                meas.SetForeColor = CTheme.ForeColor;
            }

            // The designer gives every control ControlIndex 0; this loop replaces it with the slot
            // position. The list has six entries, so indexing throws if the constant is larger.
            for (int i = 0; i < CGlobal.PWR_FREQ_ADVACED_meas_max; i++)
            {
                m_meas_list[i].ControlIndex = i;
            }
        }

        /**************************************************************/
        /// <summary>
        /// Open Show Window.
        /// </summary>
        /// 
        public void ShowWindow(Form parent)
        {
            // UpdateView is called explicitly with the stored type, so the controls match the data
            // even when the radio was already checked and setting Checked raises no event.
            if (CfgAdvancedTrainingData.graph_type == Cfg_Advanced_Training_Data_GraphType.LINEAR)
            {
                radio_linear.Checked = true;
                UpdateView(Cfg_Advanced_Training_Data_GraphType.LINEAR);
                radio_linear.Focus();
            }
            else
            {
                radio_polar.Checked = true;                
                UpdateView(Cfg_Advanced_Training_Data_GraphType.POLAR);
                radio_polar.Focus();
            }

            // Blocks until Close is called; the caller then reads DialogResult_ and
            // CfgAdvancedTrainingData.
            this.ShowDialog(parent);
        }

        /**************************************************************/
        /// <summary>
        /// This function is called by panel closer.
        /// </summary>
        ///
        public bool IPanelMain_QueryHide()
        {
            // Form is off for sure.
            if (m_form_loaded == false)
                return false;

            return true;
        }

        /**************************************************************/
        /// <summary>
        /// This function is called by panel closer after IPanelMain_QueryHide is called.
        /// </summary>
        ///
        public void IPanelMain_Hide()
        {
        }

        /**************************************************************/
        /// <summary>
        /// ApplyLanguage function.
        /// </summary>
        /// 
        private void ApplyLanguage()
        {
            this.Text = MsgLocale.frm_edit_cfg_data_advanced_training_gb_caption;
            gb_graphic_type.Caption = MsgLocale.frm_edit_cfg_data_advanced_training_gb_graphic_type;
            // 1000d divided by samples per second gives milliseconds per sample for the caption,
            // e.g. a rate of 50 gives 20. Double division avoids integer truncation.
            gb_fast_data.Caption = String.Format(MsgLocale.frm_edit_cfg_data_advanced_training_gb_fast_data, 1000d / CGlobal.PWR_FREQ_ADVACED_rate_fastdata_samplespersec);
            gb_slow_data.Caption = String.Format(MsgLocale.frm_edit_cfg_data_advanced_training_gb_slow_data, 1000d / CGlobal.PWR_FREQ_ADVACED_rate_slowdata_samplespersec);
            radio_polar.Text = MsgLocale.frm_edit_cfg_data_advanced_training_radio_polar;
            radio_linear.Text = MsgLocale.frm_edit_cfg_data_advanced_training_radio_linear;
            btn_ok.Text_ = MsgLocale.btn_OK;
            btn_cancel.Text_ = MsgLocale.btn_Cancel;
        }

        /**************************************************************/
        /// <summary>
        /// Form Load.
        /// </summary>
        /// 
        private void frm_edit_cfg_data_advanced_training_Load(object sender, EventArgs e)
        {
            m_form_loaded = true;
        }

        /**************************************************************/
        /// <summary>
        /// Measure change: updates the unit of the changed control.
        /// </summary>
        /// 
        private void OnMeasChange(int control_inx)
        {
            try
            {
                // The control holds the name in the user's language, so it is translated back to
                // the internal name that GetUserUnit expects, and the unit is translated again for
                // display. Any error is shown as a warning instead of leaving the event handler.
                string meas_name = ApplyLanguage_FromUser(m_meas_list[control_inx].GetMeasName);
                string meas_unit = CDataConversionMgr.Instance.ApplyLanguage(CDataConversionMgr.Instance.GetUserUnit(meas_name), CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                m_meas_list[control_inx].MeasUnit = meas_unit;
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null);
            }
        }

        /**************************************************************/
        /// <summary>
        /// Ok button.
        /// </summary>
        /// 
        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                CfgAdvancedTrainingData.graph_type = radio_linear.Checked ? Cfg_Advanced_Training_Data_GraphType.LINEAR : Cfg_Advanced_Training_Data_GraphType.POLAR;
                
                List<Cfg_Advanced_Training_Data_Item> meas_data_list;
                // The checked radio chooses which list receives the edits; the other type's list
                // is not touched.
                if (radio_linear.Checked)
                {
                    CfgAdvancedTrainingData.graph_type = Cfg_Advanced_Training_Data_GraphType.LINEAR;
                    meas_data_list = CfgAdvancedTrainingData.linear_meas_list;
                }
                else
                {
                    CfgAdvancedTrainingData.graph_type = Cfg_Advanced_Training_Data_GraphType.POLAR;
                    meas_data_list = CfgAdvancedTrainingData.polar_meas_list;
                }

                // For each slot this copies the selected flag and maps the shown name back to an
                // internal name and then to an id. Slots 0 and 1 still copy MeasSelected though
                // their checkbox is hidden. If a lookup throws, earlier slots and graph_type are
                // already written and the dialog stays open.
                for (int i = 0; i < CGlobal.PWR_FREQ_ADVACED_meas_max; i++)
                {
                    meas_data_list[i].is_meas_selected = m_meas_list[i].MeasSelected;
                    string meas_name = ApplyLanguage_FromUser(m_meas_list[i].GetMeasName);
                    int meas_id = CPWRMeasMgr.Instance.GetIdFromName(meas_name);
                    meas_data_list[i].meas_id = meas_id;
                }

                // Set before Close so the value is in place when ShowDialog returns to the caller.
                DialogResult_ = true;
                Close();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null);
            }
        }

        /**************************************************************/
        /// <summary>
        /// Cancel button.
        /// </summary>
        /// 
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Marks the dialog as declined; the configuration object is left as it was.
                DialogResult_ = false;
                Close();
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null);
            }
        }

        /**************************************************************/
        /// <summary>
        /// UpdateView function.
        /// </summary>
        /// 
        private void UpdateView(Cfg_Advanced_Training_Data_GraphType view)
        {
            // Set Views
            List<Cfg_Advanced_Training_Data_Item> meas_data_list;
            // Only reads from the chosen list, so switching radios changes what is shown, not the
            // data.
            if(view == Cfg_Advanced_Training_Data_GraphType.LINEAR)
            {
                meas_data_list = CfgAdvancedTrainingData.linear_meas_list;
            }
            else
            {
                meas_data_list = CfgAdvancedTrainingData.polar_meas_list;
            }

            // Create description of components.
            for (int i = 0; i < CGlobal.PWR_FREQ_ADVACED_meas_max; i++)
            {
                // Unselectable First two measures. There is no sense to draw or include in AdvancedTraining
                // without selecting either angle and magnitude.
                m_meas_list[i].MeasSelectedVisible = (i < 2) ? false : true; // Hide/Show

                // Create description of component.
                m_meas_list[i].MeasDesc = String.Format(MsgLocale.frm_edit_cfg_data_advanced_training_UpdateView_msg_select_parameter, (i + 1).ToString());


                // Selected
                bool meas_selected = meas_data_list[i].is_meas_selected;

                // Setup selected measure.
                string meas_name = CPWRMeasMgr.Instance.GetNameFromId(meas_data_list[i].meas_id);
                // GetNameFromId returns the internal name, so no FROM_USER step is needed before
                // the unit lookup, unlike in OnMeasChange.
                string meas_unit = CDataConversionMgr.Instance.ApplyLanguage(CDataConversionMgr.Instance.GetUserUnit(meas_name), CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
                List<string> meas_name_list = CPWRMeasMgr.Instance.GetAllNames();

                // Create component and add to panel.
                m_meas_list[i].MeasSelected = meas_selected;
                // Both the list and the current name are translated TO_USER, so the selected name
                // matches an entry of the shown list.
                m_meas_list[i].SetMeasNames(ApplyLanguage_ToUser(meas_name_list), ApplyLanguage_ToUser(meas_name));
                m_meas_list[i].MeasUnit = meas_unit;
            }

            // In polar view slots 0 and 1 get narrower name lists and an extra description line,
            // replacing what the loop above set. MeasDesc was reset by the loop, so the appended
            // line does not build up over repeated calls.
            if (view == Cfg_Advanced_Training_Data_GraphType.POLAR)
            { 
                // Set Angle control
                {
                    {
                        // Slot 0 offers only the angle names from GetNames_PolarGraph_Angle.
                        int meas_inx = 0;
                        m_meas_list[meas_inx].MeasDesc += Environment.NewLine + MsgLocale.frm_edit_cfg_data_advanced_training_UpdateView_msg_angle;

                        string meas_name = CPWRMeasMgr.Instance.GetNameFromId(meas_data_list[meas_inx].meas_id);
                        List<string> meas_name_list = CPWRMeasMgr.Instance.GetNames_PolarGraph_Angle();
                        m_meas_list[meas_inx].SetMeasNames(ApplyLanguage_ToUser(meas_name_list), ApplyLanguage_ToUser(meas_name));
                    }
                }
                {
                    {
                        // Slot 1 offers only the names from GetNames_PolarGraph_Meas.
                        int meas_inx = 1;
                        m_meas_list[meas_inx].MeasDesc += Environment.NewLine + MsgLocale.frm_edit_cfg_data_advanced_training_UpdateView_msg_magnitude;

                        string meas_name = CPWRMeasMgr.Instance.GetNameFromId(meas_data_list[meas_inx].meas_id);
                        List<string> meas_name_list = CPWRMeasMgr.Instance.GetNames_PolarGraph_Meas();
                        m_meas_list[meas_inx].SetMeasNames(ApplyLanguage_ToUser(meas_name_list), ApplyLanguage_ToUser(meas_name));
                    }
                }
            }
        }

        private string ApplyLanguage_ToUser(string meas_name)
        {
            string new_meas_name = CDataConversionMgr.Instance.ApplyLanguage(meas_name, CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);
            return new_meas_name;
        }

        /// <summary>
        /// Builds a new list with each name translated; the input list is not changed, and an empty
        /// list gives an empty list.
        /// </summary>
        private List<string> ApplyLanguage_ToUser(List<string> list_meas_name)
        {
            List<string> new_list_meas_name = new List<string>();
            foreach(string meas_name in list_meas_name)
            {
                new_list_meas_name.Add(ApplyLanguage_ToUser(meas_name));
            }

            return new_list_meas_name;
        }

        /// <summary>
        /// Reverse of ApplyLanguage_ToUser: turns a shown name back into the internal name that the
        /// managers look up.
        /// </summary>
        private string ApplyLanguage_FromUser(string meas_name)
        {
            string new_meas_name = CDataConversionMgr.Instance.ApplyLanguage(meas_name, CDataConversionMgr.TRANSLATION_DIRECTION.FROM_USER);
            return new_meas_name;
        }

        private List<string> ApplyLanguage_FromUser(List<string> list_meas_name)
        {
            List<string> new_list_meas_name = new List<string>();
            foreach (string meas_name in list_meas_name)
            {
                new_list_meas_name.Add(ApplyLanguage_FromUser(meas_name));
            }

            return new_list_meas_name;
        }

        /**************************************************************/
        /// <summary>
        /// Linear graph type selected.
        /// </summary>
        /// 
        private void radio_linear_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged is raised both when this radio becomes checked and when it becomes
            // unchecked, and this handler calls UpdateView for LINEAR in either case.
            try
            {
                UpdateView(Cfg_Advanced_Training_Data_GraphType.LINEAR);
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null);
            }
        }

        /**************************************************************/
        /// <summary>
        /// Polar graph type selected.
        /// </summary>
        /// 
        private void radio_polar_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the linear handler; errors are shown as a warning instead of
                // propagating.
                UpdateView(Cfg_Advanced_Training_Data_GraphType.POLAR);
            }
            catch (Exception ex)
            {
                UserWindows.ShowWarning(ex, null);
            }
        }

        #region Designer

        /// <summary>
        /// Holds designer components; the Dispose override below disposes it when disposing is
        /// true.
        /// </summary>
        private IContainer components = null;
        private ButtonFlat btn_ok;
        private GroupBoxRounded gb_graphic_type;
        private RadioButtonColor radio_polar;
        private RadioButtonColor radio_linear;
        private GroupBoxRounded gb_fast_data;
        private cntrl_edit_cfg_data_meas meas2;
        private cntrl_edit_cfg_data_meas meas1;
        private GroupBoxRounded gb_slow_data;
        private cntrl_edit_cfg_data_meas meas6;
        private cntrl_edit_cfg_data_meas meas3;
        private cntrl_edit_cfg_data_meas meas5;
        private cntrl_edit_cfg_data_meas meas4;
        private ButtonFlat btn_cancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btn_ok has DialogResult None, so the form closes only through Close in btn_ok_Click
        /// after the write-back succeeds. btn_cancel carries DialogResult.Cancel and is the form's
        /// CancelButton, so Escape also triggers its click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frm_edit_cfg_data_advanced_training));
            this.btn_ok = new ButtonFlat();
            this.gb_graphic_type = new GroupBoxRounded();
            this.radio_polar = new RadioButtonColor();
            this.radio_linear = new RadioButtonColor();
            this.gb_fast_data = new GroupBoxRounded();
            this.meas2 = new cntrl_edit_cfg_data_meas();
            this.meas1 = new cntrl_edit_cfg_data_meas();
            this.gb_slow_data = new GroupBoxRounded();
            this.meas6 = new cntrl_edit_cfg_data_meas();
            this.meas3 = new cntrl_edit_cfg_data_meas();
            this.meas5 = new cntrl_edit_cfg_data_meas();
            this.meas4 = new cntrl_edit_cfg_data_meas();
            this.btn_cancel = new ButtonFlat();
            this.gb_graphic_type.SuspendLayout();
            this.gb_fast_data.SuspendLayout();
            this.gb_slow_data.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_ok
            // 
            this.btn_ok.BackColor = Color.Transparent;
            this.btn_ok.BackColor_Hover = Color.Gray;
            this.btn_ok.BackColor_None = Color.White;
            this.btn_ok.BackColor_Pressed = Color.DarkRed;
            this.btn_ok.ButtonStyle = ButtonFlat.Style.Flat;
            this.btn_ok.CornerRadius = 0;
            this.btn_ok.DialogResult = DialogResult.None;
            this.btn_ok.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.btn_ok.ForeColor_Hover = Color.White;
            this.btn_ok.ForeColor_None = Color.Black;
            this.btn_ok.ForeColor_Pressed = Color.White;
            this.btn_ok.Image_Hover = null;
            this.btn_ok.Image_None = null;
            this.btn_ok.Image_Pressed = null;
            this.btn_ok.Location = new Point(172, 444);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(83, 41);
            this.btn_ok.TabIndex = 63;
            this.btn_ok.Text_ = "Ok";
            this.btn_ok.Click += new EventHandler(this.btn_ok_Click);
            // 
            // gb_graphic_type
            // 
            this.gb_graphic_type.BackgroundColor = Color.White;
            this.gb_graphic_type.BackgroundColorGradient = Color.FromArgb(227, 235, 246);
            this.gb_graphic_type.BackgroundGradientMode = GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_graphic_type.BorderColor = Color.FromArgb(141, 178, 227);
            this.gb_graphic_type.BorderWidth = 1F;
            this.gb_graphic_type.Caption = "GRAPHIC TYPE";
            this.gb_graphic_type.CaptionAlignment = GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_graphic_type.CaptionBackColor = Color.FromArgb(194, 217, 240);
            this.gb_graphic_type.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gb_graphic_type.CaptionForeColor = SystemColors.ControlText;
            this.gb_graphic_type.CaptionHeight = 25;
            this.gb_graphic_type.CaptionPadding = new Padding(10);
            this.gb_graphic_type.CaptionVisible = true;
            this.gb_graphic_type.Controls.Add(this.radio_polar);
            this.gb_graphic_type.Controls.Add(this.radio_linear);
            this.gb_graphic_type.CornerRadius = 1;
            this.gb_graphic_type.Corners = GroupBoxRounded.GroupBoxCorners.All;
            this.gb_graphic_type.DropShadowThickness = 3;
            this.gb_graphic_type.DropShadowVisible = false;
            this.gb_graphic_type.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gb_graphic_type.Location = new Point(56, 33);
            this.gb_graphic_type.MinimumSize = new Size(10, 10);
            this.gb_graphic_type.Name = "gb_graphic_type";
            this.gb_graphic_type.Size = new Size(426, 68);
            this.gb_graphic_type.TabIndex = 65;
            this.gb_graphic_type.TabStop = false;
            // 
            // radio_polar
            // 
            this.radio_polar.AutoSize = true;
            this.radio_polar.BoxSize = 13;
            this.radio_polar.InnerColor = SystemColors.ControlText;
            this.radio_polar.Location = new Point(26, 37);
            this.radio_polar.Name = "radio_polar";
            this.radio_polar.Size = new Size(95, 17);
            this.radio_polar.TabIndex = 0;
            this.radio_polar.TabStop = true;
            this.radio_polar.Text = "Torque 360º";
            this.radio_polar.UseVisualStyleBackColor = true;
            this.radio_polar.CheckedChanged += new EventHandler(this.radio_polar_CheckedChanged);
            // 
            // radio_linear
            // 
            this.radio_linear.AutoSize = true;
            this.radio_linear.BoxSize = 13;
            this.radio_linear.InnerColor = SystemColors.ControlText;
            this.radio_linear.Location = new Point(143, 37);
            this.radio_linear.Name = "radio_linear";
            this.radio_linear.Size = new Size(60, 17);
            this.radio_linear.TabIndex = 1;
            this.radio_linear.TabStop = true;
            this.radio_linear.Text = "Linear";
            this.radio_linear.UseVisualStyleBackColor = true;
            this.radio_linear.CheckedChanged += new EventHandler(this.radio_linear_CheckedChanged);
            // 
            // gb_fast_data
            // 
            this.gb_fast_data.BackgroundColor = Color.White;
            this.gb_fast_data.BackgroundColorGradient = Color.FromArgb(227, 235, 246);
            this.gb_fast_data.BackgroundGradientMode = GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_fast_data.BorderColor = Color.FromArgb(141, 178, 227);
            this.gb_fast_data.BorderWidth = 1F;
            this.gb_fast_data.Caption = "FAST DATA";
            this.gb_fast_data.CaptionAlignment = GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_fast_data.CaptionBackColor = Color.FromArgb(194, 217, 240);
            this.gb_fast_data.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gb_fast_data.CaptionForeColor = SystemColors.ControlText;
            this.gb_fast_data.CaptionHeight = 25;
            this.gb_fast_data.CaptionPadding = new Padding(10);
            this.gb_fast_data.CaptionVisible = true;
            this.gb_fast_data.Controls.Add(this.meas2);
            this.gb_fast_data.Controls.Add(this.meas1);
            this.gb_fast_data.CornerRadius = 1;
            this.gb_fast_data.Corners = GroupBoxRounded.GroupBoxCorners.All;
            this.gb_fast_data.DropShadowThickness = 3;
            this.gb_fast_data.DropShadowVisible = false;
            this.gb_fast_data.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gb_fast_data.Location = new Point(56, 116);
            this.gb_fast_data.MinimumSize = new Size(10, 10);
            this.gb_fast_data.Name = "gb_fast_data";
            this.gb_fast_data.Size = new Size(426, 114);
            this.gb_fast_data.TabIndex = 66;
            this.gb_fast_data.TabStop = false;
            // 
            // meas2
            // 
            this.meas2.ControlIndex = 0;
            this.meas2.Location = new Point(9, 71);
            this.meas2.MeasDesc = "Maximum:";
            this.meas2.MeasSelected = false;
            this.meas2.Name = "meas2";
            this.meas2.Size = new Size(409, 34);
            this.meas2.TabIndex = 19;
            // 
            // meas1
            // 
            this.meas1.ControlIndex = 0;
            this.meas1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.meas1.Location = new Point(9, 35);
            this.meas1.MeasDesc = "Maximum:";
            this.meas1.MeasSelected = false;
            this.meas1.Name = "meas1";
            this.meas1.Size = new Size(409, 34);
            this.meas1.TabIndex = 18;
            // 
            // gb_slow_data
            // 
            this.gb_slow_data.BackgroundColor = Color.White;
            this.gb_slow_data.BackgroundColorGradient = Color.FromArgb(227, 235, 246);
            this.gb_slow_data.BackgroundGradientMode = GroupBoxRounded.GroupBoxGradientMode.None;
            this.gb_slow_data.BorderColor = Color.FromArgb(141, 178, 227);
            this.gb_slow_data.BorderWidth = 1F;
            this.gb_slow_data.Caption = "SLOW DATA";
            this.gb_slow_data.CaptionAlignment = GroupBoxRounded.GroupBoxCaptionAlignment.Left;
            this.gb_slow_data.CaptionBackColor = Color.FromArgb(194, 217, 240);
            this.gb_slow_data.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gb_slow_data.CaptionForeColor = SystemColors.ControlText;
            this.gb_slow_data.CaptionHeight = 25;
            this.gb_slow_data.CaptionPadding = new Padding(10);
            this.gb_slow_data.CaptionVisible = true;
            this.gb_slow_data.Controls.Add(this.meas6);
            this.gb_slow_data.Controls.Add(this.meas3);
            this.gb_slow_data.Controls.Add(this.meas5);
            this.gb_slow_data.Controls.Add(this.meas4);
            this.gb_slow_data.CornerRadius = 1;
            this.gb_slow_data.Corners = GroupBoxRounded.GroupBoxCorners.All;
            this.gb_slow_data.DropShadowThickness = 3;
            this.gb_slow_data.DropShadowVisible = false;
            this.gb_slow_data.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gb_slow_data.Location = new Point(56, 245);
            this.gb_slow_data.MinimumSize = new Size(10, 10);
            this.gb_slow_data.Name = "gb_slow_data";
            this.gb_slow_data.Size = new Size(426, 181);
            this.gb_slow_data.TabIndex = 67;
            this.gb_slow_data.TabStop = false;
            // 
            // meas6
            // 
            this.meas6.ControlIndex = 0;
            this.meas6.Location = new Point(9, 143);
            this.meas6.MeasDesc = "Maximum:";
            this.meas6.MeasSelected = false;
            this.meas6.Name = "meas6";
            this.meas6.Size = new Size(409, 34);
            this.meas6.TabIndex = 22;
            // 
            // meas3
            // 
            this.meas3.ControlIndex = 0;
            this.meas3.Location = new Point(9, 35);
            this.meas3.MeasDesc = "Maximum:";
            this.meas3.MeasSelected = false;
            this.meas3.Name = "meas3";
            this.meas3.Size = new Size(409, 34);
            this.meas3.TabIndex = 19;
            // 
            // meas5
            // 
            this.meas5.ControlIndex = 0;
            this.meas5.Location = new Point(9, 107);
            this.meas5.MeasDesc = "Maximum:";
            this.meas5.MeasSelected = false;
            this.meas5.Name = "meas5";
            this.meas5.Size = new Size(409, 34);
            this.meas5.TabIndex = 21;
            // 
            // meas4
            // 
            this.meas4.ControlIndex = 0;
            this.meas4.Location = new Point(9, 71);
            this.meas4.MeasDesc = "Maximum:";
            this.meas4.MeasSelected = false;
            this.meas4.Name = "meas4";
            this.meas4.Size = new Size(409, 34);
            this.meas4.TabIndex = 20;
            // 
            // btn_cancel
            // 
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.BackColor_Hover = Color.Gray;
            this.btn_cancel.BackColor_None = Color.White;
            this.btn_cancel.BackColor_Pressed = Color.DarkRed;
            this.btn_cancel.ButtonStyle = ButtonFlat.Style.Flat;
            this.btn_cancel.CornerRadius = 0;
            this.btn_cancel.DialogResult = DialogResult.Cancel;
            this.btn_cancel.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.btn_cancel.ForeColor_Hover = Color.White;
            this.btn_cancel.ForeColor_None = Color.Black;
            this.btn_cancel.ForeColor_Pressed = Color.White;
            this.btn_cancel.Image_Hover = null;
            this.btn_cancel.Image_None = null;
            this.btn_cancel.Image_Pressed = null;
            this.btn_cancel.Location = new Point(286, 444);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(83, 41);
            this.btn_cancel.TabIndex = 64;
            this.btn_cancel.Text_ = "Cancel";
            this.btn_cancel.Click += new EventHandler(this.btn_cancel_Click);
            // 
            // frm_edit_cfg_data_advanced_training
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new Size(539, 518);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.gb_graphic_type);
            this.Controls.Add(this.gb_fast_data);
            this.Controls.Add(this.gb_slow_data);
            this.Controls.Add(this.btn_cancel);
            this.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_edit_cfg_data_advanced_training";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.frm_edit_cfg_data_advanced_training_Load);
            this.gb_graphic_type.ResumeLayout(false);
            this.gb_graphic_type.PerformLayout();
            this.gb_fast_data.ResumeLayout(false);
            this.gb_slow_data.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
