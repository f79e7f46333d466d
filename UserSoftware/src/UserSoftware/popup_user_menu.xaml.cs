/*
 * Shows a modal popup that lists text options as tappable labels, plus up to two buttons. A tap on
 * a label or button, or a dismiss while a default is set, records the choice in BtnPressed and
 * sets a ManualResetEvent. The caller awaits WaitForClosePopup, which blocks on that event off the
 * UI thread, and then calls ClosePopup. Label taps flash a highlight colour for 150 ms on a
 * background task, and the choice is recorded on that task.
 */
using System;
using System.Collections.Generic;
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class popup_user_menu : PopupPage
    {
        /// <summary>
        /// Item type that listview_list_options_ItemTapped expects in e.Item.
        /// </summary>
        public class MenuOptionItem
        {
            public string MenuOption { get; set; }
        }

        /// <summary>
        /// Set once by whichever input comes first and never reset, so later taps only overwrite
        /// m_btn_pressed.
        /// </summary>
        ManualResetEvent m_close_event = new ManualResetEvent(false);
        string m_btn_def = "";
        string m_btn_pressed = "";

        //for now max 2 buttons
        public popup_user_menu(string title, List<string> list_options, string btn1, string btn2 = "")
        {
            InitializeComponent();

            lbl_title.Text = title.TittleToUpper();

            ////////////////////popup menu list options///////////////////////

            stacklayout_list_options.Children.Add(
                    new BoxView
                    {
                        Color = Color.Black,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 1,
                    }
                );
            foreach (var option in list_options)
            {
                var the_label = new Label
                {
                    Text = option,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HeightRequest = 35,
                    Style = Application.Current.Resources["PopupLabel"] as Style,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                var tap_gesture = new TapGestureRecognizer();
                // The recogniser passes the tapped label as sender, and that is what
                // lbl_opt_Clicked relies on.
                tap_gesture.Tapped += (s, e) => lbl_opt_Clicked(s, e);
                the_label.GestureRecognizers.Add(tap_gesture);
                stacklayout_list_options.Children.Add(the_label);

                stacklayout_list_options.Children.Add(
                    new BoxView
                    {
                        Color = Color.Black,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 1,
                    }
                );
            }

            /////////////////////////////////////////////////////////////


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
            // Blocks a pool thread instead of the UI thread, which still has to deliver the tap
            // that sets the event.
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
        private void btn_opt_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            m_btn_pressed = button.Text;
            m_close_event.Set();
        }
        /// <summary>
        /// popup dismiss?
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            // With no default set, a background tap is ignored. Returning false leaves closing to
            // the caller.
            if (m_btn_def != "")
            {
                m_btn_pressed = m_btn_def;
                m_close_event.Set();
            }
            return false;
        }
        void lbl_opt_Clicked(object sender, EventArgs e)
        {
            var lbl = sender as Label;
            // Keeps the label's current colour so the highlight can be undone.
            var _color_view = lbl.BackgroundColor;
            var _backgroundcolor = AppTheme.HighLightColorList;
            lbl.BackgroundColor = _backgroundcolor;  
            // The delay runs off the UI thread so the highlight shows for about 150 ms. The
            // restore is posted back to the main thread because views must change there. The event
            // is set right after posting, so the waiter may resume before the colour is restored.
            Task.Run(() =>
            {
                Task.Delay(150).Wait();
                Device.BeginInvokeOnMainThread(() =>
                 {
                     lbl.BackgroundColor = _color_view;
                 });

                // Records the option's raw text, which is not uppercased, unlike button text.
                m_btn_pressed = lbl.Text;
                m_close_event.Set();
            });
        }
        void listview_list_options_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var _option = (MenuOptionItem)e.Item;
            // The chosen value is the item's MenuOption string.
            m_btn_pressed = _option.MenuOption;

            var listView = (ListView)sender;
            // Clearing SelectedItem removes the row's selected state.
            listView.SelectedItem = null;//se quita selected del item
            m_close_event.Set();
        }

        protected override bool OnBackButtonPressed()
        {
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
