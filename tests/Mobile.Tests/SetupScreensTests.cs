/*
 * Drives the app's set-up screens on the headless phone by tapping the localized texts the pages
 * show, typing into their prompts and pressing back, then checks both the screen texts and what
 * CfgDataMgr.Instance holds. Each test begins with Phone.Start and Dispose calls it again, so no
 * test sees another's sensors, profile, history or settings. Phone.Wait holds a test until a named
 * condition is true, so stored values are waited for before a test asserts on them or moves on.
 * Seeding and reloading the configuration go through FormsHost.MainThread.Invoke, the thread the
 * pages run on.
 */
using System;
using System.Linq;
using System.Reflection;
using SimDevices;
using UserSoftware;
using Xamarin.Forms;
using XamarinFormsHost;
using Xunit;

namespace Mobile.Tests
{
    /// <summary> The set-up screens, used through their own pages on the headless phone </summary>
    public class SetupScreensTests : IDisposable
    {
        /// <summary> The next test finds an empty phone again </summary>
        public void Dispose()
        {
            Phone.Start();
        }

        /// <summary>
        /// Adds one power meter and one heart-rate strap from the simulated devices, then uses the
        /// sensor list's item menu on the meter for identity data, calibration, rename and delete,
        /// checking each on screen or in the stored configuration.
        /// </summary>
        [Fact]
        public void Sensors_are_found_added_identified_renamed_and_deleted()
        {
            Phone.Start();
            Phone.Tap(MsgLocale.TITLE_SERVICE);
            Phone.Tap(MsgLocale.TITLE_SENSORS_SETUP);
            Phone.Tap(MsgLocale.btn_OK);

            Phone.Tap(MsgLocale.btn_Add);
            Phone.Tap(MsgLocale.frm_sensors_setup_FieldGroup_rotor_power_sensor);
            // The simulated meter is picked by the Bluetooth name it advertises, and the strap
            // below is picked the same way.
            Phone.Tap(Sim.PowerMeter.Name);
            Phone.Tap(MsgLocale.btn_Add);
            Phone.Tap(MsgLocale.frm_sensors_setup_FieldGroup_heart_rate);
            Phone.Tap(Sim.HeartRateStrap.Name);
            // Both sensors must be stored before the duplicate check below, which counts on the
            // meter already being set up.
            Phone.Wait(() => CfgDataMgr.Instance.CfgSensors.Sensors.Count == 2, "both sensors stored");
            // A meter already set up is not found again; the back key answers the info, and the app closes it.
            Phone.Tap(MsgLocale.btn_Add);
            Phone.Tap(MsgLocale.frm_sensors_setup_FieldGroup_rotor_power_sensor);
            Phone.Wait(() => Phone.Texts().Contains(MsgLocale.frm_sensors_setup_btn_add_Clicked_error_not_new_sensor), "no new sensor");
            Phone.Back();
            Phone.WaitFor<frm_sensors_setup>();

            // Single() also proves that the refused second add left exactly one power sensor; the
            // strap is checked the same way two lines down.
            var meter = CfgDataMgr.Instance.CfgSensors.GetCfgPowerRateSensors().Single();
            // The stored address is the peripheral's address with its colons removed, and the
            // serial number is kept as a string, so the expected values are shaped the same way.
            Assert.Equal(new[] { Sim.PowerMeter.Name, Sim.PowerMeter.Peripheral.Address.Replace(":", ""), Sim.PowerMeter.Serial.ToString() }, new[] { meter.bluetooth_name, meter.bluetooth_address, meter.serial_number });
            Assert.Equal(CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER, meter.sensor_type);
            Assert.Equal(Sim.HeartRateStrap.Name, CfgDataMgr.Instance.CfgSensors.GetCfgHearRateSensors().Single().bluetooth_name);

            // Rows are found by the user device name the app stored for the meter, so the test
            // does not depend on how that default name is built.
            Phone.Tap(meter.user_device_name);
            Phone.Tap(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_get_id_data);
            Phone.WaitFor<frm_generic_list_grouped>();
            // The identity list shows each field as its label, a colon, a space and the value.
            Assert.Contains(MsgLocale.frm_sensors_setup_GetIdData_Field_model_number + ": 2INpower", Phone.Texts());
            Assert.Contains(MsgLocale.frm_sensors_setup_GetIdData_Field_serial_number + ": " + Sim.PowerMeter.Serial, Phone.Texts());
            Phone.Back();

            // Calibration: the gauge offset before, then the meter readied and measured.
            Phone.Tap(meter.user_device_name);
            Phone.Tap(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_calibrate);
            Phone.Tap(MsgLocale.btn_OK);
            // The expected text is the screen's own result format filled with a line break and two
            // fixed numbers, so the whole line must match exactly.
            Phone.Wait(() => Phone.Texts().Contains(string.Format(MsgLocale.frm_sensors_setup_Calibrate_final_result, Environment.NewLine, 812, 806)), "the calibration result");
            Phone.Tap(MsgLocale.btn_OK);

            Phone.Tap(meter.user_device_name);
            Phone.Tap(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_rename);
            Phone.Type("Race meter");
            Phone.Tap(MsgLocale.btn_OK);
            // The meter was added first, so it sits at index 0 of the stored sensors.
            Phone.Wait(() => CfgDataMgr.Instance.CfgSensors.Sensors[0].user_device_name == "Race meter", "the new name stored");

            // After the rename, the list row answers to the new name, not to the stored default.
            Phone.Tap("Race meter");
            Phone.Tap(MsgLocale.frm_sensors_setup_OnListViewItemClicked_menu_delete);
            Phone.Tap(MsgLocale.btn_Yes);
            // Only power sensors are counted, because the strap stays configured.
            Phone.Wait(() => CfgDataMgr.Instance.CfgSensors.GetCfgPowerRateSensors().Count == 0, "the meter deleted");
        }

