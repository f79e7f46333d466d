/*
 * Formats the time-of-day part of a date-time parameter value in 12-hour or 24-hour form depending
 * on the user's metric system, with a placeholder when the selected value is null.
 */
using System;
using System.Globalization;

namespace UserSoftware
{
    /// <summary>
    /// Conversion of type datetime with time only
    /// </summary>
    internal class ParamValueStringConversion_datetime_time : ParamValueStringConversionBase
    {
        /// <summary>
        /// Current paramater value to string
        /// </summary>
        public override string ToString(CParamValue param_value, int param_inx = 1)
        {
            if (param_value is CParamValueDateTime)
            {
                CParamValueDateTime param_value_datetime = param_value as CParamValueDateTime;
                // An index of 1 selects Value1; any other index selects Value2.
                DateTime? value = (param_inx == 1) ? param_value_datetime.Value1 : param_value_datetime.Value2;
                if (value != null)
                {
                    if(UserMetrics == METRIC_SYSTEM.US_METRICS)
                    {
                        // 12-hour clock with AM/PM in the invariant culture, so 14:05 shows as
                        // 02:05 PM.
                        return value.Value.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // 24-hour clock, so the same time shows as 14:05.
                        return value.Value.ToString("HH:mm");
                    }
                }
                else
                {
                    // Both branches return the same property, which itself picks the US or
                    // international placeholder.
                    switch(this.UserMetrics)
                    {
                        case METRIC_SYSTEM.US_METRICS:
                            return this.DATETIME_NO_VALUE;

                        case METRIC_SYSTEM.INTERNATIONAL:
                        default:
                            return this.DATETIME_NO_VALUE;
                    }
                    
                }
            }
            // Values of other types fall back to the base placeholder text.
            return base.ToString(param_value, param_inx);
        }

        /// <summary>
        /// No data as string. Used when range has NoData extreme
        /// </summary>
        public override string GetNoValue()
        {
            return DATETIME_NO_VALUE;
        }
    }
}
