using System;

namespace UserSoftware
{
    /// <summary>
    /// Parameter value class with value as double
    /// </summary>
	public class CParamValueDouble : CParamValueTemplate<Double?>
	{
        /// <summary> 
        /// Constructor 
        /// </summary>
        public CParamValueDouble(int num_values = 1) : base(ID_PARAM_NAME.NONE, ID_PARAM_UNIT.NONE, num_values)
		{
		}

        /// <summary> 
        /// Constructor with parameters
        /// </summary>
        public CParamValueDouble(ID_PARAM_NAME param_name, ID_PARAM_UNIT param_unit, int num_values = 1) : base(param_name, param_unit, num_values)
        {
        }

    }
}
