/*
 * Builds themed message boxes by hand and shows short-lived toast windows. The public Show*
 * methods choose an icon and a set of buttons and pass them to ShowMsgBox. ShowMsgBox lays out the
 * icon, the wrapped text and a row of buttons aligned to the right, then shows the box modally and
 * maps its result. A toast measures its text, sits near the bottom-right corner of its owner, and
 * a one-shot timer closes it. The static fields below are shared by every call, and m_main_window
 * must be set before a call without a parent can use it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixrora.SupportLib.WindowsForms;
using UserSoftware;

namespace Support
{
    /// <summary>
    /// The desktop's message boxes, in the theme's colours, and its toast notifications. Boxes
    /// are modal to the parent given, or to the main window; toasts may be raised from any
    /// thread and close by themselves.
    /// </summary>
    public static class UserWindows
    {
        /// <summary>
        /// Owner used when no parent is passed; while it is null or has no handle yet, toasts are
        /// dropped and boxes are centred on the screen.
        /// </summary>
        public static Form m_main_window = null;
        /// <summary>
        /// In seconds; it is multiplied by 1000 to give the timer interval in milliseconds.
        /// </summary>
        public static double m_notification_duration_def = CGlobal.NOTIFICATION_DURATION_NORMAL;
        /// <summary>
        /// Read each time a toast is built, so a change affects only toasts raised afterwards.
        /// </summary>
        public static Color m_toast_backcolor = Color.Black;
        public static Color m_toast_forecolor = Color.White;

        public static void ShowWarning(Exception ex, Form parent = null, bool topmost = false)
        {
            // Only the message text is shown; the exception type and stack trace are not.
            ShowWarning(ex.Message, parent, topmost);
        }

        public static void ShowWarning(string msg, Form parent = null, bool topmost = false)
        {
            // An empty caption makes ShowMsgBox use the product name as the title.
            ShowMsgBox(msg, "", SystemIcons.Warning, parent, topmost, new MsgBoxButton(MsgLocale.btn_OK, DialogResult.OK));
        }

        public static void ShowInfo(string msg, Form parent = null, bool topmost = false)
        {
            ShowMsgBox(msg, "", SystemIcons.Information, parent, topmost, new MsgBoxButton(MsgLocale.btn_OK, DialogResult.OK));
        }

        public static bool ShowQuestion_YesNo(string msg, Form parent = null, bool topmost = false, string caption = "")
        {
            // Closing the box through its close box maps to the last button, No, so the answer is
            // false.
            return ShowMsgBox(msg, caption, SystemIcons.Question, parent, topmost,
                new MsgBoxButton("Yes", DialogResult.Yes), new MsgBoxButton("No", DialogResult.No)) == DialogResult.Yes;
        }

        public static bool ShowQuestion_OkCancel(string msg, Form parent = null, bool topmost = false, string caption = "")
        {
            // As with Yes/No, closing the box counts as Cancel and gives false.
            return ShowMsgBox(msg, caption, SystemIcons.Question, parent, topmost,
                new MsgBoxButton(MsgLocale.btn_OK, DialogResult.OK), new MsgBoxButton(MsgLocale.btn_Cancel, DialogResult.Cancel)) == DialogResult.OK;
        }

        /// <summary>
        /// A duration of 0 takes m_notification_duration_def. Calls from other threads are passed
        /// to the main window's thread; before that window exists there is nowhere to show it.
        /// </summary>
        public static void ShowToastNotification(string msg, double duration_sec = 0, Form parent = null)
        {
            Form owner = parent ?? m_main_window;
            // A toast raised before the owner has a handle is silently dropped rather than queued.
            if (owner == null || !owner.IsHandleCreated) return;
            if (owner.InvokeRequired)
            {
                // Re-enters with the original arguments on the owner's thread, so the owner
                // fallback and the duration default are applied there.
                owner.BeginInvoke(new Action(() => ShowToastNotification(msg, duration_sec, parent)));
                return;
            }
            // Negative durations also take the default.
            if (duration_sec <= 0) duration_sec = m_notification_duration_def;

            Form toast = new ToastForm();
            toast.BackColor = m_toast_backcolor;
            Label lbl = new Label();
            lbl.Padding = new Padding(12);
            lbl.ForeColor = m_toast_forecolor;
            lbl.Text = msg;
            // The text wraps at 400 px; the extra 24 px covers the 12-px padding on each side,
            // e.g. text measured at 300x20 gives a label of 324x44.
            lbl.Size = TextRenderer.MeasureText(msg, lbl.Font, new Size(400, 0), TextFormatFlags.WordBreak) + new Size(24, 24);
            toast.Controls.Add(lbl);
            // The client area equals the label, so the label fills the borderless toast.
            toast.ClientSize = lbl.Size;
            Rectangle area = owner.Bounds;
            // Placed 16 px in from the owner's right edge and 48 px up from its bottom; with owner
            // bounds right=900, bottom=700 and a 324x44 toast, it lands at (560, 608).
            toast.Location = new Point(area.Right - toast.Width - 16, area.Bottom - toast.Height - 48);

            Timer timer = new Timer();
            timer.Interval = (int)(duration_sec * 1000);
            // The first tick disposes the timer, so it fires once and then closes the toast.
            timer.Tick += (s, e) => { timer.Dispose(); toast.Close(); };
            // Shown as owned by owner so it stays with that window; the timer starts after Show,
            // so the duration counts from when the toast appears.
            toast.Show(owner);
            timer.Start();
        }

        #region Message box
        /// <summary>
        /// Pairs a button's text with the DialogResult that clicking it returns.
        /// </summary>
        private class MsgBoxButton
        {
            public string text;
            public DialogResult result;
            public MsgBoxButton(string text, DialogResult result) { this.text = text; this.result = result; }
        }

        private class ToastForm : Form
        {
            public ToastForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
            }

            /// <summary>
            /// Returning true lets the toast appear without taking focus from the active window.
            /// </summary>
            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }
        }

        /// <summary>
        /// The first button answers Enter, the last one Escape or the close box.
        /// </summary>
        private static DialogResult ShowMsgBox(string msg, string caption, Icon icon, Form parent, bool topmost, params MsgBoxButton[] buttons)
        {
            // ShowDialog does not dispose the form, so the using block releases the box and its
            // controls once it returns.
            using (Form box = new Form())
            {
                box.Text = caption != "" ? caption : CGlobal.GetVersionInfo().ProductName;
                box.FormBorderStyle = FormBorderStyle.FixedDialog;
                box.MinimizeBox = false;
                box.MaximizeBox = false;
                box.ShowInTaskbar = false;
                box.TopMost = topmost;

                PictureBox picture = new PictureBox();
                picture.Image = icon.ToBitmap();
                picture.Size = picture.Image.Size;
                picture.Location = new Point(16, 16);
                Label lbl = new Label();
                lbl.Text = msg;
                // Wraps the message at 480 px, with the height set by the measured text.
                lbl.Size = TextRenderer.MeasureText(msg, lbl.Font, new Size(480, 0), TextFormatFlags.WordBreak);
                lbl.Location = new Point(picture.Right + 16, 16);
                box.Controls.Add(picture);
                box.Controls.Add(lbl);

                Size lbl_size = lbl.Size;
                // Button row top: below the taller of icon and text, plus a 16-px gap.
                int bottom = Math.Max(picture.Bottom, lbl.Top + lbl_size.Height) + 16;
                // Each button takes 96 px (88 wide plus an 8-px gap). The box is wide enough for
                // either the text or all the buttons, e.g. label right at 400 gives max(416,
                // 2*96+32=224) = 416.
                int width = Math.Max(lbl.Left + lbl_size.Width + 16, 96 * buttons.Length + 32);
                // Right-aligns the row so the last button ends 16 px from the edge: with width 416
                // and two buttons, left = 216, and the buttons sit at 216 and 312, the second
                // ending at 400.
                int left = width - 96 * buttons.Length - 8;
                foreach (MsgBoxButton b in buttons)
                {
                    Button btn = new Button();
                    btn.Text = b.text;
                    btn.DialogResult = b.result;
                    btn.SetBounds(left, bottom, 88, 28);
                    left += 96;
                    box.Controls.Add(btn);
                    // Only the first button becomes AcceptButton, while CancelButton is
                    // overwritten on each pass and ends as the last.
                    if (box.AcceptButton == null) box.AcceptButton = btn;
                    box.CancelButton = btn;
                }
                // Adds the 28-px button height and a 16-px bottom margin.
                box.ClientSize = new Size(width, bottom + 28 + 16);

                CTheme.FixColors(box);

                Form owner = parent ?? m_main_window;
                // The owner is used only when the call is already on its thread; otherwise the box
                // is shown unowned.
                if (owner != null && owner.IsHandleCreated && !owner.InvokeRequired)
                {
                    box.StartPosition = FormStartPosition.CenterParent;
                    box.ShowDialog(owner);
                }
                else
                {
                    box.StartPosition = FormStartPosition.CenterScreen;
                    box.ShowDialog();
                }
                // Closing through the close box leaves Cancel, which stands for the last button.
                return box.DialogResult == DialogResult.Cancel ? buttons[buttons.Length - 1].result : box.DialogResult;
            }
        }
        #endregion
    }
}
