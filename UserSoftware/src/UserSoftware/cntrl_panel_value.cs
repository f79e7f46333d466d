/*
 * A one-row table of four bordered labels: a narrow colour cell, then name, instant value and
 * average value, reached by column index through ICntrPanel_GetLabel.
 */
using System.Windows.Forms;

using Ixrora.SupportLib.WindowsForms;

namespace UserSoftware
{
    public partial class cntrl_panel_value : UserControl, ICntrPanel
    {
        #region ICntrPanel
        /// <summary>
        /// Column indices for this left-to-right order; the constructor uses them to clear the
        /// designer placeholder text from the name and both value cells.
        /// </summary>
        public int COL_NAME     = 1;
        public int COL_VAL_INST = 2;
        public int COL_VAL_AVG  = 3;
        public int COL_COLOR    = 0;
        //
        public cntrl_panel_value()
        {
            InitializeComponent();

            (this.ICntrPanel_GetLabel(COL_NAME, 0)).Text="";
            (this.ICntrPanel_GetLabel(COL_VAL_INST, 0)).Text="";
            (this.ICntrPanel_GetLabel(COL_VAL_AVG, 0)).Text="";
        }
        public TableLayoutPanel GetTableLayoutPanel {
            get {
                return layout;
            }
        }
        /// <summary>
        /// Only the column selects a cell; row is ignored, and columns outside 0 to 3 return null.
        /// </summary>
        public LabelBorderColor ICntrPanel_GetLabel(int column, int row) {
            switch (column) {
                case 0:     return cel_0;
                case 1:     return cel_1;
                case 2:     return cel_2;
                case 3:     return cel_3;
                default:    return null;
            }
        }
        #endregion
    }
}