        /// <summary>
        /// A weight that is not a number is refused and retyped, the other fields go through Enter,
        /// then one power zone and one heart-rate zone are edited, and everything is checked after
        /// the configuration is reloaded.
        /// </summary>
        [Fact]
        public void The_user_profile_refuses_invalid_input_and_keeps_its_values_and_zones()
        {
            Phone.Start();
            Phone.Tap(MsgLocale.TITLE_SERVICE);
            Phone.Tap(MsgLocale.TITLE_USER_PROFILE);
            Enter(MsgLocale.frm_user_profile_Field_User_Name, "Ana");
            // Row labels carry their unit in brackets, so the tapped text adds it.
            Phone.Tap(MsgLocale.frm_user_profile_Field_Weight + " (kg)");
            Phone.Type("heavy");
            // The first OK submits the non-numeric weight and the second closes the refusal, after
            // which the same prompt takes 64.
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Type("64");
            Phone.Tap(MsgLocale.btn_OK);
            Enter(MsgLocale.frm_user_profile_Field_FTP + " (W)", "250");
            Enter(MsgLocale.frm_user_profile_Field_Maximum_Heart_Rate + " (bpm)", "185");
            Enter(MsgLocale.frm_user_profile_Field_Resting_Pulses + " (bpm)", "52");
            Phone.Wait(() => CfgDataMgr.Instance.CfgUserProfile.UserRestingPulses == 52, "the profile stored");

            // Zone 3 of the power zones ends at 95 % FTP, where zone 4 now starts.
            Phone.Tap(MsgLocale.frm_user_profile_Field_Power_Zones);
            // Zone labels count from 1 while list_zones counts from 0, so zone 3 is list_zones[2]
            // and the zone after it is list_zones[3], whose min the wait checks.
            Phone.Tap(string.Format(MsgLocale.frm_training_zones_Field_Zone, 3));
            // The max row shows its current value in its label; setting it to 95 must also move
            // the next zone's min to 95.
            Phone.Tap(MsgLocale.frm_training_zones_edit_zone_max_value + " 90");
            Phone.Type("95");
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Wait(() => CfgDataMgr.Instance.CfgUserProfile.UserPowerZones.list_zones[3].min == 95, "the power zones stored");
            Phone.Back();
            // A heart-rate zone limit beyond the next zone is refused.
            Phone.Tap(MsgLocale.frm_user_profile_Field_Heart_Rate_Zones);
            Phone.Tap(string.Format(MsgLocale.frm_training_zones_Field_Zone, 1));
            // Zone 1 is list_zones[0]. 75 lies past 70, where the next zone ends according to the
            // assert below, so it is refused. The second OK closes the refusal, and 65 is
            // accepted, making list_zones[1] run from 65 to 70.
            Phone.Type("75");
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Type("65");
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Wait(() => CfgDataMgr.Instance.CfgUserProfile.UserHrZones.list_zones[1].min == 65, "the heart-rate zones stored");

            // The asserts read the profile after CfgDataMgr.Instance.Load(), so they check what
            // Load returns rather than what the screens left in memory.
            FormsHost.MainThread.Invoke(() => CfgDataMgr.Instance.Load());
            var profile = CfgDataMgr.Instance.CfgUserProfile;
            // object[] lets the name and the numbers share one comparison; each int is boxed and
            // compared by value.
            Assert.Equal(new object[] { "Ana", 64, 250, 185, 52 }, new object[] { profile.UserName, profile.UserWeight, profile.UserFtp, profile.UserMaxHr, profile.UserRestingPulses });
            // Worked values: zone 3 now runs from 75 to 95 and zone 4 from 95 to 105, so the two
            // zones share the 95 boundary.
            Assert.Equal(new[] { 75, 95, 95, 105 }, new[] { profile.UserPowerZones.list_zones[2].min, profile.UserPowerZones.list_zones[2].max, profile.UserPowerZones.list_zones[3].min, profile.UserPowerZones.list_zones[3].max });
            Assert.Equal(new[] { 0, 65, 65, 70 }, new[] { profile.UserHrZones.list_zones[0].min, profile.UserHrZones.list_zones[0].max, profile.UserHrZones.list_zones[1].min, profile.UserHrZones.list_zones[1].max });
        }

