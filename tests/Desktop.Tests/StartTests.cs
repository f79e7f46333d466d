/*
 * Checks the program's main window as a user meets it: the home tiles and status strip, the menu
 * strip, the question on closing, the UI language, the About box and opening a documentation link.
 * The constructor returns to the home screen before each test, since all tests share one running
 * program. A click on a label, picture or link raises the control's protected On... method by
 * reflection on the UI thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixrora.SupportLib.WindowsForms;
using UserSoftware;
using Xunit;

[Collection("Desktop")]
public class StartTests
{
    private readonly DesktopApp app;

    public StartTests(DesktopApp app)
    {
        this.app = app;
        app.Ui(() => app.Main.HomeFrm());
    }

    [Fact]
    public void D1_HomeScreenShowsTheFiveTilesAndTheStatusStrip()
    {
        app.Ui(() =>
        {
            frm_main home = app.Shown<frm_main>();
            // A tile counts only if it is visible and has an Image_None picture.
            Assert.Equal(5, DesktopApp.All<cntrl_main>(home).Count(t => t.Visible && t.Image_None != null));
            ToolStripItemCollection status = DesktopApp.All<StatusStrip>(app.Main).Single().Items;
            // Item 0 is the connection status with its icon and item 1 the mode; tests that
            // connect also disconnect, so the strip reads Disconnected here.
            Assert.Equal("Disconnected", status[0].Text);
            Assert.NotNull(status[0].Image);
            Assert.Equal("Mode: Unknown", status[1].Text);
        });
    }

    [Fact]
    public void D18_MenuStripSwitchesSectionsAndHomeReturns()
    {
        app.Ui(() =>
        {
            app.Main.ShowConnectPwrFrm();
            // The menu strip is the one top-docked panel; its labels show captions on one line, so
            // CAPTION_DOCUMENTATION is matched with each Environment.NewLine turned into a space.
            Control strip = app.Shown<frm_connect_to_pwr>().Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Top);
            InvokeClick(strip.Controls.OfType<Label>().Single(l => l.Text == CGlobal.CAPTION_DOCUMENTATION.Replace(Environment.NewLine, " ")));
            Assert.NotNull(app.Shown<frm_documentation>());
            strip = app.Shown<frm_documentation>().Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Top);
            // The strip's only picture box leads back to the home screen.
            InvokeClick(strip.Controls.OfType<PictureBox>().Single());
            Assert.NotNull(app.Shown<frm_main>());
        });
    }

    [Fact]
    public void D19_ClosingAsksFirstAndNoKeepsTheProgramOpen()
    {
        // Closing asks first in a modal box, so Close is posted and the box is read and answered
        // No.
        app.Post(() => app.Main.Close());
        Form box = app.Modal();
        Assert.Contains("close the program", app.Ui(() => DesktopApp.All<Label>(box).First().Text));
        app.Answer(DialogResult.No);
        Assert.True(app.Ui(() => app.Main.Visible));
    }

    [Fact]
    public void D20_UiLanguageComesFromTheSettings()
    {
        // Read in a timer tick: a call passed to the UI thread runs in the caller's culture.
        string culture = null;
        app.Ui(() =>
        {
            // The timer disposes itself in its first tick, so it reads the culture once.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Tick += (s, e) => { culture = Thread.CurrentThread.CurrentUICulture.Name; timer.Dispose(); };
            timer.Start();
        });
        DesktopApp.Until(() => culture != null);
        Assert.Equal(DesktopApp.Language, culture);
    }

    [Fact]
    public void D16_AboutBoxListsTheComponentsAndShowsALicence()
    {
        // Started where OxyPlot.dll is missing: the rows left keep their own licences.
        string dir = Path.Combine(Path.GetTempPath(), "desktop-tests-about");
        // Only ANT_NET.dll and Fit.dll are copied, so the About box should list two rows, with Fit
        // second.
        Directory.CreateDirectory(dir);
        File.Copy("ANT_NET.dll", Path.Combine(dir, "ANT_NET.dll"), true);
        File.Copy("Fit.dll", Path.Combine(dir, "Fit.dll"), true);
        // The working directory is restored in finally, since the program looks up its files there
        // in later tests.
        string cwd = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(dir);
        try
        {
            app.Post(() => app.Main.ShowAboutFrm());
            Form about = app.Modal();
            ListView components = app.Ui(() => DesktopApp.Named<ListView>(about, "listview_component"));
            Assert.Equal(2, app.Ui(() => components.Items.Count));
            app.Ui(() => components.Items[1].Selected = true);
            // Posted because the licence opens as a second modal window over the About box, and
            // Modal returns the last one open, the licence.
            app.Post(() => DesktopApp.Named<ButtonFlat>(about, "btn_see_license").PerformClick());
            Form licence = app.Modal();
            Assert.NotSame(about, licence);
            Assert.StartsWith("Fit (FIT SDK)", app.Ui(() => DesktopApp.All<TextBox>(licence).Single().Text));
            // OK closes the licence, then Cancel closes the About box beneath it.
            app.Answer(DialogResult.OK);
            app.Answer(DialogResult.Cancel);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }
    }

    [Fact]
    public void D5_DocumentationLinkOpensItsUrl()
    {
        // The browser is this test's stand-in: Mono opens a URL with the xdg-open found on PATH.
        string dir = Path.Combine(Path.GetTempPath(), "desktop-tests-browser");
        string opened = Path.Combine(dir, "opened.txt");
        Directory.CreateDirectory(dir);
        File.Delete(opened);
        // The script writes its first argument, the URL, to opened.txt; chmod makes it runnable,
        // and its folder goes first on PATH with ':' as the separator.
        File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
        Environment.SetEnvironmentVariable("PATH", dir + ":" + Environment.GetEnvironmentVariable("PATH"));

        // The first entry of the documentation list is the one expected behind the screen's
        // visible link.
        string url = CfgDataMgr.Instance.CfgDocumentationData.url_list[0].url_link;
        app.Ui(() =>
        {
            app.Main.ShowDocumentationFrm();
            LinkLabel link = DesktopApp.All<LinkLabel>(app.Shown<frm_documentation>()).Single(l => l.Visible);
            // OnLinkClicked is protected, so it is invoked by reflection with the first link, as a
            // click on that link would be.
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        });
        DesktopApp.Until(() => File.Exists(opened));
        // Trimmed because echo ends its output with a newline.
        Assert.Equal(url, File.ReadAllText(opened).Trim());
    }

    private static void InvokeClick(Control c)
    {
        // Raises the control's Click event on the calling thread, so callers run it inside a Ui
        // call.
        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(c, new object[] { EventArgs.Empty });
    }
}
