using System;

namespace UserSoftware
{
    /// <summary>
    /// Parameter value class with value as DateTime
    /// </summary>
    public class CParamValueDateTime : CParamValueTemplate<DateTime?>
    {
        /// <summary> Constructor </summary>
        public CParamValueDateTime(int num_values = 1) : base(ID_PARAM_NAME.NONE, ID_PARAM_UNIT.NONE, num_values)
        {
        }

        /// <summary> Constructor with parameters </summary>
        public CParamValueDateTime(ID_PARAM_NAME param_name, ID_PARAM_UNIT param_unit, int num_values = 1) : base(param_name, param_unit, num_values)
        {
        }

    }
}
