namespace UserSoftware
{
    /// <summary>
    /// Template for parameter value
    /// </summary>
    public class CParamValueTemplate <T> : CParamValue
    {
        private T m_value1 = default(T);
        private T m_value2 = default(T);

        /// <summary> Constructor </summary>
		public CParamValueTemplate(ID_PARAM_NAME param_name, ID_PARAM_UNIT param_unit, int num_values) : base(param_name, param_unit, num_values)
        {
		}

        /// <summary> Resets surrent value </summary>
        override public void ResetValue()
		{
			// Resets the update flag before clearing both slots; for the nullable types used here
			// default is null, which the formatters show as no value.
			base.ResetValue();
			m_value1 = default(T);
			m_value2 = default(T);
		}

        /// <summary> Clones this object </summary>
        override public CParamValue Clone()
        {
            // Same shallow copy as the base; for the nullable value types used here the two values
            // are copied.
            return (CParamValueTemplate<T>)MemberwiseClone();
        }

        /// <summary> Current value of parameter for normal case </summary>
        public T Value1
	    {
		    get { return m_value1; }
		    // Any assignment, including null or an unchanged value, marks the parameter updated.
		    set { ValueUpdated = true; m_value1 = value; }
	    }

        /// <summary> Current value of parameter for lap average case </summary>
        public T Value2
        {
            get { return m_value2; }
            set { ValueUpdated = true; m_value2 = value; }
        }
    }
}
