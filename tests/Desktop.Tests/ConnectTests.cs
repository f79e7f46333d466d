/*
 * Checks connecting to the simulated power meter over ANT and over Bluetooth, the model and
 * communication type kept in the configuration, the status strip text, the diagnostic log, and
 * loading the Windows Bluetooth drivers. Each test that connects also disconnects before it ends,
 * so it leaves the shared program disconnected for the next one.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.SupportLib.WindowsForms;
using SimDevices;
using UserSoftware;
using Xunit;
using STATUS = UserSoftware.CConnectionStatusMgr.CONNECTION_STATUS;

[Collection("Desktop")]
public class ConnectTests
{
    private readonly DesktopApp app;

    public ConnectTests(DesktopApp app)
    {
        this.app = app;
    }

    [Fact]
    public void D2_ConnectOverAntIdentifiesTheModelAndSavesIt()
    {
        app.Connect(false, "");
        Assert.Equal(POWER_MODEL.POWER_MODEL_INpower, CfgDataMgr.Instance.CfgPwrData.power_model);
        using (StreamReader file = new StreamReader(CGlobal.CFG_FILE))
        {
            // Deserializing the saved file shows that the model was written to disk and not only
            // set in memory.
            CfgDataMgr.Cfg_Data saved = (CfgDataMgr.Cfg_Data)new XmlSerializer(typeof(CfgDataMgr.Cfg_Data)).Deserialize(file);
            Assert.Equal(POWER_MODEL.POWER_MODEL_INpower, saved.pwr_data.power_model);
        }
        Assert.Equal("Connected to INpower " + Sim.PowerMeter.Serial, app.Ui(() => DesktopApp.All<StatusStrip>(app.Main).Single().Items[0].Text));
        app.Disconnect();
    }

    [Fact]
    public void D3_ConnectOverBluetoothBySerial()
    {
        app.Connect(true, Sim.PowerMeter.Serial.ToString());
        // With Bluetooth chosen and a serial number typed, the meter object is the Bluetooth
        // device class.
        Assert.IsType<Ixrora.BikePowerMeter_Bth.IxroraBikePowerMeter_BthDev>(CConnectionStatusMgr.Instance.Ant_GetPwr());
        Assert.Equal(CConnectionStatusMgr.CONNECTION_CommType.COMMTYPE_BLUETOOTH, CfgDataMgr.Instance.CfgPwrData.comm_type);
        app.Disconnect();
    }

    /// <summary>On Windows BthMgr loads one of these from the program's folder, in a BthMgr of its own here.</summary>
    [Theory]
    [InlineData("Ixrora.BthDrv_Windows_win10.exe")]
    [InlineData("Ixrora.BthDrv_Windows_win10.1703.exe")]
    public void D3_TheWindowsBluetoothDriversLoadBesideTheProgram(string bth_drv_file)
    {
        // BthMgr is created through its non-public constructor, and its private _LoadBthDrv and
        // m_bth_drv are reached by reflection, so the driver loads in a BthMgr apart from the
        // program's own. The loaded assembly's name must equal the file name less .exe; for
        // example, Ixrora.BthDrv_Windows_win10.1703.exe gives Ixrora.BthDrv_Windows_win10.1703.
        object bth_mgr = System.Activator.CreateInstance(typeof(BthMgr), true);
        typeof(BthMgr).GetMethod("_LoadBthDrv", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bth_mgr, new object[] { bth_drv_file });
        object bth_drv = typeof(BthMgr).GetField("m_bth_drv", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bth_mgr);
        Assert.Equal(Path.GetFileNameWithoutExtension(bth_drv_file), bth_drv.GetType().Assembly.GetName().Name);
    }

    [Fact]
    public void D17_DiagnosticLogHoldsTheDriversLines()
    {
        // cfg_data.xml turns the log on; it is named after the program's start.
        string dir = Path.Combine(Ixrora.SupportLib.OS.GetMyDocumentsDirectory(), CGlobal.GetVersionInfo().ProductName);
        // Log names carry a fixed-width yyyyMMdd_HHmmss stamp, so an ordinal compare against the
        // start stamp accepts only logs begun at or after the program started.
        string first = "Log_" + app.Started.ToString("yyyyMMdd_HHmmss");
        app.Connect(false, "");
        app.Disconnect();
        DesktopApp.Until(() => Directory.GetFiles(dir, "Log_*.txt").Any(f => string.CompareOrdinal(Path.GetFileName(f), first) >= 0 && File.ReadAllText(f).Contains("Connect to 0")));
    }

    [Fact]
    public void D4_DisconnectLeavesTheMeter()
    {
        app.Connect(false, "");
        app.Disconnect();
        // Both the status value and Ant_IsConnected are checked after Disconnect, along with the
        // strip's text.
        Assert.Equal(STATUS.DISCONNECTED, CConnectionStatusMgr.Instance.ANT_GetConnectionStatus());
        Assert.False(CConnectionStatusMgr.Instance.Ant_IsConnected());
        Assert.Equal("Disconnected", app.Ui(() => DesktopApp.All<StatusStrip>(app.Main).Single().Items[0].Text));
    }
}
