/*
 * Builds the about dialog: the constructor fills the captions from localized strings and version
 * info, then lists the bundled component files beside their license texts. Each component file
 * that exists and reads as a valid assembly gets a list view row whose Tag holds its license text.
 * The Load handler applies theme colors, and the license button opens the selected row's text in a
 * text box dialog.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Ixrora.SupportLib;
using Ixrora.SupportLib.WindowsForms;
using System.Data;






namespace UserSoftware
{
    public partial class frm_about : Form
    {

        /// <summary>
        /// Parallel lists: entry i of m_list_licenses is the license for entry i of
        /// m_list_component, and the fill loop indexes both with the same i, so add to them in
        /// pairs.
        /// </summary>
        private List<string> m_list_component = new List<string>();
        private List<string> m_list_licenses = new List<string>();

        public frm_about() {
            InitializeComponent();

            ApplyLanguage();
            // Replaces the designer's fixed logo with one chosen by the configured power model.
            picture_product.Image = CGlobal.GetPwr_Logo(CfgDataMgr.Instance.CfgPwrData.power_model);

            m_list_component.Clear();
            m_list_licenses.Clear();
            m_list_component.Add("OxyPlot.dll");    // needed by wattage realtime graph
            // This license resource is raw bytes decoded as UTF-8, while the other two are already
            // strings.
            m_list_licenses.Add(System.Text.Encoding.UTF8.GetString(Properties.Resources.license_oxyplot));
            m_list_component.Add("ANT_NET.dll");    // ANT+ support
            m_list_licenses.Add(Properties.Resources.license_ant_net);
            m_list_component.Add("Fit.dll");
            m_list_licenses.Add(Properties.Resources.license_fit);

            // With version parts 2 and 5 the caption reads "<ProductName> 2.5"; the window title
            // prefixes the localized about title to it.
            lbl_caption.Text = CGlobal.GetVersionInfo().ProductName + " " + CGlobal.GetVersionInfo().ProductMajorPart + "." + CGlobal.GetVersionInfo().ProductMinorPart;
            this.Text = MsgLocale.frm_about_Title + " " + lbl_caption.Text;
            lbl_copyright.Text = CGlobal.GetVersionInfo().LegalCopyright;

            // Removes the designer's placeholder rows before the real ones are added.
            listview_component.Items.Clear();
            for (int i = 0; i < m_list_component.Count; i++)
                if (m_list_component[i] == "Mono") {
                    Type type = Type.GetType("Mono.Runtime");
                    if (type != null) {
                        var displayName = type.GetMethod("GetDisplayName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                        if (displayName != null) {
                            listview_component.Items.Add("Mono")
                                .SubItems.Add((string)displayName.Invoke(null, null));
                        }
                    }
                } else {
                    // The name is a relative path, so the lookup depends on the current working
                    // directory.
                    AssemblyInfoFile aif = new AssemblyInfoFile(m_list_component[i]);
                    // Missing files get no row; each row carries its own license.
                    if (System.IO.File.Exists(m_list_component[i]) && aif.IsValidAssembly) {
                        ListViewItem item = listview_component.Items.Add(aif.Description);
                        item.SubItems.Add(aif.ProductVersion);
                        item.Tag = m_list_licenses[i];
                    }
                }
        }

        private void ApplyLanguage()
        {
            lbl_disclaim.Text = MsgLocale.frm_about_lbl_disclaim;
            // The colon is appended here, so the localized text should not end with one.
            lbl_based_on.Text = MsgLocale.frm_about_lbl_based_on + ":";
            // The localized format's {0} becomes a line break, splitting the button label over two
            // lines.
            btn_see_license.Text_ = string.Format(MsgLocale.frm_about_btn_see_license, Environment.NewLine);
            btn_close.Text_ = MsgLocale.btn_Close;
            listview_component.Columns[0].Text = MsgLocale.frm_about_listview_component_column_name;
            listview_component.Columns[1].Text = MsgLocale.frm_about_listview_component_column_version;
        }

        private void frm_about_Load(object sender, EventArgs e) {
            // FixColors runs first so the explicit colors below override it; BackColor is assigned
            // twice, and BackColor_Def wins.
            CTheme.FixColors(this);
            BackColor = Support.AppTheme.GroundColor;
            this.BackColor = Support.AppTheme.BackColor_Def;
            panel_picture_product.BackColor = Support.AppTheme.GroundColor;
            picture_product.BackColor = Support.AppTheme.GroundColor;
        }

        private void btn_close_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void btn_see_license_Click(object sender, EventArgs e) {
            try {
                // Switched on only while the license dialog is shown; the finally block turns it
                // off even when something throws.
                Support.AppTheme.Instance.TextBoxAsDefault = true;
                // Only the first selected row is used, and MultiSelect is off; with nothing
                // selected no dialog opens.
                for (int i = 0; i < listview_component.Items.Count; i++) {
                    ListViewItem lvItem = listview_component.Items[i];
                    if (lvItem.Selected) {
                        string licensefor = lvItem.Text;
                        string licensetext = (string)lvItem.Tag;
                        // Turns bare LF into CRLF while leaving existing CRLF alone, e.g.
                        // "a\nb\r\nc" becomes "a\r\nb\r\nc".
                        licensetext = System.Text.RegularExpressions.Regex.Replace(licensetext, @"(?<!\r)\n", "\r\n");
                        
                        TextBoxDialog dlg = new TextBoxDialog() {
                            ParentFrm = MainForm.Instance,
                            WordWrap = true,
                            ScrollToBottom = false
                        };
                        dlg.ShowDialog("License for " + licensefor, licensetext, true, -1f);
                        break;
                    }
                }
            } catch (Exception ex) {
                // Errors are shown as a warning instead of leaving the handler.
                Support.UserWindows.ShowWarning(ex, null, false);
            } finally {
                Support.AppTheme.Instance.TextBoxAsDefault = false;
            }
                
        }
    }
}
