/*
 * A one-row, two-column table of bordered labels for a timer's name and value. The constructor
 * builds both cells through NewCell, so they share border and font settings. ICntrPanel_GetLabel
 * hands them out by column.
 */
using System.Drawing;
using System.Windows.Forms;

using Ixrora.SupportLib.WindowsForms;

namespace UserSoftware
{
    /// <summary>
    /// Two bordered cells in one row: the timer's name and its value. Same shape as
    /// cntrl_panel_value without the colour marker and the average.
    /// </summary>
    public class cntrl_panel_timer : UserControl, ICntrPanel
    {
        #region ICntrPanel
        /// <summary>
        /// Column indexes of the name and value cells. ICntrPanel_GetLabel switches on the literal
        /// values 0 and 1, not on these fields.
        /// </summary>
        public int COL_NAME = 0;
        public int COL_VAL  = 1;

        private TableLayoutPanel layout;
        private LabelBorderColor cel_0;
        private LabelBorderColor cel_1;

        public cntrl_panel_timer()
        {
            layout = new TableLayoutPanel();
            layout.ColumnCount = 2;
            // The name column is fixed at 115 px, and the value column takes the remaining width.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 115F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.RowCount = 1;
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.Dock = DockStyle.Fill;
            layout.Margin = new Padding(0);
            cel_0 = NewCell(FontStyle.Bold, ContentAlignment.MiddleLeft);
            cel_1 = NewCell(FontStyle.Regular, ContentAlignment.MiddleCenter);
            layout.Controls.Add(cel_0, 0, 0);
            layout.Controls.Add(cel_1, 1, 0);
            this.Controls.Add(layout);
        }

        public TableLayoutPanel GetTableLayoutPanel {
            get {
                return layout;
            }
        }

        /// <summary>
        /// The row argument is ignored since there is one row; columns other than 0 and 1 give
        /// null.
        /// </summary>
        public LabelBorderColor ICntrPanel_GetLabel(int column, int row) {
            switch (column) {
                case 0:     return cel_0;
                case 1:     return cel_1;
                default:    return null;
            }
        }
        #endregion

        /// <summary>
        /// Each cell gets a 1-px black border on every side, fills its table cell with no margin,
        /// and uses a 9-pt font in the given style and alignment.
        /// </summary>
        private static LabelBorderColor NewCell(FontStyle style, ContentAlignment align)
        {
            LabelBorderColor cel = new LabelBorderColor();
            cel.BorderBottom_ = cel.BorderLeft_ = cel.BorderRight_ = cel.BorderTop_ = true;
            cel.BorderBottomColor_ = cel.BorderLeftColor_ = cel.BorderRightColor_ = cel.BorderTopColor_ = Color.Black;
            cel.BorderBottomSize_ = cel.BorderLeftSize_ = cel.BorderRightSize_ = cel.BorderTopSize_ = 1;
            cel.Dock = DockStyle.Fill;
            cel.Margin = new Padding(0);
            cel.Font = new Font("Microsoft Sans Serif", 9F, style, GraphicsUnit.Point, ((byte)(0)));
            cel.TextAlign = align;
            return cel;
        }
    }
}
