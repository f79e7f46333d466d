using System;

namespace UserSoftware
{
    /// <summary>
    /// Conversion of type datetime with full date 
    /// </summary>
    internal class ParamValueStringConversion_datetime_full : ParamValueStringConversionBase
    {
        /// <summary>
        /// Current paramater value to string
        /// </summary>
        public override string ToString(CParamValue param_value, int param_inx = 1)
        {
            if (param_value is CParamValueDateTime)
            {
                CParamValueDateTime param_value_datetime = param_value as CParamValueDateTime;
                // Any index other than 1 selects Value2, the lap value.
                DateTime? value = (param_inx == 1) ? param_value_datetime.Value1 : param_value_datetime.Value2;

                if (value != null)
                {
                    // "g" follows the current culture, so date order and clock style depend on
                    // device settings.
                    return value.Value.ToString("g");   // "g" -> general date format
                }
                else
                {
                    return this.DATETIME_NO_VALUE;
                }
            }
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
