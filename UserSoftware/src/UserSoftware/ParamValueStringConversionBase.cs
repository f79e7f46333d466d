using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary>
    /// Base class for concrete conversion classes
    /// </summary>
    public class ParamValueStringConversionBase : IParamValueStringConversion
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ParamValueStringConversionBase()
        {
            // Metric system is read once at construction, so a converter keeps the setting it was
            // created with; requires CfgDataMgr to be initialised first.
            CfgDataMgr.Cfg_System cfg_system = CfgDataMgr.Instance.CfgSystem;
            UserMetrics = cfg_system.Metrics;
        }

        /// <summary> Metricas del sistema </summary>
        public METRIC_SYSTEM UserMetrics { get; private set;}

        /// <summary>
        /// Current paramater value to string
        /// </summary>
        public virtual string ToString(CParamValue param_value, int param_inx = 1)
        {
            // Returned when the value is of a type the subclass does not handle.
            return "Unk";
        }

        /// <summary>
        /// No data as string. Used when range has NoData extreme
        /// </summary>
        public virtual string GetNoValue()
        {
            return "";
        }

        /// <summary> No value string for double type </summary>
        public string DOUBLE_NO_VALUE
        {
            get
            {
                return "--";
            }
        }

        /// <summary> No value string for datetime type </summary>
        public string DATETIME_NO_VALUE
        {
            get
            {
                // US style gets an extra placeholder for the AM/PM part, matching the width of the
                // 12-hour time format.
                switch (UserMetrics)
                {
                    case METRIC_SYSTEM.US_METRICS:
                        return "--:-- --";

                    case METRIC_SYSTEM.INTERNATIONAL:
                    default:
                        return "--:--";
                }
            }
        }

        /// <summary> No value string for timespan type </summary>
        public string TIMESPAN_NO_VALUE
        {
            get
            {
                return "--:--:--";
            }
        }
    }
}
