/*
 * Builds the start screen: a row of five image tiles plus an about button. Each click asks
 * MainForm to switch screens, and any exception it throws becomes a warning. The constructor
 * themes the controls and paints each tile's caption and subtitle into copies of the tile's normal
 * and hover images. While the panel is shown, a 500 ms timer repaints the three mode tiles, and
 * IPanelMain_Show and IPanelMain_Hide start and stop that timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Support;
using Ixrora.SupportLib.WindowsForms;
using System.Resources;

namespace UserSoftware
{
    public partial class frm_main : UserControl, IPanelMain
    {
        #region Constructors

        public frm_main()
        {
            InitializeComponent();
            // Generic theming runs first, and the lines below then override the backgrounds of the
            // panel, header, logo and about button with the ground colour.
            CTheme.FixColors(this);

            this.BackColor = AppTheme.GroundColor;
            this.pn_main.BackColor = AppTheme.GroundColor;
            this.pn_top.BackColor = AppTheme.GroundColor;
            this.picture_logo.BackColor = AppTheme.GroundColor;
            this.btn_about.BackColor_None = AppTheme.GroundColor;
            this.btn_about.BorderSize_ = 0;

            // These calls must come after InitializeComponent, because SetButtonTitles reads the
            // designer's Image_None and Image_Hover and replaces them.
            SetButtonTitles(btn_connect, CGlobal.CAPTION_CONNECT_TO_PWR, CGlobal.SUBTITLE_CONNECT_TO_PWR);
            SetButtonTitles(btn_documentation, CGlobal.CAPTION_DOCUMENTATION, CGlobal.SUBTITLE_DOCUMENTATION);
            SetButtonTitles(btn_basic_training_mode, CGlobal.CAPTION_BASIC_TRAINING_MODE, CGlobal.SUBTITLE_BASIC_TRAINING_MODE);
            SetButtonTitles(btn_advanced_training_mode, CGlobal.CAPTION_ADVANCED_TRAINING_MODE, CGlobal.SUBTITLE_ADVANCED_TRAINING_MODE);
            SetButtonTitles(btn_service_mode, CGlobal.CAPTION_SERVICE_MODE, CGlobal.SUBTITLE_SERVICE_MODE);
            // The logo is chosen from the configured power model and replaces the designer image.
            picture_logo.Image = CGlobal.GetPwr_Logo(CfgDataMgr.Instance.CfgPwrData.power_model);

            List<cntrl_main> lst_btns = new List<cntrl_main>();
            lst_btns.Add(btn_connect);
            lst_btns.Add(btn_documentation);
            lst_btns.Add(btn_basic_training_mode);
            lst_btns.Add(btn_advanced_training_mode);
            lst_btns.Add(btn_service_mode);
            lst_btns.Add(btn_documentation);

            // Replaces the designer's black background, dark red highlight and default cursor with
            // theme colours and a hand cursor.
            foreach (cntrl_main x in lst_btns)
            {
                x.BackColor_ = AppTheme.GroundColor;
                x.HighLighColor = AppTheme.HighLight;
                x.Cursor_ = Cursors.Hand;
            }        


        }

        #endregion

        #region Public Methods

        public void IPanelMain_Show()
        {
            // The tile refresh runs only while this panel is shown, and IPanelMain_Hide stops it
            // again.
            refresh_timer.Enabled = true;
        }

        public bool IPanelMain_QueryHide()
        {
            return true;
        }

        public void IPanelMain_Hide()
        {
            refresh_timer.Enabled = false;
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Renders the title and subtitle onto the tile images. Pass 0 works on Image_None and pass
        /// 1 on Image_Hover, each drawing on a new Bitmap copy that then replaces the original
        /// property.
        /// </summary>
        private void SetButtonTitles(cntrl_main btn, string title, string subtitle)
        {
            for (int i = 0; i < 2; i++)
            {
                Bitmap bmp = new Bitmap(i == 0 ? btn.Image_None : btn.Image_Hover);
                Graphics g = Graphics.FromImage(bmp);

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                // The caption box starts 148 pixels down the image and is 175 wide and 45 tall, so
                // longer titles wrap inside it.
                RectangleF rct_caption = new RectangleF(2, 148, 175, 45);
                Font font_caption = new Font("Segoe UI", 12, FontStyle.Bold);
                g.DrawString(title, font_caption, Brushes.DarkGray, rct_caption);

                SizeF szf = g.MeasureString(title, font_caption);

                // Estimates how many lines the title wrapped to in the 175-wide box and places the
                // subtitle below them, plus a quarter line of spacing. For a title measuring 260
                // by 22: 1 + 260/175 = 2.48, truncated to 2 lines, gives 44; adding (int)5.5 = 5
                // makes 49, so the subtitle starts at 148 + 49 = 197.
                int text_posy = (int)(szf.Height * (int)(1 + szf.Width / rct_caption.Width)); 
                text_posy += (int)(szf.Height * 0.25);

                RectangleF rct_subtitle = new RectangleF(2, rct_caption.Y + text_posy, 175, 45);
                Font font_subtitle = new Font("Segoe UI", 8);
                g.DrawString(subtitle, font_subtitle, Brushes.White, rct_subtitle);
                g.Flush();

                if (i == 0)
                    btn.Image_None = bmp;
                else
                    btn.Image_Hover = bmp;
            }
        }
        #endregion

        #region Events
        private void btn_connect_Click(object sender, EventArgs e)
        {
            try
            {
                // A failure while switching screens is shown to the user as a warning and does not
                // propagate out of the click handler.
                MainForm.Instance.ShowConnectPwrFrm();
            }
            catch (Exception exc)
            {
                UserWindows.ShowWarning(exc);
            }
        }

        private void btn_documentation_Click(object sender, EventArgs e)
        {
            try
            {
                MainForm.Instance.ShowDocumentationFrm();
            }
            catch (Exception exc)
            {
                UserWindows.ShowWarning(exc);
            }
        }

        private void btn_basic_training_mode_Click(object sender, EventArgs e)
        {
            try
            {
                // The training screen opens only when Monitor.TryEnter on this control succeeds
                // and the tile is enabled; otherwise the click does nothing.
                if (Monitor.TryEnter(this) && btn_basic_training_mode.Enabled)
                {
                    MainForm.Instance.ShowBasicTrainingFrm();
                }
            }
            catch (Exception exc)
            {
                UserWindows.ShowWarning(exc);
            }
        }

        private void btn_advanced_training_mode_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the same monitor and enabled-tile condition as the basic training tile.
                if (Monitor.TryEnter(this) && btn_advanced_training_mode.Enabled)
                {
                    MainForm.Instance.ShowAdvancedTrainingFrm();
                }
            }
            catch (Exception exc)
            {
                UserWindows.ShowWarning(exc);
            }
        }

        private void btn_service_mode_Click(object sender, EventArgs e)
        {
            try
            {
                // A disabled service tile ignores clicks.
                if (btn_service_mode.Enabled)
                {
                    MainForm.Instance.ShowServiceModeFrm();
                }
            }
            catch (Exception exc)
            {
                UserWindows.ShowWarning(exc);
            }
        }

        private void frm_main_Load(object sender, EventArgs e)
        {
        }

        private void refresh_timer_Tick(
            object sender,
            EventArgs e
        )
        {
            // Forces the three mode tiles to repaint on every tick, and discards any exception so
            // it never reaches the message loop.
            try
            {
                btn_basic_training_mode.Refresh();
                btn_advanced_training_mode.Refresh();
                btn_service_mode.Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void btn_about_Click(
            object sender,
            EventArgs e
        )
        {
            // The about screen opens only if the monitor on this control can be taken, and the
            // finally block releases it whatever ShowAboutFrm does.
            if (Monitor.TryEnter(this))
            {
                try
                {
                    MainForm.Instance.ShowAboutFrm();
                }
                catch (Exception exc)
                {
                    UserWindows.ShowWarning(exc);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
        #endregion
    }
}
