/*
 * A modal text-input popup that a caller opens and then waits on until a button or the default
 * action settles it. The caller builds it with a title, a message, initial text and up to two
 * buttons, each with an optional validator. OpenPopup pushes the page, and WaitForClosePopup
 * focuses the entry and blocks a pool thread on a ManualResetEvent. The caller then reads
 * BtnPressed and InputMessage and calls ClosePopup, because no code in this class pops the page.
 */
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System.Threading;
using static Usersoftware.FrmExtensions.MyExtensions ;

namespace UserSoftware
{
    public partial class popup_user_input : PopupPage
    {
        /// <summary>
        /// Returning false rejects the current input and keeps the popup waiting.
        /// </summary>
        public delegate bool ValidateMethod(string input_msg);

        private ValidateMethod m_btn1_validate;
        private ValidateMethod m_btn2_validate;

        /// <summary>
        /// Set once a button passes validation or the default is applied; WaitForClosePopup blocks
        /// on it.
        /// </summary>
        private ManualResetEvent m_close_event = new ManualResetEvent(false);
        private string m_btn_def = "";
        private string m_btn_pressed = "";

        public popup_user_input(string title, string message, string input_msg_init_value, string btn1, ValidateMethod btn1_validate, string btn2 = "", ValidateMethod btn2_validate = null)
        {
            InitializeComponent();

            lbl_title.Text = title.TittleToUpper();
            lbl_message.Text = message;
            txt_input_msg.Text = input_msg_init_value;
            btn_opt1.Text = btn1.TittleToUpper();
            // An empty label hides the button, though its text is still assigned.
            if (btn1 == "") btn_opt1.IsVisible = false;
            btn_opt2.Text = btn2.TittleToUpper();
            if (btn2 == "") btn_opt2.IsVisible = false;

            m_btn1_validate = btn1_validate;
            m_btn2_validate = btn2_validate;

            image.IsVisible = false;
            lbl_title.HorizontalOptions = LayoutOptions.CenterAndExpand;
        }

        public Task OpenPopup()
        {
            return Navigation.PushPopupAsync(this, false);
        }

        public Task ClosePopup()
        {
            return PopupNavigation.PopAsync(false);
        }

        public Task WaitForClosePopup()
        {
            return Task.Run(() =>
            {
                // Focus is requested on the UI thread, while WaitOne blocks the pool thread and
                // leaves the UI responsive.
                Device.BeginInvokeOnMainThread(()=> { txt_input_msg.Focus(); });
                m_close_event.WaitOne();
            });
        }

        /// <summary>
        /// Stored as given, without TittleToUpper, so a default result can differ from the Text a
        /// button reports.
        /// </summary>
        public string BtnDefault
        {
            get { return m_btn_def; }
            set { m_btn_def = value; }
        }
        public string BtnPressed
        {
            get { return m_btn_pressed; }
        }

        public void ConfigureInputMessage(string placeholder_msg, Keyboard keyboard)
        {
            txt_input_msg.Placeholder = placeholder_msg;
            txt_input_msg.Keyboard = keyboard;
        }
        public string InputMessage
        {
            get{ return txt_input_msg.Text; }
        }
        public void SetFocus()
        {
            txt_input_msg.Focus();
        }
        public string SetTitleImage
        {
            set { image.Source = value; image.IsVisible = true; lbl_title.HorizontalOptions = LayoutOptions.StartAndExpand; }
        }

        private void btn_opt_Clicked(object sender, System.EventArgs e)
        {
            Button btn = sender as Button;
            ValidateMethod _input_validate = null;
            if (btn == btn_opt1) _input_validate = m_btn1_validate;
            else if (btn == btn_opt2) _input_validate = m_btn2_validate;
            // A button with no validator always sets the result; a failing validator returns early
            // and leaves the event unset.
            if (_input_validate != null && !_input_validate(InputMessage)) return;
            // Reports the button's displayed Text, which is the TittleToUpper form of the label
            // passed in.
            m_btn_pressed = btn.Text;
            m_close_event.Set();
        }

        protected override bool OnBackgroundClicked()
        {
            // Without a default, a background tap does nothing; returning false keeps the popup
            // library from closing the page itself.
            if (m_btn_def != "")
            {
                m_btn_pressed = m_btn_def;
                m_close_event.Set();
            }
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Back is always consumed, and it records a result only when a default exists.
            if (m_btn_def != "")
            {
                m_btn_pressed = m_btn_def;
                m_close_event.Set();
                return true;//the app closes the popup itself
            }
            return true;
        }
    }
}
