// Stands in for the phone platform that runs a Xamarin.Forms app: it sets up the platform services headless and shows pages as a platform does (appearing, disappearing).
using System;
using System.IO;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace XamarinFormsHost
{
    public static class FormsHost
    {
        static readonly object s_lock = new object();
        static MainThread s_main_thread;
        static string s_data_directory;

        /// <summary>
        /// The UI thread: Device.BeginInvokeOnMainThread runs its actions there.
        /// </summary>
        public static MainThread MainThread { get { return s_main_thread; } }

        /// <summary>
        /// The app's private storage: Application.Properties are kept here.
        /// </summary>
        public static string DataDirectory { get { return s_data_directory; } }

        /// <summary>
        /// Device.OpenUri: the platform would open a browser. Without a handler the address is
        /// written to the console.
        /// </summary>
        public static event Action<Uri> OpenUri;

        /// <summary>
        /// Application.Quit.
        /// </summary>
        public static event Action Quit;

        /// <summary>
        /// Sets up Xamarin.Forms as a platform's Forms.Init does: the main thread, Device's
        /// services, an Android phone idiom, system resources, saved Properties (kept in
        /// data_directory, default the user's local application data), ITextMeter, the toast and
        /// keep-screen-on. Later calls only move the data directory.
        /// </summary>
        public static void Init(string data_directory = null)
        {
            lock (s_lock)
            {
                s_data_directory = data_directory ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XamarinFormsHost");
                Directory.CreateDirectory(s_data_directory);
                if (s_main_thread != null)
                    return;

                s_main_thread = new MainThread();
                Device.PlatformServices = new PlatformServices(s_main_thread, s_data_directory);
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
                DependencyService.RegisterSingleton<IDeserializer>(new Deserializer());
                DependencyService.RegisterSingleton<ITextMeter>(new TextMeter());
                DependencyService.RegisterSingleton<UserSoftware.IToastRenderer>(new ToastRenderer());
                DependencyService.RegisterSingleton<UserSoftware.IScreenAlwaysOn>(new ScreenAlwaysOn());
            }
        }

        /// <summary>
        /// Creates the application on the main thread, starts it and shows its main page, as a
        /// platform's activity does.
        /// </summary>
        public static T Start<T>(Func<T> create_application) where T : Application
        {
            return s_main_thread.Invoke(() =>
            {
                T app = create_application();
                Attach(app);
                app.SendStart();
                app.MainPage?.SendAppearing();
                return app;
            });
        }

        /// <summary>
        /// The page the user sees: the top popup or modal page, else the current page of the main
        /// page's navigation.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                Application app = Application.Current;
                if (app?.MainPage == null)
                    return null;
                var modals = app.MainPage.Navigation.ModalStack;
                Page page = modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        internal static void OnOpenUri(Uri uri)
        {
            if (OpenUri != null)
                OpenUri(uri);
            else
                Console.WriteLine("Open " + uri);
        }

        internal static void OnQuit()
        {
            Quit?.Invoke();
        }

        /// <summary>
        /// Sends Appearing and Disappearing as pages are shown and hidden: the main page, pages
        /// pushed and popped on a NavigationPage, and modal pages. A popup covers the page below it
        /// without hiding it.
        /// </summary>
        static void Attach(Application app)
        {
            app.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    app.MainPage?.SendDisappearing();
            };
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && app.MainPage != null)
                {
                    Watch(app.MainPage);
                    app.MainPage.SendAppearing();
                }
            };
            app.ModalPushing += (sender, e) =>
            {
                if (!(e.Modal is PopupPage))
                    TopPage(app)?.SendDisappearing();
            };
            app.ModalPushed += (sender, e) =>
            {
                Watch(e.Modal);
                e.Modal.SendAppearing();
            };
            app.ModalPopped += (sender, e) =>
            {
                e.Modal.SendDisappearing();
                if (!(e.Modal is PopupPage))
                    TopPage(app)?.SendAppearing();
            };
            if (app.MainPage != null)
                Watch(app.MainPage);
        }

        static Page TopPage(Application app)
        {
            var modals = app.MainPage?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0)
                return modals[modals.Count - 1];
            return app.MainPage;
        }

        static void Watch(Page page)
        {
            if (!(page is NavigationPage navigation_page))
                return;
            navigation_page.Pushed += (sender, e) =>
            {
                var stack = navigation_page.Navigation.NavigationStack;
                if (stack.Count > 1)
                    stack[stack.Count - 2].SendDisappearing();
                e.Page.SendAppearing();
            };
            navigation_page.Popped += (sender, e) =>
            {
                e.Page.SendDisappearing();
                navigation_page.CurrentPage?.SendAppearing();
            };
            navigation_page.PoppedToRoot += (sender, e) =>
            {
                e.Page.SendDisappearing();
                navigation_page.CurrentPage?.SendAppearing();
            };
        }
    }
}
