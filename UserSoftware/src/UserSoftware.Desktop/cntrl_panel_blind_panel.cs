/*
 * A one-cell table filled by a label with a 1-px border on all four sides; the owner reaches it
 * through GetTableLayoutPanel to set its look.
 */
using System.Windows.Forms;

using Ixrora.SupportLib.WindowsForms;

namespace UserSoftware
{
    /// <summary>
    /// A plain title strip: one bordered cell that the panels colour through its layout.
    /// </summary>
    public class cntrl_panel_blind_panel : UserControl
    {
        private TableLayoutPanel layout;

        public cntrl_panel_blind_panel()
        {
            layout = new TableLayoutPanel();
            layout.ColumnCount = 1;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.RowCount = 1;
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            layout.Dock = DockStyle.Fill;
            layout.Margin = new Padding(0);
            LabelBorderColor cel_0 = new LabelBorderColor();
            // All four borders are switched on at 1 px; unlike the timer's cells, no border colour
            // or font is set here.
            cel_0.BorderBottom_ = cel_0.BorderLeft_ = cel_0.BorderRight_ = cel_0.BorderTop_ = true;
            cel_0.BorderBottomSize_ = cel_0.BorderLeftSize_ = cel_0.BorderRightSize_ = cel_0.BorderTopSize_ = 1;
            cel_0.Dock = DockStyle.Fill;
            cel_0.Margin = new Padding(0);
            layout.Controls.Add(cel_0, 0, 0);
            this.Controls.Add(layout);
        }

        /// <summary>
        /// Returns the layout, so callers reach the cell through its Controls rather than a direct
        /// reference.
        /// </summary>
        public TableLayoutPanel GetTableLayoutPanel {
            get {
                return layout;
            }
        }
    }
}
