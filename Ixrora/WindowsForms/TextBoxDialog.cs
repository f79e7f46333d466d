using System.Drawing;
using System.Windows.Forms;

namespace Ixrora.SupportLib.WindowsForms
{
    /// <summary>
    /// Shows a text in a multiline text box on a small modal form with an OK button, themed
    /// through CTheme when a theme is registered.
    /// </summary>
    public class TextBoxDialog
    {
        /// <summary>Owner of the dialog, which is centred on it; null centres it on the screen.</summary>
        public Form ParentFrm { get; set; }
        public bool WordWrap { get; set; }
        /// <summary>Shows the end of the text instead of its start.</summary>
        public bool ScrollToBottom { get; set; }

        /// <summary>
        /// Shows the text and waits until the dialog is closed. A font_size of 0 or less keeps the
        /// text box's default font.
        /// </summary>
        public DialogResult ShowDialog(string caption, string text, bool read_only, float font_size)
        {
            using (Form frm = new Form())
            {
                frm.Text = caption;
                frm.ClientSize = new Size(640, 480);
                frm.MinimumSize = new Size(300, 200);
                frm.StartPosition = ParentFrm != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                frm.MinimizeBox = false;
                frm.ShowIcon = false;
                frm.ShowInTaskbar = false;

                TextBox txt = new TextBox();
                txt.Multiline = true;
                txt.ReadOnly = read_only;
                txt.WordWrap = WordWrap;
                txt.ScrollBars = WordWrap ? ScrollBars.Vertical : ScrollBars.Both;
                txt.Dock = DockStyle.Fill;
                txt.Text = text;
                if (font_size > 0)
                {
                    txt.Font = new Font(txt.Font.FontFamily, font_size);
                }

                ButtonFlat btn_ok = new ButtonFlat();
                btn_ok.ButtonStyle = ButtonFlat.Style.Rounded;
                btn_ok.Text_ = "OK";
                btn_ok.DialogResult = DialogResult.OK;
                btn_ok.Size = new Size(83, 32);
                btn_ok.Dock = DockStyle.Right;

                Panel panel_bottom = new Panel();
                panel_bottom.Dock = DockStyle.Bottom;
                panel_bottom.Padding = new Padding(8);
                panel_bottom.Height = btn_ok.Height + panel_bottom.Padding.Vertical;
                panel_bottom.Controls.Add(btn_ok);

                // The last control added docks first: the button strip takes the bottom, the text the rest.
                frm.Controls.Add(txt);
                frm.Controls.Add(panel_bottom);

                frm.AcceptButton = btn_ok;
                frm.CancelButton = btn_ok;

                if (CTheme.Theme != null)
                {
                    CTheme.FixColors(frm);
                }

                frm.Shown += (sender, e) =>
                {
                    txt.SelectionLength = 0;
                    txt.SelectionStart = ScrollToBottom ? txt.TextLength : 0;
                    txt.ScrollToCaret();
                    btn_ok.Focus();
                };

                return ParentFrm != null ? frm.ShowDialog(ParentFrm) : frm.ShowDialog();
            }
        }
    }
}
