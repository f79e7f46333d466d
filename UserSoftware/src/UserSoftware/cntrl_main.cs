/*
 * Shows a picture that swaps between two images while the mouse is over the control, with a strip
 * along the top that takes the highlight colour when hovered. Mouse enter and leave on the
 * control, its picture and its inner button all set one shared flag and invalidate, and OnPaint
 * reads that flag to choose the image and strip colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ixrora.SupportLib.WindowsForms;

namespace UserSoftware
{
    public partial class cntrl_main : UserControl
    {
        Image                                   m_Image_Hover = null;
        Image                                   m_Image_None = null;
        Color                                   m_BackColor_ = Color.Black;
        Color                                   m_HighLighColor = Color.DarkRed;
        /// <summary>
        /// True while the pointer is over the control or a child; it is read only in OnPaint.
        /// </summary>
        bool                                    m_MouseEnter = false;



        public cntrl_main()
        {
            InitializeComponent();

            // Child controls take mouse events away from the control, so their enter and leave are
            // routed to the same handlers.
            picture.MouseEnter +=cntrl_main_MouseEnter;
            picture.MouseLeave +=cntrl_main_MouseLeave;
            buttonFlat1.MouseEnter +=cntrl_main_MouseEnter;
            buttonFlat1.MouseLeave +=cntrl_main_MouseLeave;
        }
        #region PROPERTIES
        //
        public Image Image_Hover {
            get { return m_Image_Hover; } 
            // The inner button gets this image for both its hover and pressed states.
            set { m_Image_Hover=value;  buttonFlat1.Image_Hover=value; buttonFlat1.Image_Pressed=value; }
        }
        public Image Image_None {
            get { return m_Image_None; }
            set { m_Image_None=value;   buttonFlat1.Image_None=value; }
        }
        public Color BackColor_ {
            get { return m_BackColor_; }
            // The repaint is needed because OnPaint copies this colour onto the control and
            // picture.
            set { m_BackColor_=value; this.BackColor=value; buttonFlat1.BackColor_None=value; buttonFlat1.BackColor_Hover=value; buttonFlat1.BackColor_Pressed=value; this.Invalidate();}
        }
        public Color HighLighColor {
            get { return m_HighLighColor; }
            set { m_HighLighColor=value; this.Invalidate(); }
        }
        public Cursor Cursor_ {
            get { return picture.Cursor; }
            set { picture.Cursor=value; this.Cursor=value;}
        }
        #endregion
        #region EVENTS
        //
        protected override void OnPaint(PaintEventArgs e)
        {
            this.BackColor      = m_BackColor_;
            picture.BackColor   = m_BackColor_;
            picture.Image       = m_MouseEnter?m_Image_Hover:m_Image_None;
            // The top strip shows the highlight colour only while hovered; otherwise it matches
            // the background.
            panel_selected.BackColor= m_MouseEnter?m_HighLighColor:m_BackColor_;

            base.OnPaint(e);
        }
        #endregion
        #region EVENTS.FORM
        //
        private void cntrl_main_MouseEnter(object sender, EventArgs e)
        {
            m_MouseEnter=true;
            this.Invalidate();
        }
        private void cntrl_main_MouseLeave(object sender, EventArgs e)
        {
            m_MouseEnter=false;
            this.Invalidate();
        }
        private void cntrl_main_Load(object sender, EventArgs e)
        {
            // Starts in the not-hovered state and forces a first paint.
            cntrl_main_MouseLeave(null, null);
        }
        private void cntrl_main_Resize(object sender, EventArgs e)
        {
            // Centres the picture horizontally, for example (261 - 176) / 2 = 42 at the designer
            // sizes.
            picture.Left=(this.Size.Width-picture.Width)/2;
        }
        private void picture_Click(object sender, EventArgs e)
        {
            // Clicks on the picture are raised as the control's own Click.
            this.OnClick(EventArgs.Empty);
        }
        #endregion

    }
}
