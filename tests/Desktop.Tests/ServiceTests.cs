/*
 * Drives the service screen of the running program against the simulated meter: identity and
 * battery, firmware loading, zero-offset calibration and the left/right balance. Each test
 * connects over ANT and opens the screen in the constructor, and disconnects in Dispose. Firmware
 * files are built in the temp folder with FwCreateFile from a 600-byte image, then chosen through
 * the file dialog and loaded with the load button. A click that opens a dialog or a box is posted
 * and then answered with AnswerFile or Answer. Text reads a control's text on the UI thread, so
 * Until can poll it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixrora.BikePowerMeter_Ant;
using Ixrora.SupportLib;
using Ixrora.SupportLib.WindowsForms;
using SimDevices;
using UserSoftware;
using Xunit;

[Collection("Desktop")]
public class ServiceTests : IDisposable
{
    private readonly DesktopApp app;
    private readonly frm_service_mode service;

    /// <summary>Each test starts connected, on the service screen.</summary>
    public ServiceTests(DesktopApp app)
    {
        this.app = app;
        app.Connect(false, "");
        service = app.Ui(() => { app.Main.ShowServiceModeFrm(); return app.Shown<frm_service_mode>(); });
    }

    public void Dispose()
    {
        app.Disconnect();
    }

    [Fact]
    public void D12_ShowsIdentityBatteryAndFilterLevel()
    {
        // The filter level and battery text arrive from the meter after the screen opens, so they
        // are waited for before anything is compared.
        DesktopApp.Until(() => Text("txt_filter_level") == "3" && Text("msg52_txt_descfield") != "");
        Assert.Equal("INpower", Text("msg50_txt_modelnum"));
        Assert.Equal("3", Text("msg50_txt_hwrev"));
        Assert.Equal("12345", Text("msg51_txt_serialnum"));
        // The software revision is shown in thousandths with three decimals; for example, 1234
        // gives 1.234.
        Assert.Equal(string.Format("{0:.000}", Sim.PowerMeter.SwRevision / 1000.0), Text("msg51_txt_swrev"));
        Assert.EndsWith("(3.72 V)", Text("msg52_txt_descfield"));
    }

    [Fact]
    public void D13_LoadsAFirmwareFile()
    {
        string image = Path.Combine(Path.GetTempPath(), "desktop-tests-image.bin");
        string fw = Path.Combine(Path.GetTempPath(), "desktop-tests.fw");
        // The bytes 0 to 255 repeat, because the cast wraps 256 to 0.
        File.WriteAllBytes(image, Enumerable.Range(0, 600).Select(i => (byte)i).ToArray());
        // Ten above the simulated meter's revision, so a successful load shows as a changed
        // revision.
        int new_rev = Sim.PowerMeter.SwRevision + 10;
        File.Delete(fw);
        IxroraBikePowerMeter_AntDev.FwCreateFile(new List<string> { image }, fw, 1, 110, 60, 114, 1, 9, new_rev, 0, 256);

        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_select_file").PerformClick());
        app.AnswerFile(fw);
        // Selecting the file shows the revision read from it before anything is loaded.
        Assert.Equal(string.Format("{0:.000}", new_rev / 1000.0), Text("txt_file_firmware_version"));
        // Posted because the load ends in a modal box, whose single label reports the result;
        // answering OK closes it.
        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_load_file").PerformClick());
        Form result = app.Modal();
        Assert.Contains("loaded successfuly", app.Ui(() => DesktopApp.All<Label>(result).Single().Text));
        app.Answer(DialogResult.OK);
        Assert.Equal(new_rev, Sim.PowerMeter.SwRevision);
    }

    [Fact]
    public void D13_AClickOnLoadDuringTheLoadStartsNoSecondLoad()
    {
        string image = Path.Combine(Path.GetTempPath(), "desktop-tests-image.bin");
        string fw = Path.Combine(Path.GetTempPath(), "desktop-tests-twice.fw");
        File.WriteAllBytes(image, Enumerable.Range(0, 600).Select(i => (byte)i).ToArray());
        int new_rev = Sim.PowerMeter.SwRevision + 10;
        File.Delete(fw);
        IxroraBikePowerMeter_AntDev.FwCreateFile(new List<string> { image }, fw, 1, 110, 60, 114, 1, 9, new_rev, 0, 256);
        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_select_file").PerformClick());
        app.AnswerFile(fw);

        // A double click: the second click arrives while the first one's load runs.
        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_load_file").PerformClick());
        // Both clicks are queued back to back on the UI thread. After the first load's box is
        // answered, the test waits 3 seconds and expects no further modal box open, as a second
        // load would bring one up.
        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_load_file").PerformClick());
        Form result = app.Modal();
        Assert.Contains("loaded successfuly", app.Ui(() => DesktopApp.All<Label>(result).Single().Text));
        app.Answer(DialogResult.OK);
        Assert.Equal(new_rev, Sim.PowerMeter.SwRevision);
        System.Threading.Thread.Sleep(3000);
        Assert.Null(app.Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible)));
    }

    [Fact]
    public void D13_AFailedLoadWritesItsLog()
    {
        string image = Path.Combine(Path.GetTempPath(), "desktop-tests-image.bin");
        string fw = Path.Combine(Path.GetTempPath(), "desktop-tests-bad.fw");
        string log = Path.Combine(OS.GetMyDocumentsDirectory(), CGlobal.GetVersionInfo().ProductName, "firmware_upgrade.log");
        // An all-zero image; only the last byte of the built file is changed.
        File.WriteAllBytes(image, new byte[600]);
        File.Delete(fw);
        // Deleted first so that the serial line can only come from this load.
        File.Delete(log);
        IxroraBikePowerMeter_AntDev.FwCreateFile(new List<string> { image }, fw, 1, 110, 60, 114, 1, 9, Sim.PowerMeter.SwRevision + 10, 0, 256);
        byte[] bytes = File.ReadAllBytes(fw);
        bytes[bytes.Length - 1] ^= 0xFF; // the image no longer matches its CRC
        File.WriteAllBytes(fw, bytes);

        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_select_file").PerformClick());
        app.AnswerFile(fw);
        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_load_file").PerformClick());
        // The load ends (its status shown) after the log is written and closed.
        DesktopApp.Until(() => Text("txt_upgrade_status") == MsgLocale.frm_service_mode_btn_load_file_Click_msg_firmware_not_loaded, 60000);
        // The log written by the failed load names the meter's serial number.
        Assert.Contains("INpower Serial Number : 12345", File.ReadAllText(log));
    }

    [Fact]
    public void D14_ZeroOffsetCalibrationInTwoSteps()
    {
        // Waits for the offset read from the meter before calibrating.
        DesktopApp.Until(() => Text("txt_calibration_value") == "812");
        // Calibrating asks for confirmation in a modal box, so the click is posted and the box
        // answered OK.
        app.Post(() => DesktopApp.Named<ButtonFlat>(service, "btn_calibration_calibrate").PerformClick());
        app.Answer(DialogResult.OK);
        // The offset read before calibrating, and the one the meter measured and stored
        DesktopApp.Until(() => Text("txt_last_calibration_value") == "806");
        // The current offset box still reads 812 after calibrating.
        Assert.Equal("812", Text("txt_calibration_value"));
    }

    [Fact]
    public void D15_ProgramsTheLeftRightBalance()
    {
        // The current balance is read from the meter first, and the 48.5 that is programmed must
        // read back with two decimals as 48.50.
        DesktopApp.Until(() => Text("txt_balance_left_curr") != "");
        app.Ui(() =>
        {
            DesktopApp.Named<TextBox>(service, "txt_balance_left_new").Text = "48.5";
            DesktopApp.Named<ButtonFlat>(service, "btn_balance_program").PerformClick();
        });
        DesktopApp.Until(() => Text("txt_balance_left_curr") == "48.50");
    }

    private string Text(string name)
    {
        // Each call is one UI round trip, so Until re-reads the control every time it polls.
        return app.Ui(() => DesktopApp.Named<Control>(service, name).Text);
    }
}
