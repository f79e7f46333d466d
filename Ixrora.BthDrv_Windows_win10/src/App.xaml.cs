/*
 * Starts the UWP application. The constructor starts Application Insights collection of metadata
 * and session data, loads the XAML and hooks suspension. OnLaunched then puts a Frame in the
 * window and opens MainPage on the first launch.
 */
using System;

using Microsoft.ApplicationInsights;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Ixrora.BthDrv_Windows_win10
{
    public sealed partial class App : Application
    {
        public App()
        {
            // See https://aka.ms/collectdebugdata for more details about the Visual Studio Application Insights tools.
            Microsoft.ApplicationInsights.WindowsAppInitializer.InitializeAsync(
                Microsoft.ApplicationInsights.WindowsCollectors.Metadata |
                Microsoft.ApplicationInsights.WindowsCollectors.Session);
            this.InitializeComponent();
            this.Suspending += OnSuspending;
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            // On a later launch the window already holds the Frame, so it is reused and its
            // current page is kept.
            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame == null)
            {
                rootFrame = new Frame();
                rootFrame.NavigationFailed += OnNavigationFailed;
                Window.Current.Content = rootFrame;
            }
            if (rootFrame.Content == null)
            {
                // Launch arguments are passed to MainPage as the navigation parameter.
                rootFrame.Navigate(typeof(MainPage), e.Arguments);
            }
            Window.Current.Activate();
        }

        void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // A failed navigation becomes an exception that names the page type.
            throw new Exception("Failed to load Page " + e.SourcePageType.FullName);
        }

        private void OnSuspending(object sender, SuspendingEventArgs e)
        {
            // The deferral is taken and completed at once, so nothing is saved before suspension.
            var deferral = e.SuspendingOperation.GetDeferral();
            deferral.Complete();
        }
    }
}
