namespace UserSoftware
{
    /// <summary>
    /// Conversion of type double without decimals
    /// </summary>
    internal class ParamValueStringConversion_double_no_decimals : ParamValueStringConversionBase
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
                    // Rounds to the nearest whole number; example: 72.5 shows as 73.
                    return value.Value.ToString("0");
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
