/*
 * Shows a page of documentation links read from configuration, inside the main menu frame. The
 * constructor uses the hidden designer link as a template, clones it once per configured item and
 * stacks the copies down the white panel, growing the panel when they overflow. The template and
 * the generated links all share one click handler, which opens the URL kept in the link's Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Support;
using Ixrora.SupportLib.WindowsForms;
using System.Diagnostics;

namespace UserSoftware
{
    public partial class frm_documentation : usercontrol_menu, IPanelMain
    {
        #region Constructors

        public frm_documentation()
        {
            InitializeComponent();
            CTheme.FixColors(this);
            AppTheme.Instance.FixColors_White(this.pn_main);

            MainMenu_Initialize();

            CfgDataMgr.Cfg_Documentation doc = CfgDataMgr.Instance.CfgDocumentationData;
            int last_posy = link_label.Top;
            // Row spacing equals the gap from the title label to the template. With the designer
            // positions that is 65 - 27 = 38 pixels, so the first copy sits where the template is
            // and each later one sits 38 pixels lower.
            int delta = link_label.Top - lbl_documentation_available.Top;
            foreach (CfgDataMgr.Cfg_Documentation_Item item in doc.url_list)
            {
                LinkLabel llb = new LinkLabel();
                llb.Font = link_label.Font;
                llb.AutoSize = true;
                llb.LinkColor = link_label.LinkColor;
                llb.Top = last_posy;
                llb.Left = link_label.Left;
                // The URL travels in Tag and only the display name is shown, so the click handler
                // reads the URL back from Tag.
                llb.Tag = item.url_link;
                llb.Text = item.url_name;
                llb.Visible = true;
                llb.LinkClicked += linkLabel_LinkClicked;
                // When a link would pass the panel's bottom edge, the panel grows to fit the link
                // plus one row gap and is recentred in this control. For example, a panel of 334
                // in a 641-pixel-high control gets Top = (641 - 334) / 2 = 153.
                if (llb.Top + llb.Height > pn_main.Height)
                { 
                    pn_main.Height = llb.Top + llb.Height + delta;
                    pn_main.Top = (this.Height - pn_main.Height) / 2;
                }
                pn_main.Controls.Add(llb);
                last_posy += delta;
            }
        }

        #endregion

        #region Public Methods

        public void IPanelMain_Show()
        {
            // Highlights the documentation entry in the shared main menu before showing the menu.
            MainMenu_SelectOption(CGlobal.CAPTION_DOCUMENTATION);
            MainMenu_Show();
        }

        public bool IPanelMain_QueryHide()
        {
            // Hiding this page is never refused.
            return true;
        }

        public void IPanelMain_Hide()
        {
        }

        #endregion

        #region Events

        private void frm_documentation_Load(object sender, EventArgs e)
        {
            // At load, the title text is replaced with the localized string.
            lbl_documentation_available.Text = MsgLocale.frm_documentation_lbl_documentation_available;
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel llb = sender as LinkLabel;
            // The cast expects a LinkLabel sender whose Tag holds a string, which both the
            // template and the generated links provide.
            string url = (string)llb.Tag;
            llb.LinkVisited = true;
            // Mono 6 no longer hands a URL to the desktop (mono/mono#19836), so it gets xdg-open.
            if (Ixrora.SupportLib.OS.IsRunningOnMono()) Process.Start("xdg-open", url); else Process.Start(url);
        }

        private void richTextBox1_LinkClicked(
            object sender,
            LinkClickedEventArgs e
        )
        {
            // Open the link location in the default browser
            Process.Start(e.LinkText);
        }

        #endregion
    }
}
