namespace UserSoftware
{
    /// <summary>
    /// Conversion of type double several decimals
    /// </summary>
    internal class ParamValueStringConversion_double_1_decimals : ParamValueStringConversionBase
    {
        /// <summary>
        /// Current paramater value to string
        /// </summary>
        public override string ToString(CParamValue param_value, int param_inx = 1)
        {
            if (param_value is CParamValueDouble)
            {
                CParamValueDouble param_value_double = param_value as CParamValueDouble;
                // Any index other than 1 selects Value2.
                double? value = (param_inx == 1) ? param_value_double.Value1 : param_value_double.Value2;

                if (value != null)
                {
                    // Values of 1000 and above drop the decimal to save width; example: 999.94
                    // shows as 999.9, 1234.5 as 1235. Negative values always take one decimal.
                    if (value < 1000)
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
