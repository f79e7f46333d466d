/*
 * Formats a double parameter value with three, two, one or no decimals depending on its magnitude,
 * and shows a placeholder when the selected value is null.
 */
namespace UserSoftware
{
    /// <summary>
    /// Conversion of type double several decimals
    /// </summary>
    internal class ParamValueStringConversion_double_3_decimals : ParamValueStringConversionBase
    {
        /// <summary>
        /// Current paramater value to string
        /// </summary>
        public override string ToString(CParamValue param_value, int param_inx = 1)
        {
            if (param_value is CParamValueDouble)
            {
                CParamValueDouble param_value_double = param_value as CParamValueDouble;
                // An index of 1 selects Value1; any other index selects Value2.
                double? value = (param_inx == 1) ? param_value_double.Value1 : param_value_double.Value2;
                
                if (value != null)
                {
                    // Thresholds are checked in ascending order: 5.4321 gives 5.432, 42.5 gives
                    // 42.50, 123.4 gives 123.4 and 1500.7 gives 1501. Negative values all fall in
                    // this first branch and get three decimals.
                    if (value < 10)
                    {
                        // Formatting uses the current culture, so the decimal separator may be a
                        // comma.
                        return value.Value.ToString("0.000");
                    }
                    else if (value < 100)
                    {
                        return value.Value.ToString("0.00");
                    }
                    else if (value < 1000)
                    {
                        return value.Value.ToString("0.0");
                    }
                    else
                    {
                        return value.Value.ToString("0");
                    }
                }
                else
                {
                    // A null value shows the double placeholder.
                    return this.DOUBLE_NO_VALUE;
                }
            }
            return base.ToString(param_value, param_inx);
        }

        /// <summary>
        /// No data as string. Used when range has NoData extreme
        /// </summary>
        public override string GetNoValue()
        {
            return DOUBLE_NO_VALUE;
        }
    }
}
