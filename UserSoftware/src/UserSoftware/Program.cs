using Ixrora.SupportLib.WindowsForms;
using Support;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TestSoftware;
using UserSoftware.Properties;

namespace UserSoftware
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Both calls must run before any window is created;
                // SetCompatibleTextRenderingDefault throws once a form exists, so they stay ahead
                // of MainForm.Initialize.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                AppTheme.Initialize();

                if (!MainForm.IsInitialized()) MainForm.Initialize();

                UserWindows.m_main_window = MainForm.Instance;

                //Set default notification duration to 1.5 seconds
                UserWindows.m_notification_duration_def = CGlobal.NOTIFICATION_DURATION_NORMAL;

                //Setung toast notification colors to application colorscheme
                UserWindows.m_toast_backcolor = AppTheme.GroundColor;
                UserWindows.m_toast_forecolor = Ixrora.SupportLib.WindowsForms.CTheme.GetColorBrightness(UserWindows.m_toast_backcolor);

                //Check for language settings are set
                if (Settings.Default.language != "")
                {
                    // Set before the resource-based initialization below, because MsgLocale
                    // lookups use the thread's UI culture when no Culture override is set. Setting
                    // it later would load the default-language unit translation table.
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Settings.Default.language);
                }

                bool is_log_enabled;

                //Initialize calibration paremters:
                using (Stream memory_stream = new MemoryStream(Encoding.UTF8.GetBytes(Resources.calibration_param_cfg)))
                {
                    CCalibrationMgr.Initialize(memory_stream, "calibration_param_cfg");
                }

                //Initialize measurement units translation:
                using (Stream memory_stream = new MemoryStream(Encoding.UTF8.GetBytes(MsgLocale.meas_units_translation)))
                {
                    // Reads MsgLocale.meas_units_translation, so it depends on the culture chosen
                    // above.
                    CDataConversionMgr.Initialize(memory_stream, "meas_units_translation");
                }

                //Initialize data publication package parse parameters:
                using (Stream memory_stream = new MemoryStream(Encoding.UTF8.GetBytes(Resources.raw_meas_cfg_INpower)))
                {
                    CPWRMeasMgr.Initialize(memory_stream, "raw_meas_cfg_INpower");
                }

                //Initialize singleton in foreground so user can configure and have the Bluetooth Driver initialized
                CfgDataMgr l_cfg_data = CfgDataMgr.Instance;
                COcpMgr.Initialize();

                //Clear the Power Meter status as not connected
                is_log_enabled = l_cfg_data.CfgSetupData.is_log_enabled;
                // Needs the configuration singleton loaded first for the power model and log flag.
                CConnectionStatusMgr.Initialize(l_cfg_data.CfgPwrData.power_model, is_log_enabled);

                //Launch main window
                Application.Run(MainForm.Instance);
            }
            catch (Exception l_e)
            {
                // Catches failures from startup and from the message loop alike; the application
                // exits after the warning.
                UserWindows.ShowWarning(l_e, null, false);
            }
        }
    }
}
