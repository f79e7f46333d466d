using System.Drawing;
using System.Windows.Forms;

namespace Ixrora.SupportLib.WindowsForms
{
    /// <summary>
    /// Label that draws a border on each side chosen, each side with its own colour and width.
    /// </summary>
    public class LabelBorderColor : Label
    {
        private bool m_left = false;
        private bool m_right = false;
        private bool m_top = false;
        private bool m_bottom = false;
        private Color m_left_color = Color.Black;
        private Color m_right_color = Color.Black;
        private Color m_top_color = Color.Black;
        private Color m_bottom_color = Color.Black;
        private int m_left_size = 1;
        private int m_right_size = 1;
        private int m_top_size = 1;
        private int m_bottom_size = 1;

        public LabelBorderColor()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region PROPERTIES
        public bool BorderLeft_ { get { return m_left; } set { m_left = value; BorderChanged(); } }
        public bool BorderRight_ { get { return m_right; } set { m_right = value; BorderChanged(); } }
        public bool BorderTop_ { get { return m_top; } set { m_top = value; BorderChanged(); } }
        public bool BorderBottom_ { get { return m_bottom; } set { m_bottom = value; BorderChanged(); } }

        public Color BorderLeftColor_ { get { return m_left_color; } set { m_left_color = value; Invalidate(); } }
        public Color BorderRightColor_ { get { return m_right_color; } set { m_right_color = value; Invalidate(); } }
        public Color BorderTopColor_ { get { return m_top_color; } set { m_top_color = value; Invalidate(); } }
        public Color BorderBottomColor_ { get { return m_bottom_color; } set { m_bottom_color = value; Invalidate(); } }

        public int BorderLeftSize_ { get { return m_left_size; } set { m_left_size = value; BorderChanged(); } }
        public int BorderRightSize_ { get { return m_right_size; } set { m_right_size = value; BorderChanged(); } }
        public int BorderTopSize_ { get { return m_top_size; } set { m_top_size = value; BorderChanged(); } }
        public int BorderBottomSize_ { get { return m_bottom_size; } set { m_bottom_size = value; BorderChanged(); } }
        #endregion

        private void BorderChanged()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            CGraphicsUtils.DrawBorders(e.Graphics, ClientRectangle,
                                       m_left, m_left_color, m_left_size,
                                       m_right, m_right_color, m_right_size,
                                       m_top, m_top_color, m_top_size,
                                       m_bottom, m_bottom_color, m_bottom_size);
        }
    }
}
