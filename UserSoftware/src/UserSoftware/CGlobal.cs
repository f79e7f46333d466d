/*
 * Supplies application-wide text, constants and model lookups for the user software. The caption
 * and subtitle properties build a new string on every read from MsgLocale format strings, passing
 * Environment.NewLine as argument {0}. The model lookups turn a POWER_MODEL into a display name or
 * logo bitmap. The public static fields are not readonly, so any code can change them while the
 * program runs.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;

using Ixrora.BikePowerMeter_Interfaces;

using UserSoftware.Properties;
using System.Threading; using System.Windows.Forms; using System.IO;

namespace UserSoftware
{
    public class CGlobal
    {
        /// <summary>
        /// Gives a 24-hour time with seconds, then the day, the abbreviated month name and a
        /// four-digit year.
        /// </summary>
        public const string FORMAT_LONG_DATE_TIME   = "HH:mm:ss dd-MMM-yyyy";
        /// <summary>
        /// A TimeSpan custom format in which each backslash makes the next character literal, so 1
        /// day 2 h 3 min 4 s renders as "1 days 02h03m04s".
        /// </summary>
        public const string FORMAT_LONG_TIME_SPAN = @"d\ \d\a\y\s\ hh\hmm\mss\s";

        /// <summary>
        /// Reads CfgDataMgr.Instance on every access, so {1} names the model configured at that
        /// moment, and the configuration manager must exist before the caption is read.
        /// </summary>
        public static string CAPTION_CONNECT_TO_PWR
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_TITLE_CONNECT_TO_PWR, Environment.NewLine, CGlobal.GetPwr_ModelName_ToString(CfgDataMgr.Instance.CfgPwrData.power_model));
            }
        }

        public static string CAPTION_DOCUMENTATION
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_TITLE_DOCUMENTATION, Environment.NewLine);
            }
        }
        
        public static string CAPTION_BASIC_TRAINING_MODE
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_TITLE_BASIC_TRAINING_MODE, Environment.NewLine);
            }
        }

        public static string CAPTION_ADVANCED_TRAINING_MODE
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_TITLE_ADVANCED_TRAINING_MODE, Environment.NewLine);
            }
        }

        public static string CAPTION_SERVICE_MODE
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_TITLE_SERVICE_MODE, Environment.NewLine);
            }
        }
        
        public static string SUBTITLE_CONNECT_TO_PWR
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_SUBTITLE_CONNECT_TO_PWR, Environment.NewLine);
            }
        }

        public static string SUBTITLE_DOCUMENTATION
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_SUBTITLE_DOCUMENTATION, Environment.NewLine);
            }
        }

        public static string SUBTITLE_BASIC_TRAINING_MODE
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_SUBTITLE_BASIC_TRAINING_MODE, Environment.NewLine);
            }
        }

        public static string SUBTITLE_ADVANCED_TRAINING_MODE
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_SUBTITLE_ADVANCED_TRAINING_MODE, Environment.NewLine);
            }
        }

        public static string SUBTITLE_SERVICE_MODE
        {
            get
            {
                return String.Format(MsgLocale.CGlobal_SUBTITLE_SERVICE_MODE, Environment.NewLine);
            }
        }



        public const double                 NOTIFICATION_DURATION_NORMAL = 1.5;
        public const double                 NOTIFICATION_DURATION_LONG = 5;


        /// <summary>
        /// A relative name, so any file API given it resolves it against the process's current
        /// working directory.
        /// </summary>
        public static string CFG_FILE = @"cfg_data.xml";

        /// <summary>
        /// The standard setting is zero and the advanced one is 50, which equals the fast-data
        /// sample rate below.
        /// </summary>
        public static UInt16 PWR_FREQ_STANDARD = 0;
        public static UInt16 PWR_FREQ_ADVACED = 50;

        public static Byte PWR_FREQ_ADVACED_transmission_duration_min = 60;
        public static Byte PWR_FREQ_ADVACED_rate_fastdata_samplespersec = 50;
        public static Byte PWR_FREQ_ADVACED_rate_slowdata_samplespersec = 5;
        public static Int32 PWR_FREQ_ADVACED_meas_max = 6;
        
        
        /// <summary>
        /// Reads the version resource of the executable that started the process, which is not
        /// necessarily the assembly that holds this class.
        /// </summary>
        public static FileVersionInfo GetVersionInfo()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// Only the four listed models get a name, and every other enum value falls to the default
        /// text.
        /// </summary>
        public static string GetPwr_ModelName_ToString(POWER_MODEL power_model)
        {
            switch (power_model)
            {
                case POWER_MODEL.Pwr_BRAIN_RW_GEN_2:
                    return "INpower";

                case POWER_MODEL.Pwr_BRAIN_DUAL_SENSING_LE_1:
                    return "2INpower";

                case POWER_MODEL.Pwr_BRAIN_DUAL_SENSING_DIRECT_MOUNT:
                    return "INpowerDM";

                case POWER_MODEL.Pwr_SPIDER:
                    return "INspider";

                default:
                    return "Unkonwn";
            }
        }


        /// <summary>
        /// Covers the same four models as GetPwr_ModelName_ToString but returns null for any other
        /// value, so callers must handle a missing logo.
        /// </summary>
        public static Bitmap GetPwr_Logo(POWER_MODEL power_model)
        {
            switch (power_model)
            {
                case POWER_MODEL.Pwr_BRAIN_RW_GEN_2:
                    return Resources.logo_product_INpower;

                case POWER_MODEL.Pwr_BRAIN_DUAL_SENSING_LE_1:
                    return Resources.logo_product_2INpower;

                case POWER_MODEL.Pwr_BRAIN_DUAL_SENSING_DIRECT_MOUNT:
                    return Resources.logo_product_INpowerDM;

                case POWER_MODEL.Pwr_SPIDER:
                    return Resources.logo_product_INspider;

                default:
                    return null;    
            }
        }

        
        
    }
}
