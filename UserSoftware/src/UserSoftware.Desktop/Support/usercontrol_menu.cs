using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UserSoftware;
using UserSoftware.Properties;

namespace Support
{
    /// <summary>
    /// Base of the section panels: a 32-px strip at the top with the home button and one option
    /// per section. Captions are rebuilt on every access (the connect caption holds the model), so
    /// options are matched to a caption by their section, not by the text they show.
    /// </summary>
    public class usercontrol_menu : UserControl
    {
        private class MenuOption
        {
            public Func<string> caption;
            public Action show;
            public Label label;
        }

        private Panel m_menu_strip = null;
        private List<MenuOption> m_menu_options = new List<MenuOption>();
        private MenuOption m_menu_selected = null;

        /// <summary>
        /// Called by the panel after its own controls exist; the strip goes to the back so that
        /// it is docked before the panel's filled content.
        /// </summary>
        protected void MainMenu_Initialize()
        {
            if (m_menu_strip != null) return;

            m_menu_strip = new Panel();
            m_menu_strip.Dock = DockStyle.Top;
            m_menu_strip.Height = 32;
            m_menu_strip.BackColor = AppTheme.GroundColor;

            PictureBox btn_home = new PictureBox();
            btn_home.Image = Resources.btn_home;
            btn_home.SizeMode = PictureBoxSizeMode.CenterImage;
            btn_home.SetBounds(0, 0, 32, 32);
            btn_home.Cursor = Cursors.Hand;
            btn_home.Click += (s, e) => MainMenu_Run(MainForm.Instance.HomeFrm);
            m_menu_strip.Controls.Add(btn_home);

            MainMenu_AddOption(() => CGlobal.CAPTION_CONNECT_TO_PWR, () => MainForm.Instance.ShowConnectPwrFrm());
            MainMenu_AddOption(() => CGlobal.CAPTION_DOCUMENTATION, () => MainForm.Instance.ShowDocumentationFrm());
            MainMenu_AddOption(() => CGlobal.CAPTION_BASIC_TRAINING_MODE, () => MainForm.Instance.ShowBasicTrainingFrm());
            MainMenu_AddOption(() => CGlobal.CAPTION_ADVANCED_TRAINING_MODE, () => MainForm.Instance.ShowAdvancedTrainingFrm());
            MainMenu_AddOption(() => CGlobal.CAPTION_SERVICE_MODE, () => MainForm.Instance.ShowServiceModeFrm());

            this.Controls.Add(m_menu_strip);
            m_menu_strip.SendToBack();
            MainMenu_Show();
        }

        /// <summary>
        /// Rewrites the captions, which follow the configured model, and lays the options out
        /// from the home button to the right.
        /// </summary>
        protected void MainMenu_Show()
        {
            int left = 40;
            foreach (MenuOption opt in m_menu_options)
            {
                opt.label.Text = opt.caption().Replace(Environment.NewLine, " ");
                opt.label.SetBounds(left, 0, opt.label.PreferredWidth, 32);
                opt.label.ForeColor = (opt == m_menu_selected) ? AppTheme.TitleForeColor : AppTheme.MenuForeColor_None;
                opt.label.BackColor = (opt == m_menu_selected) ? AppTheme.HighLight : AppTheme.GroundColor;
                left = opt.label.Right + 8;
            }
            m_menu_strip.Visible = true;
        }

        protected void MainMenu_SelectOption(string caption)
        {
            m_menu_selected = MainMenu_FindOption(caption);
            MainMenu_Show();
        }

        protected void MainMenu_EnableOption(string caption, bool enabled)
        {
            MenuOption opt = MainMenu_FindOption(caption);
            if (opt != null && opt.label.Enabled != enabled) opt.label.Enabled = enabled;
        }

        private MenuOption MainMenu_FindOption(string caption)
        {
            return m_menu_options.Find(opt => opt.caption() == caption);
        }

        private void MainMenu_AddOption(Func<string> caption, Action show)
        {
            MenuOption opt = new MenuOption();
            opt.caption = caption;
            opt.show = show;
            opt.label = new Label();
            opt.label.TextAlign = ContentAlignment.MiddleCenter;
            opt.label.Padding = new Padding(8, 0, 8, 0);
            opt.label.Font = new Font(this.Font, FontStyle.Bold);
            opt.label.Cursor = Cursors.Hand;
            opt.label.Click += (s, e) => MainMenu_Run(opt.show);
            opt.label.MouseEnter += (s, e) => { if (opt != m_menu_selected) opt.label.ForeColor = AppTheme.MenuForeColor_Hover; };
            opt.label.MouseLeave += (s, e) => { if (opt != m_menu_selected) opt.label.ForeColor = AppTheme.MenuForeColor_None; };
            m_menu_options.Add(opt);
            m_menu_strip.Controls.Add(opt.label);
        }

        private void MainMenu_Run(Action show)
        {
            try
            {
                show();
            }
            catch (Exception exc)
            {
                UserWindows.ShowWarning(exc);
            }
        }
    }
}
