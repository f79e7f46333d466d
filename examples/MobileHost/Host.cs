using Ixrora.BaroMeterDrv_Droid;
using Ixrora.BthDrv_Droid;
using Plugin.Geolocator;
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
            FormsHost.Start(() => new UserSoftware.Program(new BthDrv_Droid(), new GeolocatorImplementation(), new BaroMeterDrv_Droid()));
            TextUI.Run();
        }
    }
}
