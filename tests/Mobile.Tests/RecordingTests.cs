/*
 * Drives the app on a headless phone and checks what it records. A ride from the simulated sensors
 * must end up as a FIT file and a history entry, a torque-360 session as a CSV file, and history
 * must list, summarize and delete a ride. FitReader parses FIT files just far enough to yield each
 * message's global number and field values, and the tests look up session, lap and record fields
 * by number. Each test begins with Phone.Start(), and whatever touches Xamarin.Forms elements runs
 * through FormsHost.MainThread.Invoke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UserSoftware;
using Xamarin.Forms;
using XamarinFormsHost;
using Xunit;

namespace Mobile.Tests
{
    /// <summary> The messages of a FIT file: global number and raw field values by field number </summary>
    static class FitReader
    {
        /// <summary>
        /// The first byte is the header length and bytes 4 to 7 are the data length, so the loop
        /// stops at their sum and reads nothing after the messages. A definition message stores its
        /// local type's global number and field list. A data message is read in the order and sizes
        /// of the last definition for its type. A data message whose type has no definition yet
        /// throws KeyNotFoundException.
        /// </summary>
        public static List<KeyValuePair<int, Dictionary<int, long>>> Read(string file_name)
        {
            byte[] data = File.ReadAllBytes(file_name);
            int pos = data[0], end = data[0] + BitConverter.ToInt32(data, 4);
            var definitions = new Dictionary<int, KeyValuePair<int, byte[]>>();
            var messages = new List<KeyValuePair<int, Dictionary<int, long>>>();
            while (pos < end)
            {
                byte header = data[pos++];
                // Bit 0x40 marks a definition message. Its body is two bytes the reader skips, the
                // two-byte global number at pos+2, the field count at pos+4, and then three bytes
                // per field.
                if ((header & 0x40) != 0)
                {
                    int num = BitConverter.ToUInt16(data, pos + 2), count = data[pos + 4];
                    // Each field is three bytes: field number, size in bytes, and a third byte the
                    // reader ignores.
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
                    // Bytes are assembled little-endian as unsigned. For a two-byte field 0x34
                    // 0x12, b = 1 gives 0x12, then b = 0 gives (0x12 << 8) | 0x34 = 0x1234.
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

    /// <summary>
    /// Rides on the headless phone from the simulated sensors of recording_ride.csv: power meter,
    /// heart-rate strap, GPS and barometer.
    /// </summary>
    public class RecordingTests
    {
        /// <summary>
        /// These are the global numbers of the FIT session, lap and record messages, plus the field
        /// number that holds a message's time stamp.
        /// </summary>
        const int FIT_SESSION = 18, FIT_LAP = 19, FIT_RECORD = 20, FIT_TIMESTAMP = 253;

        /// <summary> The app on an empty phone, with the ride's power meter and strap as its sensors </summary>
        static void StartWithSensors()
        {
            Phone.Start();
            FormsHost.MainThread.Invoke(() =>
            {
                // CfgSensors gets a new list rather than added items, so exactly these two sensors
                // are configured.
                var sensors = new CfgDataMgr.Cfg_Sensors();
                sensors.Sensors.Add(new CfgDataMgr.Cfg_Sensors_Item { bluetooth_name = "2INpower_5150", sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER });
                sensors.Sensors.Add(new CfgDataMgr.Cfg_Sensors_Item { bluetooth_name = "HRM_130", sensor_type = CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.HEART_RATE });
                CfgDataMgr.Instance.CfgSensors = sensors;
            });
        }

        /// <summary>
        /// Walks the logical tree in pre-order: the element itself, then each logical child's
        /// subtree in turn.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));
        }

        [Fact]
        public void A_ride_from_the_sensors_is_saved_as_a_fit_file_with_its_laps_pause_and_a_history_entry()
        {
            StartWithSensors();
            // Ride -> Start: the page starts the recording task, which connects the sensors.
            Phone.Tap(MsgLocale.TITLE_RIDE);
            Phone.WaitFor<frm_ride>();
            Phone.Tap(MsgLocale.TITLE_RIDE_START);
            Phone.WaitFor<frm_ride_recording>();
            // The page must show the ride's values before saving starts, so the sensors are
            // already connected when recording begins.
            Phone.Wait(() => Phone.Texts().Contains("200 W") && Phone.Texts().Contains("29 km/h"), "the ride's power and speed");

            Phone.Tap(MsgLocale.btn_StartSaving);
            Thread.Sleep(2500);
            Phone.Tap(MsgLocale.btn_Lap + " (1)");
            Thread.Sleep(1200);
            Phone.Tap(MsgLocale.btn_Pause);
            Thread.Sleep(2000);
            Phone.Tap(MsgLocale.btn_Continue);
            Thread.Sleep(1500);
            Phone.Tap(MsgLocale.btn_Exit);
            Phone.Tap(MsgLocale.btn_Yes);
            Phone.WaitFor<frm_ride>();

            var entry = CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Single();
            Assert.Equal(RECORDING_MODE.RIDE, entry.recording_mode);
            Assert.Equal(200, ((CParamValueDouble)new Meas_Buffer(entry.param_values_si).Get(ID_PARAM_NAME.POWER_AVG)).Value1);
            var messages = FitReader.Read(entry.files.Single(f => f.file_type == RECORDING_FILE_TYPE.FIT).file_name);

            var records = messages.Where(m => m.Key == FIT_RECORD).Select(m => m.Value).ToList();
            Assert.True(records.Count >= 4, "records: " + records.Count);
            Assert.All(records, r => Assert.Equal(new long[] { 200, 130 }, new[] { r[7], r[3] }));
            // Lap is tapped once, yet two lap messages are expected, so ending the ride must write
            // a lap of its own.
            Assert.Equal(2, messages.Count(m => m.Key == FIT_LAP));
            // The session's balance is the right leg's share in hundredths, flagged as the right one;
            // its time stamp is the start plus the elapsed time, the 2 s pause included.
            var session = messages.Single(m => m.Key == FIT_SESSION).Value;
            // 0x8000 | 5200 is 32768 + 5200 = 37968, which means 52.00 % for the right leg.
            Assert.Equal(0x8000 | 5200, session[37]);
            // Elapsed time minus timer time is the pause. The 1500 to 3000 bounds around the 2000
            // ms sleep show that both fields are in milliseconds.
            Assert.InRange(session[7] - session[8], 1500, 3000);
            // The time stamp and start time are in seconds, hence session[7] / 1000.0. For
            // example, start 1000 and elapsed 7200 give an expected 1007.2, with one second of
            // slack either way.
            Assert.InRange(session[FIT_TIMESTAMP] - session[2] - session[7] / 1000.0, -1, 1);
            // The last record may fall up to 2 s before the session's end, but never after it.
            Assert.InRange(records.Last()[FIT_TIMESTAMP] - session[2] - session[7] / 1000.0, -2, 0);
        }

        [Fact]
        public void A_ride_stopped_before_its_first_record_closes_its_fit_file_without_a_lap()
        {
            // The FIT writer is called directly with a header and a footer and no measurements
            // between them.
            Phone.Start();
            string file_name = Path.Combine(Path.GetTempPath(), "RecordingTests-" + Guid.NewGuid().ToString("N") + ".fit");
            IRecordingFile_SaveEvents fit = new RecordingFile_SaveEvents_fit(file_name);
            var meas_si = new Meas_Buffer(new List<CParamValue> { new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE) { Value1 = DateTime.Now },
                new CParamValueDouble(ID_PARAM_NAME.TIME, ID_PARAM_UNIT.NONE) { Value1 = 0 }, new CParamValueDouble(ID_PARAM_NAME.TIME_ELAPSED, ID_PARAM_UNIT.NONE) { Value1 = 3 } });
            fit.SaveMeasurements(RECORDING_FILE_EVENT.HEADER, meas_si, new Meas_Buffer());
            fit.SaveMeasurements(RECORDING_FILE_EVENT.FOOTER, meas_si, new Meas_Buffer());
            fit.CloseFile();

            var messages = FitReader.Read(file_name);
            Assert.Single(messages, m => m.Key == FIT_SESSION);
            Assert.DoesNotContain(messages, m => m.Key == FIT_LAP || m.Key == FIT_RECORD);
        }

        [Fact]
        public void A_data_panel_shows_its_name_and_refits_its_fonts_when_font_updates_turn_back_on()
        {
            Phone.Start();
            FormsHost.MainThread.Invoke(() =>
            {
                foreach (View panel in new View[] { new cntrl_panel_value2(ID_PARAM_NAME.BALANCE), new cntrl_panel_time(ID_PARAM_NAME.TIME) })
                {
                    Label name = panel.FindByName<Label>("lbl_name");
                    Assert.StartsWith(CParamNameMgr.Instance.GetParamName_short_Translated(((Icntrl_panel)panel).ParamName), name.Text);
                    ((Icntrl_panel)panel).UpdateFontPanel = false;
                    // Laying out at 300 x 200 while font updates are off must not refit the font.
                    // Turning updates back on must refit it, so the size has to change.
                    panel.Layout(new Rectangle(0, 0, 300, 200));
                    double font_size = name.FontSize;
                    ((Icntrl_panel)panel).UpdateFontPanel = true;
                    Assert.NotEqual(font_size, name.FontSize);
                }
            });
        }

        [Fact]
        public void A_grid_page_shows_the_grid_it_is_given()
        {
            Phone.Start();
            FormsHost.MainThread.Invoke(() =>
            {
                // The grid the page already holds must stay in its logical tree when set again,
                // and a new Grid must appear there once assigned.
                var page = new frm_generic_param_grid_ald("grid");
                Grid grid = page.GridParam;
                page.GridParam = grid;
                Assert.Contains(grid, Descendants(page));
                grid = new Grid();
                page.GridParam = grid;
                Assert.Contains(grid, Descendants(page));
            });
        }

        [Fact]
        public void Torque_360_draws_the_meters_raw_data_and_saves_it_as_csv()
        {
            StartWithSensors();
            Phone.Tap(MsgLocale.TITLE_TORQUE_360);
            var page = Phone.WaitFor<frm_torque_360>();
            var graph = FormsHost.MainThread.Invoke(() => Descendants(page).OfType<cntrl_panel_graph_t360>().Single());
            // Sums the points of every line series in the graph's OxyPlot model, read on the main
            // thread on each call.
            Func<int> points = () => FormsHost.MainThread.Invoke(() => ((OxyPlot.Xamarin.Forms.PlotView)graph.Content).Model.Series.OfType<OxyPlot.Series.LineSeries>().Sum(s => s.Points.Count));
            // The meter's raw data reach the polar graph and the value panels.
            Phone.Wait(() => points() > 20 && Phone.Texts().Contains("200 W"), "the raw data");
            Assert.Contains("130 bpm", Phone.Texts());
            Assert.Contains("110 °", Phone.Texts());

            Phone.Tap(MsgLocale.btn_StartSaving);
            Thread.Sleep(1500);
            Phone.Tap(MsgLocale.btn_Exit);
            Phone.Tap(MsgLocale.btn_Yes);
            Phone.WaitFor<frm_main_menu>();

            var entry = CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Single();
            Assert.Equal(RECORDING_MODE.TORQUE_360, entry.recording_mode);
            // The CSV is semicolon-separated. Its header names each column as the translated
            // parameter name, a space and the unit in brackets.
            string[] lines = File.ReadAllLines(entry.files.Single(f => f.file_type == RECORDING_FILE_TYPE.CSV).file_name);
            List<string> columns = lines[0].Split(';').ToList();
            int angle = columns.FindIndex(c => c.StartsWith(CParamNameMgr.Instance.GetParamName_Translated(ID_PARAM_NAME.ANGLE) + " ("));
            int torque = columns.FindIndex(c => c.StartsWith(CParamNameMgr.Instance.GetParamName_Translated(ID_PARAM_NAME.TORQUE) + " ("));
            // Only rows with both an angle and a torque are counted. If a header is absent,
            // FindIndex gives -1 and r[-1] throws.
            var rows = lines.Skip(1).Select(l => l.Split(';')).Where(r => r[angle] != "" && r[torque] != "").ToList();
            Assert.True(rows.Count > 20, "rows: " + rows.Count);
            Assert.InRange(rows.Max(r => double.Parse(r[torque])), 10, 300);
            // Between 10 and 360 distinct angles means the angle sweeps rather than stays fixed.
            Assert.InRange(rows.Select(r => double.Parse(r[angle])).Distinct().Count(), 10, 360);
            // The summary of a ride without distance, speed or laps shows what it has.
            FormsHost.MainThread.Invoke(() => new frm_training_summary(null, entry));
        }

        [Fact]
        public void History_lists_a_ride_shows_its_summary_and_deletes_it_with_its_file()
        {
            Phone.Start();
            // The file only has to exist in the app's base directory, so that deleting the ride
            // can be checked against it.
            string file_name = Path.Combine(CGlobal.AppBaseDir(), "20240501_100000_RIDE.fit");
            Directory.CreateDirectory(CGlobal.AppBaseDir());
            File.WriteAllBytes(file_name, new byte[16]);
            FormsHost.MainThread.Invoke(() =>
            {
                var history = CfgDataMgr.Instance.CfgHistory;
                var entry = new CfgDataMgr.Cfg_History_File_Item() { recording_mode = RECORDING_MODE.RIDE };
                entry.files.Add(new CfgDataMgr.Cfg_History_File_Item.Cfg_History_File_Data() { file_name = file_name, file_type = RECORDING_FILE_TYPE.FIT });
                // The summary is built from these values: 5400 s shows as (01:30:00) in the list,
                // 42195 m as 42.20 km, and 212.4 W as 212.
                entry.param_values_si.Add(new CParamValueDateTime(ID_PARAM_NAME.TIME_START, ID_PARAM_UNIT.NONE) { Value1 = new DateTime(2024, 5, 1, 10, 0, 0) });
                entry.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.TIME_ELAPSED, ID_PARAM_UNIT.NONE) { Value1 = 5400 });
                entry.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.DISTANCE, ID_PARAM_UNIT.METRES) { Value1 = 42195 });
                entry.param_values_si.Add(new CParamValueDouble(ID_PARAM_NAME.POWER_AVG, ID_PARAM_UNIT.WATTS) { Value1 = 212.4 });
                history.HistoryFiles.list_files.Add(entry);
                CfgDataMgr.Instance.CfgHistory = history;
            });

            Phone.Tap(MsgLocale.TITLE_HISTORY);
            var history_page = Phone.WaitFor<frm_history>();
            var row = FormsHost.MainThread.Invoke(() => history_page.ListItems.Single());
            Assert.Equal(MsgLocale.recording_mode_ride, row.Name);
            Assert.EndsWith("(01:30:00)", row.Value);

            Phone.Tap(row.Name);
            Phone.Tap(MsgLocale.frm_history_OnListViewItemClicked_menu_view_training_summary);
            var summary = Phone.WaitFor<frm_training_summary>();
            var values = FormsHost.MainThread.Invoke(() => summary.ListItems.ToDictionary(x => x.Name, x => x.Value));
            Assert.Equal("42.20", values[CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.DISTANCE) + " (km)"]);
            Assert.Equal("212", values[CParamNameMgr.Instance.GetParamName_short_Translated(ID_PARAM_NAME.POWER_AVG) + " (W)"]);
            // The four stored values give exactly four summary rows.
            Assert.Equal(4, values.Count);

            Phone.Back();
            Phone.WaitFor<frm_history>();
            Phone.Tap(row.Name);
            Phone.Tap(MsgLocale.frm_history_OnListViewItemClicked_menu_delete);
            Phone.Tap(MsgLocale.btn_Yes);
            // Deleting must remove both the file on disk and the history entry, and the wait polls
            // both.
            Phone.Wait(() => !File.Exists(file_name) && CfgDataMgr.Instance.CfgHistory.HistoryFiles.list_files.Count == 0, "the ride deleted");
            Assert.Empty(FormsHost.MainThread.Invoke(() => history_page.ListItems.ToList()));
        }
    }
}
