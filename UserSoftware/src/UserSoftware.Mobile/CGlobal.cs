using System;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// Program-wide constants and helpers of the mobile app.
    /// </summary>
    public static class CGlobal
    {
        /// <summary> Auto-pause ends when the average speed reaches this (m/s) </summary>
        public static double AUTO_PAUSE_SPEED_START = 1.5;
        /// <summary> Auto-pause starts when the average speed falls to this (m/s) </summary>
        public static double AUTO_PAUSE_SPEED_STOP = 1.0;
        /// <summary> Seconds of speed that the auto-pause average covers </summary>
        public static double AUTO_PAUSE_TIME_AVG = 5;

        /// <summary> A device that sends nothing for this long (s) is failed </summary>
        public static double DEVICE_TIMEOUT_SEC = 5;

        /// <summary> GPS fixes less accurate than this (m) are dropped </summary>
        public static double DEVICE_GPS_MIN_ACCURACY_M = 50;
        /// <summary> Ascent and descent count only changes of at least this (m) </summary>
        public static double DEVICE_GPS_DIFF_ALTITUDE_HYSTERESIS_BAROMETER = 1;
        public static double DEVICE_GPS_DIFF_ALTITUDE_HYSTERESIS_GPS = 5;
        /// <summary> The grade is taken only over steps longer than this (m) </summary>
        public static double DEVICE_GPS_SPEED_MIN_FOR_GRADE = 2;
        /// <summary> Largest grade shown (%) </summary>
        public static double DEVICE_GPS_MAX_GRADE = 30;
        /// <summary> Largest change of the grade from one fix to the next (%) </summary>
        public static double DEVICE_GPS_MAX_DIFF_GRADE = 2;

        /// <summary> Raw data streaming of the torque 360 mode </summary>
        public static Byte PWR_FREQ_ADVACED_transmission_duration_min = 60;
        public static Byte PWR_FREQ_ADVACED_rate_fastdata_samplespersec = 50;
        public static Byte PWR_FREQ_ADVACED_rate_slowdata_samplespersec = 5;

        /// <summary> Where the web services send the sign-in back to </summary>
        public static string REDIRECT_URI = "http://localhost/oauth_redirect";

        /// <summary>
        /// Address of a server that stands in for the web services (e.g. http://127.0.0.1:8080/);
        /// null keeps the services' own addresses.
        /// </summary>
        public static string WEB_SERVICES_BASE_ADDRESS = null;

        /// <summary>
        /// A web service's address: its own, or with WEB_SERVICES_BASE_ADDRESS set, its host and
        /// path under that address (https://host/path gives base/host/path).
        /// </summary>
        public static string WebServiceAddress(string url)
        {
            if (string.IsNullOrEmpty(WEB_SERVICES_BASE_ADDRESS))
                return url;
            Uri uri = new Uri(url);
            return WEB_SERVICES_BASE_ADDRESS.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
        }

        /// <summary> Id of the long message about recording rides with the screen off </summary>
        public static string MSGID_ANDROID_WARNING_RIDE = "android_warning_ride";

        /// <summary> Folder of the recording files </summary>
        public static string AppBaseDir()
        {
            return DependencyService.Get<IDirectory>(DependencyFetchTarget.GlobalInstance).AppBaseDirectory(AppName());
        }

        public static string AppName()
        {
            return GetAppAssembly().Product;
        }

        /// <summary> Product, copyright and version of this app </summary>
        public static IAssembly GetAppAssembly()
        {
            IAssembly app_assembly = DependencyService.Get<IAssembly>(DependencyFetchTarget.GlobalInstance);
            app_assembly.Initialize(typeof(CGlobal));
            return app_assembly;
        }

        public static string GetPwr_ModelName_ToString(POWER_MODEL power_model)
        {
            switch (power_model)
            {
                case POWER_MODEL.POWER_MODEL_INpower:
                    return "INpower";

                case POWER_MODEL.POWER_MODEL_2INpower:
                    return "2INpower";

                case POWER_MODEL.POWER_MODEL_INpowerDM:
                    return "INpowerDM";

                case POWER_MODEL.POWER_MODEL_INspider:
                    return "INspider";

                default:
                    return "Unknown";
            }
        }
    }
}
