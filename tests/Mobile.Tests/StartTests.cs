/*
 * Starts the whole app on the Forms host with the Android-style drivers while the test process's
 * devices play a recorded ride. It checks that the splash page gives way to the root menu, that
 * each of the four menu buttons opens its page, and that back returns to the menu. The helpers run
 * work and poll conditions on the Forms main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ixrora.BaroMeterDrv_Droid;
using Ixrora.BthDrv_Droid;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Services;
using SimDevices;
using UserSoftware;
using Xamarin.Forms;
using XamarinFormsHost;
using Xunit;

namespace Mobile.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Runs func on the Forms main thread and returns its result, so page state is read on the
        /// thread that changes it.
        /// </summary>
        static T OnMain<T>(Func<T> func)
        {
            return FormsHost.MainThread.Invoke(func);
        }

        /// <summary>
        /// Polls condition on the main thread every 50 ms and fails the assert, naming what, once
        /// 10 s have passed.
        /// </summary>
        static void WaitFor(Func<bool> condition, string what)
        {
            DateTime start = DateTime.Now;
            while (!OnMain(condition))
            {
                Assert.True((DateTime.Now - start).TotalSeconds < 10, "Not shown: " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Yields the element itself first, then each logical child's subtree in order, depth
        /// first.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));
        }

        [Fact]
        public void The_splash_gives_way_to_the_root_menu_and_each_of_its_four_entries_opens_its_page()
        {
            // The test process's devices play the ride of recording_ride.csv, whichever test starts an app first.
            Environment.SetEnvironmentVariable(SimRide.EnvironmentVariable, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recording_ride.csv"));
            MobileHost.Start();
            global::MobileHost.Services.Register();
            Program previous = Program.Instance;
            Program program = FormsHost.Start(() => new Program(new BthDrv_Droid(), new GeolocatorImplementation(), new BaroMeterDrv_Droid()));
            // The test process runs one app: the one started before no longer takes the pages' commands.
            if (previous != null)
                MessagingCenter.Unsubscribe<RecordingTaskCmdMessage>(previous, nameof(RecordingTaskCmdMessage));

            // The splash page must be current right after start; the wait then gives the root menu
            // up to 10 s.
            Assert.IsType<frm_splash>(OnMain(() => FormsHost.CurrentPage));
            WaitFor(() => FormsHost.CurrentPage is frm_main_menu, "root menu");
            var navigation_page = (NavigationPage)program.MainPage;
            var menu = (frm_main_menu)navigation_page.RootPage;
            menu.MinClickTime_sec = 0;
            var buttons = OnMain(() => Descendants(menu).OfType<FancyButton>().ToList());
            // Button texts are the titles in upper case and in this order, which also fixes the
            // page that each index i opens.
            Assert.Equal(new[] { MsgLocale.TITLE_RIDE, MsgLocale.TITLE_HISTORY, MsgLocale.TITLE_TORQUE_360, MsgLocale.TITLE_SERVICE }.Select(t => t.ToUpper()),
                         buttons.Select(b => b.Text));

            var pages = new[] { typeof(frm_ride), typeof(frm_history), typeof(frm_torque_360), typeof(frm_service) };
            for (int i = 0; i < pages.Length; i++)
            {
                // Invoke returns only after the click has run, so the lambdas read i while it
                // still holds this turn's value.
                OnMain(() => { ((IButtonController)buttons[i]).SendClicked(); return 0; });
                WaitFor(() => pages[i].IsInstanceOfType(navigation_page.CurrentPage), pages[i].Name);

                // An empty history warns with a popup; the user taps its OK, then goes back.
                Thread.Sleep(300);
                // The first button of each open popup is clicked; when no popup is open, the loop
                // does nothing.
                OnMain(() => { foreach (var popup in PopupNavigation.PopupStack) Descendants(popup).OfType<IButtonController>().First().SendClicked(); return 0; });
                WaitFor(() => PopupNavigation.PopupStack.Count == 0, "no popup");
                OnMain(() => program.MainPage.SendBackButtonPressed());
                WaitFor(() => FormsHost.CurrentPage == menu, "root menu again");
            }
        }
    }
}
