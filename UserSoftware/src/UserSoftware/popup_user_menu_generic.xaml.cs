/*
 * A menu popup that hosts a StackLayoutList of option views plus up to two buttons. A button
 * click, an option label tap, a list item tap, or a background or back press with a default each
 * store a result string and set a ManualResetEvent. Callers open the popup, await
 * WaitForClosePopup, read BtnPressed and then call ClosePopup. Subclasses fill ListView, whose
 * items become views built from a ViewCell template. Setting BtnPressed from outside also releases
 * the waiter.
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
    public partial class popup_user_menu_generic : PopupPage
    {
        public class MenuOptionItem
        {
            public string MenuOption { get; set; }
        }

        /// <summary>
        /// Public alias of the XAML stack layout, so that subclasses and callers can set its items
        /// and template.
        /// </summary>
        public StackLayoutList ListView;

        private ManualResetEvent m_close_event = new ManualResetEvent(false);
        private string m_btn_def = "";
        private string m_btn_pressed = "";

        public popup_user_menu_generic(string title, string btn1, string btn2 = "")
        {
            InitializeComponent();

            lbl_title.Text = title.TittleToUpper();
            ListView = stacklayout_list_options;
            btn_opt1.Text = btn1.TittleToUpper();
            if (btn1 == "") btn_opt1.IsVisible = false;
            btn_opt2.Text = btn2.TittleToUpper();
            if (btn2 == "") btn_opt2.IsVisible = false;
            // Both buttons share one handler, which tells them apart only by their Text.
            btn_opt1.Clicked += btn_opt_Clicked;
            btn_opt2.Clicked += btn_opt_Clicked;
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
            // Blocks a pool thread and not the UI thread; the wait has no timeout.
            return Task.Run(() => { return m_close_event.WaitOne(); });
        }

        public string BtnDefault
        {
            get { return m_btn_def; }
            // Passed through TittleToUpper like the button labels, so a default of a button's
            // label matches that button's reported Text.
            set { m_btn_def = value.TittleToUpper(); }
        }
        public string BtnPressed
        {
            get { return m_btn_pressed; }
            // The setter doubles as a close signal, so item views can report a choice directly.
            set { m_btn_pressed = value; m_close_event.Set(); }
        }

        public string SetTitleImage
        {
            set { image.Source = value; image.IsVisible = true; lbl_title.HorizontalOptions = LayoutOptions.StartAndExpand;}
        }

        private void btn_opt_Clicked(object sender, System.EventArgs e)
        {
            Button lbl = sender as Button;
            m_btn_pressed = lbl.Text;
            m_close_event.Set();
        }

        protected override bool OnBackgroundClicked()
        {
            if (m_btn_def != "")
            {
                m_btn_pressed = m_btn_def;
                m_close_event.Set();
            }
            return false;
        }

        /// <summary>
        /// The result is set at once, while the highlight reverts 150 ms later on the UI thread;
        /// the flash is not awaited.
        /// </summary>
        private void lbl_opt_Clicked(object sender, System.EventArgs e)
        {
            Label lbl = sender as Label;
            Color _color_view = lbl.BackgroundColor;
            Color _color_bk_lbl = AppTheme.HighLightColorList;
            lbl.BackgroundColor = _color_bk_lbl;
            Task.Run(() =>
            {
                Task.Delay(150).Wait();
                Device.BeginInvokeOnMainThread(() =>
                {
                    lbl.BackgroundColor = _color_view;
                });
            });
            m_btn_pressed = lbl.Text;
            m_close_event.Set();
        }

        private void listview_list_options_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            MenuOptionItem item = (MenuOptionItem)e.Item;
            m_btn_pressed = item.MenuOption;
            ListView listView = (ListView)sender;
            // Clearing SelectedItem removes the selection highlight from the tapped row.
            listView.SelectedItem = null;
            m_close_event.Set();
        }

        /// <summary>
        /// Back acts as the default button and the app closes the popup; without a default the
        /// back key is swallowed, so the popup cannot be left this way.
        /// </summary>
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

    /// <summary>
    /// A StackLayout that renders ItemsSource by creating one view from ItemTemplate per item; as a
    /// plain stack it does not scroll.
    /// </summary>
    public class StackLayoutList : StackLayout
    {
        /// <summary>
        /// These are plain auto-properties, so setting them does not rebuild the children, and
        /// BuildLayout must be called.
        /// </summary>
        public System.Collections.IList ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        /// <summary>
        /// Rebuilds only when both the template and the source are present.
        /// </summary>
        static void OnItemTemplateChanged(BindableObject pObj, object pOldVal, object pNewVal)
        {
            var _self = pObj as StackLayoutList;
            if (_self != null && _self.ItemsSource != null)
            {
                _self.BuildLayout();
            }
        }
        static void OnItemsSourceChanged(BindableObject pObj, object pOldVal, object pNewVal)
        {
            var _self = pObj as StackLayoutList;
            if (_self != null && _self.ItemTemplate != null)
            {
                _self.BuildLayout();
            }
        }
        public void BuildLayout(bool add_separator = false)
        {
            // Clearing first makes repeated calls replace the rows instead of appending to them.
            Children.Clear();
            if (add_separator)
            {
                // With separators, a line comes before the first item and after each item, so 3
                // items give 3 views and 4 lines.
                Children.Add(new BoxView()
                {
                    Color = Xamarin.Forms.Color.Gray,
                    HeightRequest = 1,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                });
            }
            // ItemsSource and ItemTemplate must both be set before this runs.
            foreach (var _item in ItemsSource)
            {
                // The template's root must be a ViewCell; only its View is added, with the item as
                // its binding context.
                var _v = ItemTemplate.CreateContent() as ViewCell;
                _v.View.BindingContext = _item;
                Children.Add(_v.View);
                if (add_separator)
                {
                    Children.Add(new BoxView()
                    {
                        Color = Xamarin.Forms.Color.Gray,
                        HeightRequest = 1,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    });
                }
            }
        }
    }
}
