using System;
using System.IO;
using UserSoftware;
using Xamarin.Forms;
using XamarinFormsHost;
using Xunit;

// The app's singletons and Application.Current are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mobile.Tests
{
    /// <summary> The headless phone platform with an application and the app's name and unit tables </summary>
    static class MobileHost
    {
        static bool s_started;

        public static void Start()
        {
            if (s_started)
                return;
            Restart();
            CParamNameMgr.Initialize(Program.GetResourceStream("param_name.csv"), "param_name.csv");
            CParamUnitMgr.Initialize(Program.GetResourceStream("param_unit.csv"), "param_unit.csv");
            s_started = true;
        }

        /// <summary> A new application on an empty phone: no settings stored yet </summary>
        public static void Restart()
        {
            FormsHost.Init(Path.Combine(Path.GetTempPath(), "Mobile.Tests-" + Guid.NewGuid().ToString("N")));
            FormsHost.MainThread.Invoke(() => new Application());
        }
    }
}
