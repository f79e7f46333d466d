namespace UserSoftware
{
    /// <summary>
    /// Conversion of type OCP
    /// </summary>
    internal class ParamValueStringConversion_ocp : ParamValueStringConversionBase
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
                    // Up to two decimals with trailing zeros dropped; example: 1.50 shows as 1.5,
                    // 2.0 as 2.
                    return value.Value.ToString("0.##");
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
