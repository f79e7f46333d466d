using System.Drawing;
using System.Windows.Forms;

namespace Ixrora.SupportLib.WindowsForms
{
    /// <summary>
    /// Combo box whose list draws the selected item on HighlightColor instead of the system
    /// highlight, with black or white text to match.
    /// </summary>
    public class ComboBoxColor : ComboBox
    {
        private Color m_highlight_color = SystemColors.Highlight;

        public ComboBoxColor()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public Color HighlightColor { get { return m_highlight_color; } set { m_highlight_color = value; Invalidate(); } }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool selected = (e.State & DrawItemState.Selected) != 0;
            Color back = selected ? m_highlight_color : BackColor;
            Color fore = selected ? CTheme.GetColorBrightness(m_highlight_color) : ForeColor;

            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, e.Bounds);

            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, fore,
                                      TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            }

            base.OnDrawItem(e);
        }
    }
}
