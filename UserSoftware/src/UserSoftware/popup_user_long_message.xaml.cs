/*
 * Shows a modal popup with a title, a long message, up to two buttons and an optional on/off
 * switch. The caller opens it and then awaits WaitForClosePopup. That call blocks a pool thread on
 * a ManualResetEvent until a button press, or a dismiss while a default is set, signals it. The
 * caller then reads BtnPressed and GetEnableMessage and calls ClosePopup.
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



namespace UserSoftware
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class popup_user_long_message : PopupPage
    {

        /// <summary>
        /// Never reset, so once it is set every later wait returns at once; one instance serves a
        /// single dialog.
        /// </summary>
        ManualResetEvent m_close_event = new ManualResetEvent(false);
        string m_btn_def = "";
        string m_btn_pressed = "";

        //for now max 2 buttons
        public popup_user_long_message(string title, string output_msg, string btn1, string btn2 = "")
        {
            InitializeComponent();

            lbl_title.Text = title.TittleToUpper();

            lbl_output_msg.Text = output_msg;

            btn_opt1.Text = btn1.TittleToUpper();
            // An empty label hides its button, which is how one-button dialogs are made.
            if (btn1 == "") btn_opt1.IsVisible = false;

            btn_opt2.Text = btn2.TittleToUpper();
            if (btn2 == "") btn_opt2.IsVisible = false;

            image.IsVisible = false;
            // The switch row stays hidden until SetEnableMessage is called.
            lbl_enable_message.IsVisible = false;
            switch_enable_message.IsVisible = false;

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
            // The blocking wait runs on a pool thread, so the UI thread stays free to handle the
            // click that releases it.
            return Task.Run(() => { return m_close_event.WaitOne(); });
        }
        public string BtnDefault
        {
            get { return m_btn_def; }
            set { m_btn_def = value; }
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
        public void SetEnableMessage(bool enable_message, string txt_enable_message)
        {
            lbl_enable_message.IsVisible = true;
            switch_enable_message.IsVisible = true;

            switch_enable_message.IsToggled = enable_message;

            lbl_enable_message.Text = txt_enable_message;
        }
        public bool GetEnableMessage
        {
            get { return switch_enable_message.IsToggled; }
        }
        private void btn_opt_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            // Stores the button's shown text, after TittleToUpper, so callers compare against the
            // converted label.
            m_btn_pressed = button.Text;
            m_close_event.Set();
        }
        /// <summary>
        /// popup dismiss?
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            // With no default set, a tap outside does nothing. Returning false leaves closing to
            // the caller once the wait ends.
            if (m_btn_def != "")
            {
                // BtnDefault is stored unconverted, so a dismiss reports it exactly as it was set.
                m_btn_pressed = m_btn_def;
                m_close_event.Set();
            }
            return false;
        }
        protected override bool OnBackButtonPressed()
        {
            // With a default, back acts as that button and the app closes the popup; with none
            // the press is swallowed, so the dialog can only end through a button.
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