        /// <summary>
        /// Taps a row, types the value and confirms. A refused value would leave its error open and
        /// the next tap would miss, so only valid values go through here and the weight is entered
        /// by hand.
        /// </summary>
        static void Enter(string row, string value)
        {
            Phone.Tap(row);
            Phone.Type(value);
            Phone.Tap(MsgLocale.btn_OK);
        }

        /// <summary>
        /// Picks German in the system settings and checks that the app rebuilds its menus in that
        /// language.
        /// </summary>
        [Fact]
        public void A_language_chosen_restarts_the_menus_in_it_with_English_where_it_has_no_text()
        {
            Phone.Start();
            // The first root menu is kept so the wait below can tell a new root menu from the old
            // one.
            Page root = Phone.Page;
            Phone.Tap(MsgLocale.TITLE_SERVICE);
            Phone.Tap(MsgLocale.TITLE_SYSTEM);
            Phone.Tap(MsgLocale.TITLE_LANGUAGE);
            Phone.Tap("Deutsch / German");
            Phone.Back();

            Phone.Wait(() => Phone.Page is frm_main_menu && Phone.Page != root, "the root menu shown again");
            Assert.Equal("de", CfgDataMgr.Instance.CfgSystem.Language);
            Assert.Equal("de", MsgLocale.Culture.Name);
            // "Ride" is tapped in English while German is active, which is the fallback the test
            // name describes for texts German lacks.
            Phone.Tap("Ride");
            Phone.WaitFor<frm_ride>();
        }

