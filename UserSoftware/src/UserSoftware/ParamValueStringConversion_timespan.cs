using System;

namespace UserSoftware
{
    /// <summary>
    /// Conversion of type TimeSpan
    /// </summary>
    internal class ParamValueStringConversion_timespan : ParamValueStringConversionBase
    {
        /// <summary>
        /// Current paramater value to string
        /// </summary>
        public override string ToString(CParamValue param_value, int param_inx = 1)
        {
            if (param_value is CParamValueDouble)
            {
                CParamValueDouble param_value_double = param_value as CParamValueDouble;
                // Value is taken as seconds; any index other than 1 selects Value2.
                double? value = (param_inx == 1) ? param_value_double.Value1 : param_value_double.Value2;

                if (value != null)
                {
                    TimeSpan time_span = TimeSpan.FromSeconds(value.Value);
                    // Hours are not wrapped at 24, so long rides keep counting; example: 90061 s
                    // shows as 25:01:01.
                    return String.Format("{0:00}:{1:00}:{2:00}", (int)time_span.TotalHours, time_span.Minutes, time_span.Seconds);
                }
                else
                {
                    return TIMESPAN_NO_VALUE;
                }
            }
            return base.ToString(param_value, param_inx);
        }

        /// <summary>
        /// No data as string. Used when range has NoData extreme
        /// </summary>
        public override string GetNoValue()
        {
            return TIMESPAN_NO_VALUE;
        }
    }
}
