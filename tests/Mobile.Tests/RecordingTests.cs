using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ixrora.BaroMeterDrv_Droid;
using Ixrora.BthDrv_Droid;
using Plugin.Geolocator;
using SimDevices;
using UserSoftware;
using Xamarin.Forms;
using XamarinFormsHost;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The app started on the headless phone with the Android drivers over the simulated ride of
    /// recording_ride.csv, and the power meter and heart-rate strap configured as sensors.
    /// </summary>
    static class RecordingHost
    {
        public static void Start()
        {
            // The test process runs one app, on the ride of recording_ride.csv, whichever test starts it.
            FormsHost.Init(Path.Combine(Path.GetTempPath(), "Mobile.Tests-" + Guid.NewGuid().ToString("N")));
            global::MobileHost.Services.Register();
            if (Program.Instance == null)
            {
                Environment.SetEnvironmentVariable(SimRide.EnvironmentVariable, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recording_ride.csv"));
                FormsHost.Start(() => new Program(new BthDrv_Droid(), new GeolocatorImplementation(), new BaroMeterDrv_Droid()));
            }
            Assert.EndsWith("recording_ride.csv", Sim.Ride.FileName);
            Assert.True(WaitFor(() => Program.Instance.MainPage is NavigationPage, 10000));
            FormsHost.MainThread.Invoke(() =>
            {
                // Other tests start applications of their own: this one is shown again, on an empty phone.
                Application.Current = Program.Instance;
                CfgDataMgr.Instance.Load();
                CfgDataMgr.Instance.CfgHistory = new CfgDataMgr.Cfg_History();
                var sensors = new CfgDataMgr.Cfg_Sensors();
                sensors.Sensors.Add(new CfgDataMgr.Cfg_Sensors_Item { bluetooth_name = "2INpower_5150", sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER });
                sensors.Sensors.Add(new CfgDataMgr.Cfg_Sensors_Item { bluetooth_name = "HRM_130", sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.HEART_RATE });
                CfgDataMgr.Instance.CfgSensors = sensors;
                ((NavigationPage)Program.Instance.MainPage).PopToRootAsync(false);
            });
            WaitForPage<frm_main_menu>();
        }

        public static bool WaitFor(Func<bool> condition, int timeout_msec = 20000)
        {
            DateTime start = DateTime.Now;
            while (!condition())
            {
                if ((DateTime.Now - start).TotalMilliseconds > timeout_msec)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary> Waits for the page the user sees to be a T and returns it </summary>
        public static T WaitForPage<T>() where T : Page
        {
            Page page = null;
            bool shown = WaitFor(() => (page = FormsHost.MainThread.Invoke(() => FormsHost.CurrentPage)) is T);
            Assert.True(shown, "Shown: " + page + " " + string.Join(" | ", Texts(page)));
            return (T)page;
        }

        /// <summary> The element and all below it, with the pages a carousel holds </summary>
        public static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            var children = ((IElementController)element).LogicalChildren.AsEnumerable();
            if (element is ItemsView items_view && items_view.ItemsSource != null)
                children = children.Concat(items_view.ItemsSource.OfType<Element>());
            foreach (Element child in children)
                foreach (Element descendant in Descendants(child))
                    yield return descendant;
        }

        /// <summary> The value that the page's panel of this parameter shows </summary>
        public static string PanelValue(Page page, ID_PARAM_NAME param_name)
        {
            return FormsHost.MainThread.Invoke(() =>
            {
                var panel = Descendants(page).OfType<Icntrl_panel>().First(p => p.ParamName == param_name);
                var label = Descendants((Element)panel).OfType<Label>().Last();
                return label.FormattedText?.Spans.First().Text;
            });
        }

        static IEnumerable<string> Texts(Page page)
        {
            return page == null ? new string[0] : Descendants(page).OfType<Label>().Select(l => l.Text).Where(t => t != null);
        }

        /// <summary> Taps the button or the label with this text on the page the user sees </summary>
        public static void Tap(string text)
        {
            Assert.True(WaitFor(() => FormsHost.MainThread.Invoke(() =>
            {
                var elements = Descendants(FormsHost.CurrentPage).ToList();
                var button = elements.OfType<Button>().FirstOrDefault(b => b.Text != null && b.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase) && b.IsEnabled);
                if (button != null)
                {
                    ((IButtonController)button).SendClicked();
                    return true;
                }
                var label = elements.OfType<Label>().FirstOrDefault(l => l.Text == text && l.GestureRecognizers.Count > 0);
                label?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(label);
                return label != null;
            })), "'" + text + "' on " + FormsHost.MainThread.Invoke(() => FormsHost.CurrentPage));
        }

        /// <summary> Taps a row of the page's list </summary>
        public static void TapRow(frm_history page, VMListSimple row)
        {
            FormsHost.MainThread.Invoke(() => page.ListView.NotifyRowTapped(0, page.ListItems.IndexOf(row), null));
        }
    }

    /// <summary> The messages of a FIT file: global number and raw field values by field number </summary>
    static class FitReader
    {
        public static List<KeyValuePair<int, Dictionary<int, long>>> Read(string file_name)
        {
            byte[] data = File.ReadAllBytes(file_name);
            int pos = data[0], end = data[0] + BitConverter.ToInt32(data, 4);
            var definitions = new Dictionary<int, KeyValuePair<int, byte[]>>();
            var messages = new List<KeyValuePair<int, Dictionary<int, long>>>();
            while (pos < end)
            {
                byte header = data[pos++];
                if ((header & 0x40) != 0)
                {
                    int num = BitConverter.ToUInt16(data, pos + 2), count = data[pos + 4];
                    byte[] fields = new byte[count * 3];
                    Array.Copy(data, pos + 5, fields, 0, fields.Length);
                    definitions[header & 0x0F] = new KeyValuePair<int, byte[]>(num, fields);
                    pos += 5 + fields.Length;
                    continue;
                }
                var definition = definitions[header & 0x0F];
                var values = new Dictionary<int, long>();
                for (int i = 0; i < definition.Value.Length; i += 3)
                {
                    long value = 0;
                    for (int b = definition.Value[i + 1] - 1; b >= 0; b--)
                        value = (value << 8) | data[pos + b];
                    values[definition.Value[i]] = value;
                    pos += definition.Value[i + 1];
                }
                messages.Add(new KeyValuePair<int, Dictionary<int, long>>(definition.Key, values));
            }
            return messages;
        }
    }

    public class RecordingTests
    {
        const int FIT_SESSION = 18, FIT_LAP = 19, FIT_RECORD = 20, FIT_TIMESTAMP = 253;

        static void Send(RECORDING_TASK_CMD cmd, RECORDING_MODE mode)
        {
            MessagingCenter.Send(new RecordingTaskCmdMessage() { RecordingTaskCmd = cmd, RecordingMode = mode }, nameof(RecordingTaskCmdMessage));
        }

        [Fact]
        public void A_ride_from_the_sensors_is_saved_as_a_fit_file_with_its_laps_pause_and_a_history_entry()
        {
            RecordingHost.Start();
            Meas_Buffer last = null;
            MessagingCenter.Subscribe<RecordingTaskDataUpdatedMessage>(this, nameof(RecordingTaskDataUpdatedMessage), m => last = m.UserMeasBuffer);
            try
            {
                // Ride -> Start: the page starts the recording task, which connects the sensors.
                RecordingHost.Tap(MsgLocale.TITLE_RIDE);
                RecordingHost.WaitForPage<frm_ride>();
                RecordingHost.Tap(MsgLocale.TITLE_RIDE_START);
                var page = RecordingHost.WaitForPage<frm_ride_recording>();
                Assert.True(RecordingHost.WaitFor(() => last != null && ((CParamValueDouble)last.Get(ID_PARAM_NAME.POWER)).Value1 == 200
                                                         && ((CParamValueDouble)last.Get(ID_PARAM_NAME.HEART_RATE)).Value1 == 130
                                                         && ((CParamValueDouble)last.Get(ID_PARAM_NAME.SPEED)).Value1 > 28));
                Thread.Sleep(100);
                Assert.Equal("200", RecordingHost.PanelValue(page, ID_PARAM_NAME.POWER));
                Assert.Equal("29", RecordingHost.PanelValue(page, ID_PARAM_NAME.SPEED));

                RecordingHost.Tap(MsgLocale.btn_StartSaving);
                Thread.Sleep(2500);
                RecordingHost.Tap(MsgLocale.btn_Lap);
                Thread.Sleep(1200);
                RecordingHost.Tap(MsgLocale.btn_Pause);
                Thread.Sleep(2000);
                RecordingHost.Tap(MsgLocale.btn_Continue);
                Thread.Sleep(1500);
                RecordingHost.Tap(MsgLocale.btn_Exit);
                RecordingHost.WaitForPage<popup_user_message>();
                RecordingHost.Tap(MsgLocale.btn_Yes);
                RecordingHost.WaitForPage<frm_ride>();
            }
            finally
            {
                MessagingCenter.Unsubscribe<RecordingTaskDataUpdatedMessage>(this, nameof(RecordingTaskDataUpdatedMessage));
            }

            var entry = CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Single();
            Assert.Equal(RECORDING_MODE.RIDE, entry.recording_mode);
            Assert.Equal(200, ((CParamValueDouble)new Meas_Buffer(entry.param_values_si).Get(ID_PARAM_NAME.POWER_AVG)).Value1);
            var messages = FitReader.Read(entry.files.Single(f => f.file_type == RECORDING_FILE_TYPE.FIT).file_name);

            var records = messages.Where(m => m.Key == FIT_RECORD).Select(m => m.Value).ToList();
            Assert.True(records.Count >= 4, "records: " + records.Count);
            Assert.All(records, r => Assert.Equal(new long[] { 200, 130 }, new[] { r[7], r[3] }));
            Assert.Equal(2, messages.Count(m => m.Key == FIT_LAP));
            // The session's balance is the right leg's share in hundredths, flagged as the right one;
            // its time stamp is the start plus the elapsed time, the 2 s pause included.
            var session = messages.Single(m => m.Key == FIT_SESSION).Value;
            Assert.Equal(0x8000 | 5200, session[37]);
            Assert.InRange(session[7] - session[8], 1500, 3000);
            Assert.InRange(session[FIT_TIMESTAMP] - session[2] - session[7] / 1000.0, -1, 1);
            Assert.InRange(records.Last()[FIT_TIMESTAMP] - session[2] - session[7] / 1000.0, -2, 0);
        }
            [Fact]
        public void Torque_360_draws_the_meters_raw_data_and_saves_it_as_csv()
        {
            RecordingHost.Start();
            RecordingHost.Tap(MsgLocale.TITLE_TORQUE_360);
            var page = RecordingHost.WaitForPage<frm_torque_360>();
            var graph = FormsHost.MainThread.Invoke(() => RecordingHost.Descendants(page).OfType<cntrl_panel_graph_t360>().Single());
            Func<int> points = () => FormsHost.MainThread.Invoke(() => ((OxyPlot.Xamarin.Forms.PlotView)graph.Content).Model.Series.OfType<OxyPlot.Series.LineSeries>().Sum(s => s.Points.Count));
            // The meter's raw data reach the polar graph and the value panels.
            Assert.True(RecordingHost.WaitFor(() => points() > 20 && RecordingHost.PanelValue(page, ID_PARAM_NAME.POWER) == "200"));
            Assert.Equal("130", RecordingHost.PanelValue(page, ID_PARAM_NAME.HEART_RATE));
            Assert.Equal("110", RecordingHost.PanelValue(page, ID_PARAM_NAME.OCA));

            RecordingHost.Tap(MsgLocale.btn_StartSaving);
            Thread.Sleep(1500);
            RecordingHost.Tap(MsgLocale.btn_Exit);
            RecordingHost.WaitForPage<popup_user_message>();
            RecordingHost.Tap(MsgLocale.btn_Yes);
            RecordingHost.WaitForPage<frm_main_menu>();

            var entry = CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Single();
            Assert.Equal(RECORDING_MODE.TORQUE_360, entry.recording_mode);
            string[] lines = File.ReadAllLines(entry.files.Single(f => f.file_type == RECORDING_FILE_TYPE.CSV).file_name);
            List<string> columns = lines[0].Split(';').ToList();
            int angle = columns.FindIndex(c => c.StartsWith(CParamNameMgr.Instance.GetParamName_Translated(ID_PARAM_NAME.ANGLE) + " ("));
            int torque = columns.FindIndex(c => c.StartsWith(CParamNameMgr.Instance.GetParamName_Translated(ID_PARAM_NAME.TORQUE) + " ("));
            var rows = lines.Skip(1).Select(l => l.Split(';')).Where(r => r[angle] != "" && r[torque] != "").ToList();
            Assert.True(rows.Count > 20, "rows: " + rows.Count);
            Assert.InRange(rows.Max(r => double.Parse(r[torque])), 10, 300);
            Assert.InRange(rows.Select(r => double.Parse(r[angle])).Distinct().Count(), 10, 360);
            // The summary of a ride without distance, speed or laps shows what it has.
            FormsHost.MainThread.Invoke(() => new frm_training_summary(null, entry));
        }

        [Fact]
        public void History_lists_a_ride_shows_its_summary_and_deletes_it_with_its_file()
        {
            RecordingHost.Start();
            string file_name = Path.Combine(CGlobal.AppBaseDir(), "20240501_100000_RIDE.fit");
            Directory.CreateDirectory(CGlobal.AppBaseDir());
            File.WriteAllBytes(file_name, new byte[16]);
            FormsHost.MainThread.Invoke(() =>
            {
                var history = CfgDataMgr.Instance.CfgHistory;
                var entry = new CfgDataMgr.Cfg_History_File_Item() { recording_mode = RECORDING_MODE.RIDE };
                entry.files.Add(new CfgDataMgr.Cfg_History_File_Item.Cfg_History_File_Data() { file_name = file_name, file_type = RECORDING_FILE_TYPE.FIT });
                entry.param_values_si.Add(new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE) { Value1 = new DateTime(2024, 5, 1, 10, 0, 0) });
                entry.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.TIME_ELAPSED, ID_PARAM_UNIT.NONE) { Value1 = 5400 });
                entry.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.DISTANCE, ID_PARAM_UNIT.METRES) { Value1 = 42195 });
                entry.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.POWER_AVG, ID_PARAM_UNIT.WATTS) { Value1 = 212.4 });
                history.HistoryFiles.list_files.Add(entry);
                CfgDataMgr.Instance.CfgHistory = history;
            });

            RecordingHost.Tap(MsgLocale.TITLE_HISTORY);
            var history_page = RecordingHost.WaitForPage<frm_history>();
            var row = FormsHost.MainThread.Invoke(() => history_page.ListItems.Single());
            Assert.Equal(MsgLocale.recording_mode_ride, row.Name);
            Assert.EndsWith("(01:30:00)", row.Value);

            RecordingHost.TapRow(history_page, row);
            RecordingHost.Tap(MsgLocale.frm_history_OnListViewItemClicked_menu_view_training_summary);
            var summary = RecordingHost.WaitForPage<frm_training_summary>();
            var values = FormsHost.MainThread.Invoke(() => summary.ListItems.ToDictionary(x => x.Name, x => x.Value));
            Assert.Equal("42.20", values[CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.DISTANCE) + " (km)"]);
            Assert.Equal("212", values[CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.POWER_AVG) + " (W)"]);
            Assert.Equal(4, values.Count);

            FormsHost.MainThread.Invoke(() => Application.Current.MainPage.Navigation.PopAsync(false));
            history_page = RecordingHost.WaitForPage<frm_history>();
            RecordingHost.TapRow(history_page, row);
            RecordingHost.Tap(MsgLocale.frm_history_OnListViewItemClicked_menu_delete);
            RecordingHost.WaitForPage<popup_user_message>();
            RecordingHost.Tap(MsgLocale.btn_Yes);
            Assert.True(RecordingHost.WaitFor(() => !File.Exists(file_name)));
            Assert.True(RecordingHost.WaitFor(() => CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Count == 0));
            Assert.Empty(FormsHost.MainThread.Invoke(() => history_page.ListItems.ToList()));
        }
    }
}
