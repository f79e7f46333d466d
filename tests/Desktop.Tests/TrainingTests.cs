/*
 * Drives the desktop app's basic training screen against the simulated ride through the shared
 * DesktopApp fixture, opening the screen and reading its controls on the UI thread with app.Ui. D6
 * switches the configured power model and expects a different form type for each model, with live
 * power and graph points. D7 records to CSV and checks its columns, and D8 records and then
 * exports that CSV to a FIT file that FitReader reads back. Clicks that open file dialogs are
 * posted with app.Post, and each dialog is then answered in turn with app.AnswerFile.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.SupportLib.WindowsForms;
using OxyPlot.Series;
using OxyPlot.WindowsForms;
using SimDevices;
using Support;
using UserSoftware;
using Xunit;

/// <summary>
/// Tests in this collection share the one DesktopApp fixture, and xUnit runs them one after
/// another.
/// </summary>
[Collection("Desktop")]
public class TrainingTests
{
    private readonly DesktopApp app;
    /// <summary>
    /// A fixed folder under the temp path that every test of this class writes its CSV and FIT
    /// files into.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "desktop-tests-training");

    public TrainingTests(DesktopApp app)
    {
        this.app = app;
        Directory.CreateDirectory(dir);
        // xUnit builds a new instance for each test, so each test starts with no files in the
        // folder; subfolders are left alone.
        foreach (string file in Directory.GetFiles(dir)) File.Delete(file);
    }

    [Fact]
    public void D6_BasicTrainingShowsTheScreenOfTheModelWithLiveValues()
    {
        // The finally below restores the default model and disconnects even when an assertion in
        // the loop fails.
        app.Connect(false, "");
        try
        {
            // Each pair holds a configured model and the form type that the basic training screen
            // is expected to be for it.
            foreach (var variant in new[] {
                Tuple.Create(POWER_MODEL.POWER_MODEL_2INpower, typeof(frm_basic_training_2INpower)),
                Tuple.Create(POWER_MODEL.POWER_MODEL_INspider, typeof(frm_basic_training_INspider)),
                Tuple.Create(POWER_MODEL.POWER_MODEL_INpower, typeof(frm_basic_training)) })
            {
                SetModel(variant.Item1);
                // Showing the screen and fetching the shown control run in one UI call, so the
                // control returned is the one just opened.
                usercontrol_menu training = app.Ui(() => { app.Main.ShowBasicTrainingFrm(); return app.Shown<usercontrol_menu>(); });
                Assert.IsType(variant.Item2, training);
                cntrl_panel_value power = app.Ui(() => DesktopApp.Named<cntrl_panel_value>(training, "param_power"));
                double watts = 0;
                // Polls until the instant power label parses as a number above zero, so a blank or
                // zero label from before the first data keeps it waiting.
                DesktopApp.Until(() => double.TryParse(app.Ui(() => power.ICntrPanel_GetLabel(power.COL_VAL_INST, 0).Text), out watts) && watts > 0);
                // The shown watts must lie between the ride's lowest and highest power.
                Assert.InRange(watts, Sim.Ride.Samples.Min(r => r.Power.Value), Sim.Ride.Samples.Max(r => r.Power.Value));
                // The first series of the linear graph must already hold at least one point.
                Assert.NotEmpty(app.Ui(() => ((DataPointSeries)DesktopApp.Named<PlotView>(training, "msg10_graph_linear").Model.Series[0]).Points));
            }
        }
        finally
        {
            // Later tests in the collection expect the default model again.
            SetModel(POWER_MODEL.POWER_MODEL_INpower);
            app.Disconnect();
        }
    }

    [Fact]
    public void D7_RecordsTheBasicTrainingToCsv()
    {
        string csv = Path.Combine(dir, "basic.csv");
        app.Connect(false, "");
        usercontrol_menu training = app.Ui(() => { app.Main.ShowBasicTrainingFrm(); return app.Shown<usercontrol_menu>(); });
        // Records for 2000 ms, long enough for several rows.
        Record(training, csv, 2000);
        app.Disconnect();

        // Fields are separated by ';', and row 0 is the header.
        string[][] rows = File.ReadAllLines(csv).Select(l => l.Split(';')).ToArray();
        Assert.Equal("Time(s)", rows[0][0]);
        Assert.Equal("Power(W)", rows[0][1]);
        Assert.Equal("OCA(deg)", rows[0][9]);
        // A header plus at least three data rows.
        Assert.True(rows.Length > 3);
        // From the second row on, each page has been read: power and OCA (whole degrees) are the ride's.
        Assert.All(rows.Skip(2), r => Assert.Contains(double.Parse(r[1]), Sim.Ride.Samples.Select(s => s.Power.Value)));
        // The one-degree margin on each side allows for the rounding to whole degrees.
        Assert.All(rows.Skip(2), r => Assert.InRange(double.Parse(r[9]), Sim.Ride.Samples.Min(s => s.Oca.Value) - 1, Sim.Ride.Samples.Max(s => s.Oca.Value) + 1));
    }

    [Fact]
    public void D8_ExportsARecordedTrainingToFit()
    {
        string csv = Path.Combine(dir, "training.csv");
        string fit = Path.Combine(dir, "training.fit");
        app.Connect(false, "");
        usercontrol_menu training = app.Ui(() => { app.Main.ShowBasicTrainingFrm(); return app.Shown<usercontrol_menu>(); });
        Record(training, csv, 2000);

        // The export is posted; the first dialog is answered with the recorded CSV as input and
        // the second with the FIT path as output, so the order of the two answers matters.
        app.Post(() => DesktopApp.Named<ButtonFlat>(training, "btn_export_training_to_fit").PerformClick());
        app.AnswerFile(csv);
        app.AnswerFile(fit);
        // Disconnects only after the FIT file exists and is not empty.
        DesktopApp.Until(() => File.Exists(fit) && new FileInfo(fit).Length > 0);
        app.Disconnect();

        FitReader read = new FitReader(fit);
        Assert.Equal(".FIT", read.DataType);
        // Both the header CRC and the whole-file CRC must check out.
        Assert.True(read.HeaderCrcOk);
        Assert.True(read.FileCrcOk);
        // Takes field 7 of the first message with key 20 that holds it and expects it among the
        // ride's power values cast to long.
        long power = read.Messages.First(m => m.Key == 20 && m.Value.ContainsKey(7)).Value[7];
        Assert.Contains(power, Sim.Ride.Samples.Select(s => (long)s.Power.Value));
    }

    private void SetModel(POWER_MODEL model)
    {
        // The power settings are read and changed here, then assigned back to CfgPwrData on the UI
        // thread.
        CfgDataMgr.Cfg_PWR_Data pwr = CfgDataMgr.Instance.CfgPwrData;
        pwr.power_model = model;
        app.Ui(() => { CfgDataMgr.Instance.CfgPwrData = pwr; });
    }

    /// <summary>Starts recording into the file, lets the meter's data come in, and stops.</summary>
    private void Record(Control training, string csv, int msec)
    {
        ButtonFlat record = app.Ui(() => DesktopApp.Named<ButtonFlat>(training, "btn_record_training"));
        // The start click is posted because it opens a save dialog, which the next line answers
        // with the CSV path.
        app.Post(() => record.PerformClick());
        app.AnswerFile(csv);
        Thread.Sleep(msec);
        // The stop click runs through app.Ui, so Record returns only once the click has been
        // handled.
        app.Ui(() => record.PerformClick());
    }
}
