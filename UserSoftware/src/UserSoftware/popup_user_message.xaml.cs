/*
 * Shows a modal popup with a title, a message and up to two buttons. A button press, or a dismiss
 * while a default is set, stores the choice in BtnPressed and sets a ManualResetEvent. The caller
 * awaits WaitForClosePopup, which blocks off the UI thread until then, and afterwards calls
 * ClosePopup.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;


using Usersoftware.FrmExtensions;//for ToUpper()

using Ixrora.BikePowerMeter_Interfaces;


namespace UserSoftware
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class popup_user_message : PopupPage
    {

        ManualResetEvent m_close_event = new ManualResetEvent(false);
        string m_btn_def = "";
        string m_btn_pressed = "";

        //for now max 2 buttons
        public popup_user_message(string title, string output_msg, string btn1, string btn2 = "")
        {
            InitializeComponent();

            lbl_title.Text = title.TittleToUpper();

            lbl_output_msg.Text = output_msg;

            btn_opt1.Text = btn1.TittleToUpper();
            // An empty label hides its button.
            if (btn1 == "") btn_opt1.IsVisible = false;

            btn_opt2.Text = btn2.TittleToUpper();
            if (btn2 == "") btn_opt2.IsVisible = false;

            image.IsVisible = false;

            lbl_title.HorizontalOptions = LayoutOptions.CenterAndExpand;
        }
        public Task OpenPopup()
        {
            return Navigation.PushPopupAsync(this, false);
        }
        /// <summary>
        /// Async close popup
        /// </summary>
        public Task ClosePopup()
        {
            return PopupNavigation.PopAsync(false);
        }
        public Task WaitForClosePopup()
        {
            // Waiting on a pool thread keeps the UI thread free to handle the click that sets the
            // event.
            return Task.Run(() => { return m_close_event.WaitOne(); });
        }
        public string BtnDefault
        {
            get { return m_btn_def; }
            // Converted the same way as the button labels, so a dismiss reports text that matches
            // a button's shown text.
            set { m_btn_def = value.TittleToUpper(); }
        }
        public string BtnPressed
        {
            get { return m_btn_pressed; }
        }
        public string SetTitleImage
        {
            set
            {
                image.Source = value;
                image.IsVisible = true;

                lbl_title.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
        }
        private void btn_opt_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            // Reports the button's shown text, after TittleToUpper.
            m_btn_pressed = button.Text;
            m_close_event.Set();
        }
        /// <summary>
        /// popup dismiss?
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            // Without a default a background tap is ignored. Returning false leaves closing to the
            // caller.
            if (m_btn_def != "")
            {
                m_btn_pressed = m_btn_def;
                m_close_event.Set();
            }
            return false;
        }
        protected override bool OnBackButtonPressed()
        {
            // With a default, back acts as that button. Without one the press is swallowed, so
            // only a button can end the dialog.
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
