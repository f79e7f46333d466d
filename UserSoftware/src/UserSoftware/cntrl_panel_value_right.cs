/*
 * Mirror of the left-aligned value panel: the same four bordered cells in reverse order, with the
 * narrow colour cell at the far right and the average cell at the far left.
 */
using System.Windows.Forms;

using Ixrora.SupportLib.WindowsForms;

namespace UserSoftware
{
    public partial class cntrl_panel_value_right : UserControl, ICntrPanel
    {
        #region ICntrPanel
        /// <summary>
        /// These indices follow the reversed column order, so code that uses the fields reaches the
        /// matching cell on either panel, while literal numbers reach different cells.
        /// </summary>
        public int COL_NAME     = 2;
        public int COL_VAL_INST = 1;
        public int COL_VAL_AVG  = 0;
        public int COL_COLOR    = 3;
        //
        public cntrl_panel_value_right()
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
        /// Returns the cell by column alone; row is ignored and any other column gives null.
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
