using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixrora.SupportLib.WindowsForms;
using SimDevices;
using Support;
using UserSoftware;
using Xunit;

[Collection("Desktop")]
public class TrainingTests
{
    private readonly DesktopApp app;
    private readonly string dir = Path.Combine(Path.GetTempPath(), "desktop-tests-training");

    public TrainingTests(DesktopApp app)
    {
        this.app = app;
        Directory.CreateDirectory(dir);
        foreach (string file in Directory.GetFiles(dir)) File.Delete(file);
    }

    [Fact]
    public void D8_ExportsARecordedTrainingToFit()
    {
        string csv = Path.Combine(dir, "training.csv");
        string fit = Path.Combine(dir, "training.fit");
        app.Connect(false, "");
        usercontrol_menu training = app.Ui(() => { app.Main.ShowBasicTrainingFrm(); return app.Shown<usercontrol_menu>(); });
        Record(training, csv, 2000);

        app.Post(() => DesktopApp.Named<ButtonFlat>(training, "btn_export_training_to_fit").PerformClick());
        app.AnswerFile(csv);
        app.AnswerFile(fit);
        DesktopApp.Until(() => File.Exists(fit) && new FileInfo(fit).Length > 0);
        app.Disconnect();

        FitReader read = new FitReader(fit);
        Assert.Equal(".FIT", read.DataType);
        Assert.True(read.HeaderCrcOk);
        Assert.True(read.FileCrcOk);
        long power = read.Messages.First(m => m.Key == 20 && m.Value.ContainsKey(7)).Value[7];
        Assert.Contains(power, Sim.Ride.Samples.Select(s => (long)s.Power.Value));
    }

    /// <summary>Starts recording into the file, lets the meter's data come in, and stops.</summary>
    private void Record(Control training, string csv, int msec)
    {
        ButtonFlat record = app.Ui(() => DesktopApp.Named<ButtonFlat>(training, "btn_record_training"));
        app.Post(() => record.PerformClick());
        app.AnswerFile(csv);
        Thread.Sleep(msec);
        app.Ui(() => record.PerformClick());
    }
}
