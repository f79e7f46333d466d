using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ixrora.BaroMeterDrv_Droid;
using Ixrora.BthDrv_Droid;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Services;
using SimDevices;
using UserSoftware;
using Xamarin.Forms;
using XamarinFormsHost;

namespace Mobile.Tests
{
    /// <summary>
    /// The app on the headless phone, used as a rider uses it: what is on the screen is found by
    /// the text it shows, and tapped, typed into or switched.
    /// </summary>
    static class Phone
    {
        const int TIMEOUT_MS = 30000;
        const double MENU_TAP_SEC = 2.1;
        static readonly Dictionary<Page, DateTime> s_menu_taps = new Dictionary<Page, DateTime>();

        /// <summary>
        /// The app on an empty phone, showing its root menu. The test process runs one app, on the
        /// ride of recording_ride.csv, whichever test starts it.
        /// </summary>
        public static void Start()
        {
            MobileHost.Start();
            global::MobileHost.Services.Register();
            if (Program.Instance == null)
            {
                Environment.SetEnvironmentVariable(SimRide.EnvironmentVariable, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recording_ride.csv"));
                FormsHost.Start(() => new Program(new BthDrv_Droid(), new GeolocatorImplementation(), new BaroMeterDrv_Droid()));
                Wait(() => FormsHost.MainThread.Invoke(() => Program.Instance.MainPage is NavigationPage), "the splash to end");
            }
            FormsHost.MainThread.Invoke(() =>
            {
                foreach (var popup in PopupNavigation.PopupStack)
                    PopupNavigation.RemovePageAsync(popup, false);
                Application.Current = Program.Instance;
                Application.Current.Properties.Clear();
                CfgDataMgr.Instance.Load();
                Program.Instance.RestartNavigation();
            });
            WaitFor<frm_main_menu>();
        }

        /// <summary> What the user sees: the top popup, else the current page </summary>
        public static Page Page { get { return FormsHost.MainThread.Invoke(() => FormsHost.CurrentPage); } }

        public static T WaitFor<T>() where T : Page
        {
            Page page = null;
            Wait(() => (page = Page) is T, "a " + typeof(T).Name + " page");
            return (T)page;
        }

        public static void Wait(Func<bool> condition, string what)
        {
            DateTime start = DateTime.Now;
            while (!condition())
            {
                if ((DateTime.Now - start).TotalMilliseconds > TIMEOUT_MS)
                    throw new TimeoutException("Waited for " + what + " on " + Page + ": " + string.Join(" / ", Texts()));
                Thread.Sleep(50);
            }
        }

        /// <summary> Taps the button, menu option, list row or data panel that shows text </summary>
        public static void Tap(string text)
        {
            Action tap = null;
            Page page = null;
            Wait(() => (tap = FormsHost.MainThread.Invoke(() => FindTap(page = FormsHost.CurrentPage, text))) != null, "'" + text + "'");
            // A menu takes one tap every two seconds.
            if (page is frm_generic_menu)
            {
                DateTime last_tap;
                if (s_menu_taps.TryGetValue(page, out last_tap) && (DateTime.Now - last_tap).TotalSeconds < MENU_TAP_SEC)
                    Thread.Sleep(TimeSpan.FromSeconds(MENU_TAP_SEC) - (DateTime.Now - last_tap));
                s_menu_taps[page] = DateTime.Now;
            }
            FormsHost.MainThread.Invoke(tap);
            // Every answer closes its popup.
            if (page is Rg.Plugins.Popup.Pages.PopupPage)
                Wait(() => Page != page, "the popup to close");
        }

        /// <summary> Types text into the entry of the page or popup shown </summary>
        public static void Type(string text)
        {
            Entry entry = null;
            Wait(() => (entry = FormsHost.MainThread.Invoke(() => Views(FormsHost.CurrentPage).OfType<Entry>().FirstOrDefault())) != null, "an entry");
            FormsHost.MainThread.Invoke(() => entry.Text = text);
        }

        /// <summary> Sets the switch of the popup shown </summary>
        public static void Switch(bool is_toggled)
        {
            Xamarin.Forms.Switch view = null;
            Wait(() => (view = FormsHost.MainThread.Invoke(() => Views(FormsHost.CurrentPage).OfType<Xamarin.Forms.Switch>().FirstOrDefault())) != null, "a switch");
            FormsHost.MainThread.Invoke(() => view.IsToggled = is_toggled);
        }

        /// <summary> Switches the list row that shows text on or off </summary>
        public static void Toggle(string text)
        {
            FormsHost.MainThread.Invoke(() =>
            {
                object item = Views(FormsHost.CurrentPage).OfType<ListView>().SelectMany(Rows).First(x => Is(x.Item3, text)).Item4;
                PropertyInfo is_checked = item.GetType().GetProperty("IsChecked");
                is_checked.SetValue(item, !(bool)is_checked.GetValue(item));
            });
        }

        /// <summary> The phone's back button: goes to the top popup, which the popup package closes unless it says it handled it; else leaves the current page </summary>
        public static void Back()
        {
            FormsHost.MainThread.Invoke(() =>
            {
                var popup = PopupNavigation.PopupStack.LastOrDefault();
                if (popup != null)
                {
                    if (!popup.SendBackButtonPressed())
                        PopupNavigation.RemovePageAsync(popup);
                }
                else if (!Application.Current.MainPage.SendBackButtonPressed())
                    ((NavigationPage)Application.Current.MainPage).PopAsync();
            });
        }

        /// <summary> Every text the page shows, list rows as "name: value" </summary>
        public static List<string> Texts()
        {
            return FormsHost.MainThread.Invoke(() =>
            {
                Page page = FormsHost.CurrentPage;
                var texts = Views(page).OfType<Label>().Select(x => x.Text ?? x.FormattedText?.ToString()).ToList();
                foreach (ListView list_view in Views(page).OfType<ListView>())
                    texts.AddRange(Rows(list_view).Select(x => x.Item3 + ": " + Get(x.Item4, "Value")));
                return texts.Where(x => x != null).ToList();
            });
        }

        static Action FindTap(Page page, string text)
        {
            if (page == null)
                return null;
            foreach (View view in Views(page))
            {
                if (view is Button button && button.IsVisible && Is(button.Text, text))
                    return () => ((IButtonController)button).SendClicked();
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                // A tapped label, or a tapped row (a menu option with its image) that shows the text
                if (tap != null && new[] { view }.Concat(Views(view)).OfType<Label>().Any(x => Is(x.Text, text)))
                    return () => tap.SendTapped(view);
                if (view is ListView list_view)
                {
                    var row = Rows(list_view).FirstOrDefault(x => Is(x.Item3, text));
                    if (row != null)
                        return () => list_view.NotifyRowTapped(row.Item1, row.Item2, null);
                }
            }
            ToolbarItem item = page.ToolbarItems.FirstOrDefault(x => Is(x.Text, text));
            if (item != null)
                return () => ((IMenuItemController)item).Activate();
            return null;
        }

        static bool Is(string shown, string text)
        {
            return shown != null && string.Equals(shown.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary> The rows of a list as (group, index in the group, name, item) </summary>
        static List<Tuple<int, int, string, object>> Rows(ListView list_view)
        {
            var rows = new List<Tuple<int, int, string, object>>();
            if (list_view.ItemsSource == null)
                return rows;
            int group_inx = 0;
            foreach (object entry in list_view.ItemsSource)
            {
                if (list_view.IsGroupingEnabled)
                {
                    int inx = 0;
                    foreach (object item in (IEnumerable)entry)
                        rows.Add(Tuple.Create(group_inx, inx++, Get(item, "Name"), item));
                    group_inx++;
                }
                else
                {
                    rows.Add(Tuple.Create(0, group_inx++, Get(entry, "Name"), entry));
                }
            }
            return rows;
        }

        static string Get(object item, string property)
        {
            return item?.GetType().GetProperty(property)?.GetValue(item) as string;
        }

        static IEnumerable<View> Views(Element element)
        {
            if (element is ListView list_view && list_view.Header is View header)
                foreach (View view in Views(header))
                    yield return view;
            // The pages of a carousel are the views of its items.
            if (element is ItemsView items_view && items_view.ItemsSource != null)
                foreach (View page in items_view.ItemsSource.OfType<View>())
                {
                    yield return page;
                    foreach (View view in Views(page))
                        yield return view;
                }
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                if (child is View view)
                    yield return view;
                foreach (View descendant in Views(child))
                    yield return descendant;
            }
        }
    }
}
