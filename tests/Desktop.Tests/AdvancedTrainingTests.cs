/*
 * Drives the advanced training screen of the running program against the simulated power meter:
 * the live values in the six slots and the linear graph, switching the set-up to the polar graph,
 * and recording to a CSV file. Each test connects over ANT in the constructor, shows the screen
 * with a linear graph and every polar measurement selected, and disconnects in Dispose, so no test
 * depends on another's connection. Controls are read and clicked only through the app's Ui and
 * Post calls, which run them on the program's UI thread. A click that opens a modal window or file
 * dialog is posted, so the test thread stays free to answer it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixrora.SupportLib.WindowsForms;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using OxyPlot.WindowsForms;
using SimDevices;
using UserSoftware;
using Xunit;

[Collection("Desktop")]
public class AdvancedTrainingTests : IDisposable
{
    private readonly DesktopApp app;
    private readonly frm_advanced_training training;

    /// <summary>Each test starts connected, on the advanced training screen with the default linear set-up.</summary>
    public AdvancedTrainingTests(DesktopApp app)
    {
        this.app = app;
        // ANT is chosen and the serial number left empty; every test here needs a connected meter
        // before the screen is opened.
        app.Connect(false, "");
        CfgDataMgr.Cfg_Advanced_Training_Data setup = CfgDataMgr.Instance.CfgAdvancedTrainingData;
        setup.graph_type = CfgDataMgr.Cfg_Advanced_Training_Data_GraphType.LINEAR;
        setup.polar_meas_list.ForEach(item => item.is_meas_selected = true);
        // The changed set-up is assigned back and the screen opened in one UI call, and Shown
        // returns the visible frm_advanced_training.
        training = app.Ui(() =>
        {
            CfgDataMgr.Instance.CfgAdvancedTrainingData = setup;
            app.Main.ShowAdvancedTrainingFrm();
            return app.Shown<frm_advanced_training>();
        });
    }

    public void Dispose()
    {
        // Leaves the shared program disconnected, which is the state StartTests.D1 expects in the
        // status strip.
        app.Disconnect();
    }

    [Fact]
    public void D9_RawDataFillsTheSlotsAndTheLinearGraph()
    {
        // Value gives 0 for a slot whose text doesn't parse, so the wait ends only once raw mode
        // is on and all six slots, 0 to 5, show a number.
        DesktopApp.Until(() => Sim.PowerMeter.RawMode && Enumerable.Range(0, 6).All(slot => Value(slot) != 0));
        Assert.InRange(Value(1), 0, 360);
        // Slot 1 is checked as an angle and slot 2 as a power within the range of the simulated
        // ride's power samples.
        Assert.InRange(Value(2), Sim.Ride.Samples.Min(s => s.Power.Value), Sim.Ride.Samples.Max(s => s.Power.Value));
        Assert.Equal("Mode: Advanced", app.Ui(() => DesktopApp.All<StatusStrip>(app.Main).Single().Items[1].Text));
        PlotModel graph = app.Ui(() => DesktopApp.Named<PlotView>(training, "msgf2_graph").Model);
        Assert.Equal(6, graph.Series.Count);
        Assert.All(graph.Series, s => Assert.NotEmpty(((DataPointSeries)s).Points));
    }

    [Fact]
    public void D10_SetupSwitchesToPolarWithOcpSegmentsAndPersists()
    {
        // Posted, not awaited: the click opens the set-up window modally, and an awaited call
        // would not return until that window closed.
        app.Post(() => DesktopApp.Named<ButtonFlat>(training, "btn_setup_graph").PerformClick());
        Form setup = app.Modal();
        app.Ui(() =>
        {
            DesktopApp.Named<RadioButton>(setup, "radio_polar").Checked = true;
            // An unused slot must not stop the screen from rebuilding.
            DesktopApp.Named<cntrl_edit_cfg_data_meas>(setup, "meas6").MeasSelected = false;
            DesktopApp.Named<ButtonFlat>(setup, "btn_ok").PerformClick();
        });
        // The stored graph type is polled because the change is not taken to be in place when the
        // OK click returns.
        DesktopApp.Until(() => CfgDataMgr.Instance.CfgAdvancedTrainingData.graph_type == CfgDataMgr.Cfg_Advanced_Training_Data_GraphType.POLAR);

        // The set-up is also written to CFG_FILE, and meas6 is the sixth entry, index 5, of
        // polar_meas_list.
        Assert.Contains("<graph_type>POLAR</graph_type>", File.ReadAllText(CGlobal.CFG_FILE));
        Assert.False(CfgDataMgr.Instance.CfgAdvancedTrainingData.polar_meas_list[5].is_meas_selected);
        PlotModel graph = app.Ui(() => DesktopApp.Named<PlotView>(training, "msgf2_graph").Model);
        // The polar graph carries five polygon annotations tagged OCP 1 to OCP 5 in this order,
        // while the torque points come later from the meter and so are waited for.
        Assert.Equal(new[] { "OCP 1", "OCP 2", "OCP 3", "OCP 4", "OCP 5" }, app.Ui(() => graph.Annotations.OfType<PolygonAnnotation>().Select(a => (string)a.Tag).ToArray()));
        DesktopApp.Until(() => app.Ui(() => graph.Series.OfType<LineSeries>().Any(s => s.Title == "Torque" && s.Points.Count > 0)));
        Assert.Null(app.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)));
    }

    [Fact]
    public void D11_RecordsTheAdvancedTrainingToCsv()
    {
        // Deleted first so that the rows read below can only come from this recording.
        string csv = Path.Combine(Path.GetTempPath(), "desktop-tests-advanced.csv");
        File.Delete(csv);
        DesktopApp.Until(() => Sim.PowerMeter.RawMode);
        ButtonFlat record = app.Ui(() => DesktopApp.Named<ButtonFlat>(training, "btn_record_training"));
        // The first click opens a save dialog, so it is posted and the dialog answered with the
        // path; the second click, about two seconds later, ends the recording.
        app.Post(() => record.PerformClick());
        app.AnswerFile(csv);
        Thread.Sleep(2000);
        app.Ui(() => record.PerformClick());

        // After the header row, column 2 is the angle and column 3 the power; more than 20 rows
        // are expected from about two seconds of raw data.
        string[][] rows = File.ReadAllLines(csv).Select(l => l.Split(';')).ToArray();
        Assert.Equal(new[] { "Time(s)", "Torque(Nm)", "Angle(deg)", "Power(W)", "Cadence(rpm)", "OCA(deg)", "Balance Right(%)" }, rows[0]);
        Assert.True(rows.Length > 20);
        Assert.All(rows.Skip(1), r => Assert.InRange(double.Parse(r[2]), 0, 360));
        Assert.Contains(rows.Skip(1), r => double.Parse(r[3]) > 0);
    }

    /// <summary>The instant value shown in slot i.</summary>
    private double Value(int slot)
    {
        // Slot i is the control named param_i, for example param_2 for slot 2, and its instant
        // value is the label in column COL_VAL_INST, row 0.
        cntrl_panel_value c = app.Ui(() => DesktopApp.Named<cntrl_panel_value>(training, "param_" + slot));
        double value;
        return double.TryParse(app.Ui(() => c.ICntrPanel_GetLabel(c.COL_VAL_INST, 0).Text), out value) ? value : 0;
    }
}
