using Ixrora.BaroMeterDrv_Droid;
using Ixrora.BthDrv_Droid;
using Plugin.Geolocator;
using WebUploadServer;
using Xamarin.Auth.Presenters;
using XamarinFormsHost;

namespace MobileHost
{
    /// <summary>
    /// Runs the mobile app on the headless phone platform, shown and driven in the terminal, with
    /// the Android Bluetooth and barometer drivers and the GPS over the simulated ride.
    /// </summary>
    static class Host
    {
        static void Main()
        {
            FormsHost.Init();
            Services.Register();
            // The web services that rides are shared with: a local server, and a sign-in page for the account
            var web_upload_server = new UploadServer(System.IO.Path.Combine(FormsHost.DataDirectory, "web_uploads"));
            UserSoftware.CGlobal.WEB_SERVICES_BASE_ADDRESS = web_upload_server.BaseAddress;
            OAuthLoginPresenter.SignIn = SignInPage.SignIn;
            FormsHost.Start(() => new UserSoftware.Program(new BthDrv_Droid(), new GeolocatorImplementation(), new BaroMeterDrv_Droid()));
            TextUI.Run();
        }
    }
}