        /// <summary>
        /// Seeds one ride of one hour and 16093.44 m, switches to US units, then expects miles in
        /// the ride summary and in a ride page's field.
        /// </summary>
        [Fact]
        public void US_units_show_on_the_ride_pages_and_in_the_history()
        {
            Phone.Start();
            FormsHost.MainThread.Invoke(() =>
            {
                var history = CfgDataMgr.Instance.CfgHistory;
                var item = new CfgDataMgr.Cfg_History_File_Item() { recording_mode = RECORDING_MODE.RIDE };
                item.param_values_si.Add(new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE) { Value1 = new DateTime(2024, 5, 1, 14, 5, 0) });
                // Values in param_values_si are in SI units, here seconds and metres, and the
                // screens convert them for display.
                item.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.TIME_ELAPSED, ID_PARAM_UNIT.NONE, 1) { Value1 = 3600 });
                item.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.DISTANCE, ID_PARAM_UNIT.METRES, 1) { Value1 = 16093.44 });
                history.HistoryFiles.list_files.Add(item);
                CfgDataMgr.Instance.CfgHistory = history;
            });
            Phone.Tap(MsgLocale.TITLE_SERVICE);
            Phone.Tap(MsgLocale.TITLE_SYSTEM);
            Phone.Tap(MsgLocale.TITLE_METRICS);
            Phone.Tap(MsgLocale.frm_metrics_metric_us_metrics);
            Phone.Back();
            Phone.Wait(() => CfgDataMgr.Instance.CfgSystem.Metrics == METRIC_SYSTEM.US_METRICS, "US units stored");
            // From the system settings, two backs reach the root menu, where History is.
            Phone.Back();
            Phone.Back();

            Phone.Tap(MsgLocale.TITLE_HISTORY);
            Phone.Tap(RecordingModeExtensions.ToString_translated(RECORDING_MODE.RIDE));
            Phone.Tap(MsgLocale.frm_history_OnListViewItemClicked_menu_view_training_summary);
            // 16093.44 m / 1609.344 m per mile = 10 mi; StartsWith accepts whatever the screen
            // prints after the 10.
            string distance = CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.DISTANCE) + " (mi): 10";
            Phone.Wait(() => Phone.Texts().Any(x => x.StartsWith(distance)), "the ride's distance in miles");
            Phone.Back();
            Phone.Back();
            Phone.Tap(MsgLocale.TITLE_RIDE);
            Phone.Tap(MsgLocale.TITLE_RIDE_DATA_FIELD);
            Phone.Tap(MsgLocale.TITLE_TRAINING_PAGES_SETUP);
            Phone.Tap(string.Format(MsgLocale.frm_training_page_setup_page_name, 1));
            Phone.Tap(MsgLocale.frm_training_pages_setup_OnListViewItemClicked_menu_edit_page);
            Phone.WaitFor<frm_training_page_setup>();
            // With no ride running, a field shows "--" followed by its unit, here miles.
            Assert.Contains("-- mi", Phone.Texts());
        }

        [Fact]
        public void Software_info_shows_the_version_the_devices_and_each_licence()
        {
            Phone.Start();
            Phone.Tap(MsgLocale.TITLE_SERVICE);
            Phone.Tap(MsgLocale.TITLE_SYSTEM);
            Phone.Tap(MsgLocale.TITLE_SOFTWARE_INFO);
            Phone.WaitFor<frm_software_info>();

            // Only Major.Minor of the Program assembly's version is shown, so only those two parts
            // are compared.
            Version version = typeof(Program).Assembly.GetName().Version;
            Assert.Contains(MsgLocale.frm_software_info_Field_product_version + ": " + version.Major + "." + version.Minor, Phone.Texts());
            Assert.Contains(MsgLocale.frm_software_info_Field_product_copyright + ": Copyright (c) the UserSoftware authors", Phone.Texts());
            // One status text is built from the page's own formats and must follow the label of
            // each of the three devices.
            string status = string.Format(MsgLocale.frm_software_info_is_available, MsgLocale.value_bool_yes) + " / " + string.Format(MsgLocale.frm_software_info_is_enabled, MsgLocale.value_bool_yes);
            foreach (string device in new[] { MsgLocale.frm_software_info_Field_bluetooth, MsgLocale.frm_software_info_Field_gps, MsgLocale.frm_software_info_Field_barometer })
                Assert.Contains(device + ": " + status, Phone.Texts());

            foreach (Type component in new[] { typeof(OxyPlot.Model), typeof(Dynastream.Fit.Util), typeof(Rg.Plugins.Popup.Pages.PopupPage), typeof(CarouselView.FormsPlugin.Abstractions.CarouselViewControl), typeof(GeoidHeightsDotNet.GeoidHeights) })
            {
                // The product name from each component's assembly is the row's text, so it is both
                // what gets tapped and what the licence text must mention.
                string product = component.Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
                Phone.Tap(product);
                Phone.WaitFor<frm_generic_text>();
                // The first word of the product, split at spaces and dots ("Abc.Def Ghi" gives
                // "Abc"), must appear, ignoring case, in some line that also has "licen" after its
                // first character, which matches both "licence" and "license".
                Assert.Contains(Phone.Texts(), x => x.IndexOf(product.Split(' ', '.')[0], StringComparison.OrdinalIgnoreCase) >= 0 && x.IndexOf("licen", StringComparison.OrdinalIgnoreCase) > 0);
                Phone.Back();
                // Waiting for the info page again keeps the next component's tap from landing on
                // the licence page.
                Phone.WaitFor<frm_software_info>();
            }
        }

        /// <summary>
        /// Adds a second ride page, turns page 1 off, replaces a field of page 2 with average speed
        /// and turns auto pause on, then checks the stored ride configuration and the recording
        /// screen.
        /// </summary>
        [Fact]
        public void Ride_pages_and_auto_pause_set_up_show_in_the_next_ride()
        {
            Phone.Start();
            Phone.Tap(MsgLocale.TITLE_RIDE);
            Phone.Tap(MsgLocale.TITLE_RIDE_DATA_FIELD);
            Phone.Tap(MsgLocale.TITLE_TRAINING_PAGES_SETUP);
            Phone.Tap(MsgLocale.btn_Add);
            // The assert below shows that page 1 ends up disabled while the new page 2 is enabled.
            Phone.Toggle(string.Format(MsgLocale.frm_training_page_setup_page_name, 1));
            Phone.Tap(string.Format(MsgLocale.frm_training_page_setup_page_name, 2));
            Phone.Tap(MsgLocale.frm_training_pages_setup_OnListViewItemClicked_menu_edit_page);
            Phone.Tap(MsgLocale.btn_Settings);
            Phone.Tap("3");
            // Tapping the power field, then a group, then a parameter replaces that field; the
            // assert below shows SPEED_AVG in the first slot, ahead of CADENCE and BALANCE.
            Phone.Tap(CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.POWER));
            Phone.Tap(CParamNameMgr.Instance.GetParamGroupName_Translated(ID_PARAM_GROUP_NAME.SPEED));
            Phone.Tap(CParamNameMgr.Instance.GetParamName_Translated(ID_PARAM_NAME.SPEED_AVG));
            Phone.Wait(() => Phone.Texts().Contains(CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.SPEED_AVG)), "the new field shown");
            Phone.Back();
            Phone.Back();
            Phone.Tap(MsgLocale.TITLE_AUTO_PAUSE_SETUP);
            Phone.Toggle(MsgLocale.frm_auto_pause_setup_value_auto_pause_enabled);
            Phone.Back();

            var ride = CfgDataMgr.Instance.CfgRide;
            Assert.Equal(new[] { false, true }, ride.RidePages.list_pages.Select(x => x.is_enabled));
            Assert.Equal(new[] { ID_PARAM_NAME.SPEED_AVG, ID_PARAM_NAME.CADENCE, ID_PARAM_NAME.BALANCE }, ride.RidePages.list_pages[1].param_names.ToArray());
            Assert.True(ride.AutoPause.auto_pause_enabled);

            Phone.Back();
            Phone.Tap(MsgLocale.TITLE_RIDE_START);
            Phone.WaitFor<frm_ride_recording>();
            // Only page 2 is enabled, so SPEED_AVG must appear and OCA, which page 2 does not
            // have, must not.
            Assert.Contains(CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.SPEED_AVG), Phone.Texts());
            Assert.DoesNotContain(CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.OCA), Phone.Texts());
            Phone.Tap(MsgLocale.btn_Exit);
            Phone.WaitFor<frm_ride>();
        }

        /// <summary>
        /// Turns off the ride warning's show-again switch and checks that, after a reload, asking
        /// for the warning shows nothing.
        /// </summary>
        [Fact]
        public void A_warning_turned_off_is_not_shown_again()
        {
            Phone.Start();
            FormsHost.MainThread.Invoke(() => UserWindows.ShowLongWarningFromIdAsync(Phone.Page, CGlobal.MSGID_ANDROID_WARNING_RIDE));
            // The popup's switch is turned off before OK closes it.
            Phone.Switch(false);
            Phone.Tap(MsgLocale.btn_OK);
            Phone.Wait(() => !CfgDataMgr.Instance.CfgWarninggMessages.GetShowAgain(CGlobal.MSGID_ANDROID_WARNING_RIDE), "the choice stored");

            FormsHost.MainThread.Invoke(() => CfgDataMgr.Instance.Load());
            // The returned task is already completed, so no popup is waiting for an answer and the
            // root menu stays the current page.
            Assert.True(FormsHost.MainThread.Invoke(() => UserWindows.ShowLongWarningFromIdAsync(Phone.Page, CGlobal.MSGID_ANDROID_WARNING_RIDE)).IsCompleted);
            Assert.IsType<frm_main_menu>(Phone.Page);
        }
    }
}
