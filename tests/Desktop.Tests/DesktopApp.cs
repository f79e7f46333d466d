using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.SupportLib.WindowsForms;
using UserSoftware;
using UserSoftware.Properties;
using Xunit;

/// <summary>
/// The desktop program, started once for all its tests the way a user starts it: Program.Main on
/// its own STA thread, which runs the message loop. The tests drive it through that thread and
/// answer its modal boxes and file dialogs as a user would.
/// </summary>
public sealed class DesktopApp : IDisposable
{
    public const string Language = "de-DE";
    public readonly DateTime Started = DateTime.Now;
    private readonly Thread m_ui;

    public DesktopApp()
    {
        // Started from its own folder (cfg_data.xml and the About box's components are looked up
        // there), with settings that only turn the diagnostic log on, and a UI language chosen in
        // the user settings.
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        File.WriteAllText(CGlobal.CFG_FILE, "<Cfg_Data><setup_data><is_log_enabled>true</is_log_enabled></setup_data></Cfg_Data>");
        Settings.Default.language = Language;
        Environment.SetEnvironmentVariable(SimDevices.SimRide.EnvironmentVariable, Path.GetFullPath("desktop_ride.csv"));

        // Run as the domain's entry assembly: the program names its folders after its product.
        m_ui = new Thread(() => AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location));
        m_ui.SetApartmentState(ApartmentState.STA);
        m_ui.IsBackground = true;
        m_ui.Start();
        Until(() => MainForm.IsInitialized() && MainForm.Instance.IsHandleCreated);
        Until(() => Ui(() => MainForm.Instance.Visible && Shown<frm_main>() != null));
    }

    public MainForm Main { get { return MainForm.Instance; } }

    // Posted and awaited: Mono's Invoke runs a call in place while the window's creator thread is
    // not yet recorded, which would leave the program's timers on the test's thread.
    public T Ui<T>(Func<T> f) { return (T)Main.EndInvoke(Main.BeginInvoke(f)); }
    public void Ui(Action a) { Main.EndInvoke(Main.BeginInvoke(a)); }
    /// <summary>Runs on the UI thread without waiting, for a click that opens a modal window.</summary>
    public void Post(Action a) { Main.BeginInvoke(a); }

    public static void Until(Func<bool> condition, int timeout_ms = 20000)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!condition())
        {
            if (sw.ElapsedMilliseconds > timeout_ms) throw new TimeoutException();
            Thread.Sleep(50);
        }
    }

    /// <summary>The panel of type T if it is the one shown (call on the UI thread).</summary>
    public T Shown<T>() where T : Control
    {
        return All<T>(Main).FirstOrDefault(p => p.Visible);
    }

    public static System.Collections.Generic.IEnumerable<T> All<T>(Control root) where T : Control
    {
        foreach (Control c in root.Controls)
        {
            if (c is T) yield return (T)c;
            foreach (T x in All<T>(c)) yield return x;
        }
    }

    public static T Named<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    /// <summary>The modal window open on top, once it appears.</summary>
    public Form Modal()
    {
        Form form = null;
        Until(() => (form = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible))) != null);
        return form;
    }

    public void Answer(DialogResult result)
    {
        Form form = Modal();
        Ui(() => { form.DialogResult = result; });
        Until(() => !Ui(() => form.Visible));
    }

    /// <summary>Types the path into the file dialog shown and presses its Open or Save button.</summary>
    public void AnswerFile(string path)
    {
        Form form = Modal();
        Ui(() =>
        {
            All<ComboBox>(form).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            All<Button>(form).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
        });
        Until(() => !Ui(() => form.Visible));
    }

    /// <summary>Connects on the connect screen as a user does; waits until the meter is identified and its model saved.</summary>
    public void Connect(bool bluetooth, string serial)
    {
        Ui(() =>
        {
            Main.ShowConnectPwrFrm();
            frm_connect_to_pwr frm = Shown<frm_connect_to_pwr>();
            Named<RadioButton>(frm, bluetooth ? "radio_bth" : "radio_ant").Checked = true;
            Named<TextBox>(frm, "txt_pwr_serial_number").Text = serial;
            Named<ButtonFlat>(frm, "btn_pwr_connect").PerformClick();
        });
        Until(() => CConnectionStatusMgr.Instance.ANT_GetConnectionStatus() == CConnectionStatusMgr.CONNECTION_STATUS.CONNECTED_TO_INPOWER);
        Until(() => CfgDataMgr.Instance.CfgPwrData.power_model != POWER_MODEL.POWER_MODEL_Unknown);
    }

    public void Disconnect()
    {
        Ui(() => Main.ShowConnectPwrFrm());
        ButtonFlat disconnect = Ui(() => Named<ButtonFlat>(Shown<frm_connect_to_pwr>(), "btn_pwr_disconnect"));
        Until(() => Ui(() => disconnect.Enabled));
        Ui(() => disconnect.PerformClick());
        Until(() => CConnectionStatusMgr.Instance.ANT_GetConnectionStatus() == CConnectionStatusMgr.CONNECTION_STATUS.DISCONNECTED);
    }

    public void Dispose()
    {
        Post(() => Main.Close());
        Form box = Modal();
        Ui(() => { box.DialogResult = DialogResult.Yes; });
        m_ui.Join(10000);
    }
}

[CollectionDefinition("Desktop")]
public class DesktopCollection : ICollectionFixture<DesktopApp>
{
}
