/*
 * Checks that CfgDataMgr gives first-run defaults on an empty phone store and that a history item
 * saved through CfgHistory is read back after the app is recreated. Every access that loads or
 * saves config runs on FormsHost.MainThread. The test loads, adds an item and assigns the history
 * back, then creates a new Xamarin.Forms Application and loads again before checking the defaults
 * and the saved values.
 */
using System;
using System.Linq;
using UserSoftware;
using XamarinFormsHost;
using Xunit;

namespace Mobile.Tests
{
    public class CfgDataMgrTests
    {
        [Fact]
        public void First_run_defaults_and_a_saved_history_survive_a_restart()
        {
            MobileHost.Start();
            // Restart gives a new, empty storage folder even when an earlier test already started
            // the host, so the values checked below are first-run defaults.
            MobileHost.Restart();
            DateTime start = new DateTime(2024, 5, 1, 10, 0, 0);
            FormsHost.MainThread.Invoke(() =>
            {
                CfgDataMgr.Instance.Load();
                var history = CfgDataMgr.Instance.CfgHistory;
                var item = new CfgDataMgr.Cfg_History_File_Item() { recording_mode = RECORDING_MODE.RIDE };
                item.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.POWER_AVG, ID_PARAM_UNIT.WATTS, 2) { Value1 = 210.5, Value2 = 480 });
                item.param_values_si.Add(new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE) { Value1 = start });
                history.HistoryFiles.list_files.Add(item);
                // The changed history is assigned back to CfgHistory, which stores it.
                CfgDataMgr.Instance.CfgHistory = history;
            });

            // The phone restarts the app: the settings are read back from its storage.
            FormsHost.MainThread.Invoke(() => new Xamarin.Forms.Application());
            // FormsHost.Init is not called again, so this load reads the same storage folder that
            // the save wrote to.
            FormsHost.MainThread.Invoke(() => CfgDataMgr.Instance.Load());

            var profile = CfgDataMgr.Instance.CfgUserProfile;
            // The expected first-run profile has a maximum heart rate of 190 and a top zone from
            // 90 to 100.
            Assert.Equal(190, profile.UserMaxHr);
            Assert.Equal(new[] { 90, 100 }, new[] { profile.UserHrZones.list_zones.Last().min, profile.UserHrZones.list_zones.Last().max });
            // The default ride layout is one page filled with MAX_PARAMS parameters.
            Assert.Equal(RidePageDesignHelper.MAX_PARAMS, CfgDataMgr.Instance.CfgRide.RidePages.list_pages.Single().param_names.Count);
            Assert.Equal(METRIC_SYSTEM.INTERNATIONAL, CfgDataMgr.Instance.CfgSystem.Metrics);

            // A Meas_Buffer over the saved list lets the values be looked up by parameter name.
            var saved = new Meas_Buffer(CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Single().param_values_si);
            var power = (CParamValueDouble)saved.Get(ID_PARAM_NAME.POWER_AVG);
            // Both values of the double parameter must survive the save and load.
            Assert.Equal(new double?[] { 210.5, 480 }, new[] { power.Value1, power.Value2 });
            Assert.Equal(start, ((CParamValueDateTime)saved.Get(ID_PARAM_NAME.TIME_START)).Value1);
        }
    }
}
