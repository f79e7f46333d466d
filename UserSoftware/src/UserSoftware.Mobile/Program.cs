using System;
using System.Collections.Generic;
using System.Linq;
using Ixrora.BarometerDrv_Interfaces;
using Ixrora.BthDrv_Interfaces;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Plugin.Geolocator.Abstractions;
using Support;
using TestSoftware;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// The mobile app. The platform creates it with its drivers; it loads the app's data, hands
    /// the pages' commands to the recording task, shows the splash and then the root menu.
    /// </summary>
    public class Program : Application
    {
        public static Program Instance { get; private set; }

        public static IBthDrv BthDrv { get; private set; }
        public static IGeolocator GpsDrv { get; private set; }
        public static IBaroMeterDrv BaroMeterDrv { get; private set; }

        /// <summary> The sign-in in progress, for the platform's OAuth redirect </summary>
        public static OwnAuthenticator Auth { get; set; }

        public Program(IBthDrv bth_drv, IGeolocator gps_drv, IBaroMeterDrv baro_meter_drv)
        {
            Instance = this;
            BthDrv = bth_drv;
            GpsDrv = gps_drv;
            BaroMeterDrv = baro_meter_drv;

            Resources = new AppResources();

            CfgDataMgr.Instance.Load();
            CParamNameMgr.Initialize(GetResourceStream("param_name.csv"), "param_name.csv");
            CParamUnitMgr.Initialize(GetResourceStream("param_unit.csv"), "param_unit.csv");
            COcpMgr.Initialize();
            CCalibrationMgr.Initialize(GetResourceStream("calibration_param_cfg.txt"), "calibration_param_cfg");

            // The raw measurements of the configured power meter's model; without one, the INpower's.
            string raw_meas_cfg = "raw_meas_cfg_INpower";
            switch (CfgDataMgr.Instance.CfgSensors.GetCfgPowerRateSensors().FirstOrDefault()?.sensor_type)
            {
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_2INPOWER:
                    raw_meas_cfg = "raw_meas_cfg_2INpower";
                    break;
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_INPOWERDM:
                    raw_meas_cfg = "raw_meas_cfg_INpowerDM";
                    break;
                case CfgDataMgr.Cfg_Sensors.SENSOR_TYPE.POWER_METER_ROTOR_INSPIDER:
                    raw_meas_cfg = "raw_meas_cfg_INspider";
                    break;
            }
            CPWRMeasMgr.Initialize(GetResourceStream(raw_meas_cfg + ".txt"), raw_meas_cfg);

            DeviceConnectionMgr.Initialize(BthDrv, GpsDrv, BaroMeterDrv);
            RecordingTask.Initialize();

            MessagingCenter.Subscribe<RecordingTaskCmdMessage>(this, nameof(RecordingTaskCmdMessage), OnRecordingTaskCmdMessage);

            MainPage = new frm_splash();
        }

        /// <summary> The app's data file embedded as UserSoftware.Resources.file_name </summary>
        public static System.IO.Stream GetResourceStream(string file_name)
        {
            return typeof(Program).Assembly.GetManifestResourceStream("UserSoftware.Resources." + file_name);
        }

        /// <summary> Shows the root menu in the chosen language, dropping every page open before </summary>
        public void RestartNavigation()
        {
            MsgLocale.Culture = DependencyService.Get<ILocalization>().SetLocale(CfgDataMgr.Instance.CfgSystem.Language);

            var navigation_page = new NavigationPage();
            navigation_page.PushAsync(new frm_main_menu(navigation_page), false);
            MainPage = navigation_page;
        }

        /// <summary> While a recording page is open it is left only through its own buttons </summary>
        public void EnteringModalPage(Page page)
        {
            NavigationPage.SetHasBackButton(page, false);
        }

        public void LeavingModalPage(Page page)
        {
            NavigationPage.SetHasBackButton(page, true);
        }

        public void ScreenAlwaysOn_Enable()
        {
            DependencyService.Get<IScreenAlwaysOn>().Enable();
        }

        public void ScreenAlwaysOn_Disable()
        {
            DependencyService.Get<IScreenAlwaysOn>().Disable();
        }

        private void OnRecordingTaskCmdMessage(RecordingTaskCmdMessage message)
        {
            switch (message.RecordingTaskCmd)
            {
                case RECORDING_TASK_CMD.START:
                    RecordingTask.Instance.CmdStart(message.RecordingMode);
                    break;
                case RECORDING_TASK_CMD.STOP:
                    RecordingTask.Instance.CmdStop();
                    break;
                case RECORDING_TASK_CMD.SAVING:
                    RecordingTask.Instance.CmdSaving();
                    break;
                case RECORDING_TASK_CMD.PAUSE:
                    RecordingTask.Instance.CmdPause();
                    break;
                case RECORDING_TASK_CMD.CONTINUE:
                    RecordingTask.Instance.CmdContinue();
                    break;
                case RECORDING_TASK_CMD.LAP:
                    RecordingTask.Instance.CmdLap();
                    break;
                case RECORDING_TASK_CMD.REQUIRE_TASK_STATUS:
                    RecordingTask.Instance.CmdRequireTaskStatus();
                    break;
            }
        }
    }
}
