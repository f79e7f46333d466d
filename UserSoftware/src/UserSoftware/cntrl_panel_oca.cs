/*
 * Shows one row that compares an OCA reading with up to six configured OCP ranges, in an
 * eight-cell table built by the designer. Initialize fills the name cell and the OCP header cells
 * from COcpMgr's configured list, then resets the value cell through SetOca(null). Each SetOca
 * call writes the value text, looks up the nearest OCP and moves the highlight from the previous
 * nearest OCP cell to the new one. It keeps both OCPs in two fields, which GetNearestOcp hands
 * out. Cells are reached by column index through ICntrPanel_GetLabel, and SetDefaultColor repaints
 * all of them with theme colours.
 */
using Ixrora.SupportLib.WindowsForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace UserSoftware
{
    public partial class cntrl_panel_oca : UserControl,
                                           ICntrPanel
    {

        #region [ DECLARATIONS ]

        /// <summary>
        /// Column indexes into the single row; they must agree with the cases in
        /// ICntrPanel_GetLabel and with where the designer placed each cell, e.g. COL_OCP1 = 2
        /// reaches cel_2.
        /// </summary>
        public int COL_OCA_NAME  = 0X00;
        public int COL_OCA_VALUE = 0X01;
        public int COL_OCP1      = 0x02;
        public int COL_OCP2      = 0x03;
        public int COL_OCP3      = 0x04;
        public int COL_OCP4      = 0x05;
        public int COL_OCP5      = 0x06;
        public int COL_OCP6      = 0x07;

        /// <summary>
        /// Nearest OCP before and after the latest SetOca call; null means there was no value or no
        /// nearest OCP was found.
        /// </summary>
        Nullable<COcpMgr.OCP_CFG_DATA> m_old_neareast_ocp;
        Nullable<COcpMgr.OCP_CFG_DATA> m_curr_neareast_ocp;

        #endregion

        #region [ PUBLIC METHODS]

        public cntrl_panel_oca()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            string label = "";
            List<COcpMgr.OCP_CFG_DATA> l_ocp_cfg_data = COcpMgr.Instance.GetAll();

            // OCA
            string oca_text = "OCA";
            string user_text = CDataConversionMgr.Instance.ApplyLanguage(oca_text, CDataConversionMgr.TRANSLATION_DIRECTION.TO_USER);

            this.ICntrPanel_GetLabel(COL_OCA_NAME, 0).Text = user_text + ":";
            // Writes the placeholder value text and moves any stored nearest OCP into the old
            // slot, which also removes its highlight.
            SetOca(null);

            // OCP 1 a 6
            label = "";
            // Entries 0 to 4 of the configured list fill COL_OCP1 to COL_OCP5, and a missing entry
            // leaves its cell empty, e.g. with three entries COL_OCP4 and COL_OCP5 show "".
            if (l_ocp_cfg_data.Count >= 1)
            {
                COcpMgr.OCP_CFG_DATA ocp = l_ocp_cfg_data[0];
                // The header is the name over "min - max (center)" in invariant culture, e.g. 10,
                // 20 and 15 give "10 - 20 (15)".
                label = ocp.name + Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, "{0} - {1} ({2})",
                        ocp.range_min, ocp.range_max, ocp.center_value);

            }
            this.ICntrPanel_GetLabel(COL_OCP1, 0).Text = label;

            label = "";
            if (l_ocp_cfg_data.Count >= 2)
            {
                COcpMgr.OCP_CFG_DATA ocp = l_ocp_cfg_data[1];
                label = ocp.name + Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, "{0} - {1} ({2})",
                        ocp.range_min, ocp.range_max, ocp.center_value);
            }
            this.ICntrPanel_GetLabel(COL_OCP2, 0).Text = label;

            label = "";
            if (l_ocp_cfg_data.Count >= 3)
            {
                COcpMgr.OCP_CFG_DATA ocp = l_ocp_cfg_data[2];
                label = ocp.name + Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, "{0} - {1} ({2})",
                        ocp.range_min, ocp.range_max, ocp.center_value);
            }

            this.ICntrPanel_GetLabel(COL_OCP3, 0).Text = label;

            label = "";
            if (l_ocp_cfg_data.Count >= 4)
            {
                COcpMgr.OCP_CFG_DATA ocp = l_ocp_cfg_data[3];
                label = ocp.name + Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, "{0} - {1} ({2})",
                        ocp.range_min, ocp.range_max, ocp.center_value);
            }
            this.ICntrPanel_GetLabel(COL_OCP4, 0).Text = label;

            label = "";
            if (l_ocp_cfg_data.Count >= 5)
            {
                COcpMgr.OCP_CFG_DATA ocp = l_ocp_cfg_data[4];
                label = ocp.name + Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, "{0} - {1} ({2})",
                        ocp.range_min, ocp.range_max, ocp.center_value);
            }
            this.ICntrPanel_GetLabel(COL_OCP5, 0).Text = label;
            // COL_OCP6 is cleared whatever the list holds.
            this.ICntrPanel_GetLabel(COL_OCP6, 0).Text = "";
        }

        public TableLayoutPanel GetTableLayoutPanel
        {
            get { return layout; }
        }

        /// <summary>
        /// Maps columns 0–7 to cel_0..cel_7 and ignores row because the table has one row; any
        /// other column yields null, so callers that set properties on the result need a valid
        /// column.
        /// </summary>
        public LabelBorderColor ICntrPanel_GetLabel(int column, int row)
        {
            switch (column)
            {
                case 0X00: 
                    return cel_0;
                case 0X01: 
                    return cel_1;
                case 0X02: 
                    return cel_2;
                case 0X03: 
                    return cel_3;
                case 0X04: 
                    return cel_4;
                case 0X05: 
                    return cel_5;
                case 0X06: 
                    return cel_6;
                case 0X07: 
                    return cel_7;
            }

            return null;
        }

        public void SetDefaultColor()
        {
            // Initial color: NOT SELECTED
            int row_count = this.layout.RowCount;
            int col_count = this.layout.ColumnCount;
 
            // Walks every cell position; empty positions give null and are skipped by both checks,
            // since `is` is false for null.
            for (int i = 0; i < col_count; i++)
	        {
                for (int e = 0; e < row_count; e++)
		        {
                    Control control = layout.GetControlFromPosition(i, e);
                    if (control != null)
                    {
                        control.BackColor = Support.AppTheme.OcpBackColor_NotSelected;
                        control.ForeColor = Support.AppTheme.OcpForeColor_NotSelected;
                    }

                    if (control is LabelBorderColor)
                    {
                        (control as LabelBorderColor).BorderBottomColor_ = Support.AppTheme.OcpForeColor_NotSelected;
                        (control as LabelBorderColor).BorderLeftColor_ = Support.AppTheme.OcpForeColor_NotSelected;
                        (control as LabelBorderColor).BorderRightColor_ = Support.AppTheme.OcpForeColor_NotSelected;
                        (control as LabelBorderColor).BorderTopColor_ = Support.AppTheme.OcpForeColor_NotSelected;
                    }
		        }
	        }

            // OCA Name
            Label label = this.ICntrPanel_GetLabel(COL_OCA_NAME, 0);
            // The name and value cells are repainted after the loop so their own theme colours
            // override the not-selected colours just given to every cell.
            label.BackColor = Support.AppTheme.OcaNameBackColor;
            label.ForeColor = Support.AppTheme.OcaNameForeColor;

            // OCA VALUE
            label = this.ICntrPanel_GetLabel(COL_OCA_VALUE, 0);
            label.BackColor = Support.AppTheme.OcaValueBackColor;
            label.ForeColor = Support.AppTheme.OcaValueForeColor;
        }

        /// <summary>
        /// Updates the value text and moves the OCP highlight; callers read the outcome through
        /// GetNearestOcp.
        /// </summary>
        public void SetOca(double? oca)
        {
            Nullable<COcpMgr.OCP_CFG_DATA> ocp = null;
            string label = "";

            // Save last nearest OCP
            m_old_neareast_ocp = m_curr_neareast_ocp;
            // Current is cleared so that it stays null when oca is null or no nearest OCP is
            // found.
            m_curr_neareast_ocp = null;

            if (oca.HasValue)
            {
                // Get nearest OCP
                ocp = COcpMgr.Instance.GetNearestOcp(oca.Value);
                m_curr_neareast_ocp = ocp;
            }

            if (ocp.HasValue)
            {
                // Shows at most one decimal, e.g. 12.34 with a nearest OCP named N gives "12.3º -
                // N", and 12.0 gives "12º - N".
                label = string.Format(CultureInfo.InvariantCulture,"{0:0.#}º - {1}", oca.Value, ocp.Value.name);
            }
            else
            {
                if (oca.HasValue)
                {
                    // A value with no nearest OCP keeps the "OCP" placeholder, e.g. "12.3º - OCP
                    // -"; a null value gives "- - OCP -".
                    label = string.Format(CultureInfo.InvariantCulture, "{0:0.#}º - {1} -", oca.Value, "OCP");
                }
                else
                {
                    label = string.Format(CultureInfo.InvariantCulture, "- - {0} -", "OCP");
                }
            }

            this.ICntrPanel_GetLabel(COL_OCA_VALUE, 0).Text = label;

            // Hide last nearest OCP
            if (m_old_neareast_ocp.HasValue)
            {
                // OCP ids count from COcpMgr.FIRST_ID, so id FIRST_ID lands in column 2 and
                // FIRST_ID + 3 in column 5; ids that fall outside columns 0–7 make
                // ICntrPanel_GetLabel return null.
                int column = COL_OCP1 + m_old_neareast_ocp.Value.id - COcpMgr.FIRST_ID;
                Label label_wind = this.ICntrPanel_GetLabel(column, 0);

                label_wind.BackColor = Support.AppTheme.OcpBackColor_NotSelected;
                label_wind.ForeColor = Support.AppTheme.OcpForeColor_NotSelected;
            }

            // Display current OCP
            if (m_curr_neareast_ocp.HasValue)
            {
                // Highlighting runs after the old cell is reset, so when the same OCP stays
                // nearest its cell ends up selected rather than cleared.
                int column = COL_OCP1 + m_curr_neareast_ocp.Value.id - COcpMgr.FIRST_ID;
                Label label_wind = this.ICntrPanel_GetLabel(column, 0);

                label_wind.BackColor = Support.AppTheme.OcpBackColor_Selected;
                label_wind.ForeColor = Support.AppTheme.OcpForeColor_Selected;
            }
        }

        /// <summary>
        /// Returns the pair stored by the latest SetOca call; the old value is the one that was
        /// current before that call.
        /// </summary>
        public void GetNearestOcp(out Nullable<COcpMgr.OCP_CFG_DATA> curr_nearest_ocp, out Nullable<COcpMgr.OCP_CFG_DATA> old_nearest_ocp)
        {
            curr_nearest_ocp = m_curr_neareast_ocp;
            old_nearest_ocp = m_old_neareast_ocp;
        }

        #endregion
    }
}
