namespace UserSoftware
{
    /// <summary>
    /// Parameter value class
    /// </summary>
	public class CParamValue
	{
        /// <summary> Constructor </summary>
		public CParamValue(ID_PARAM_NAME param_name, ID_PARAM_UNIT param_unit, int num_values)
		{
			// ParamName and NumValues are fixed after construction; only ParamUnit can change
			// later.
			ParamName = param_name;
			ParamUnit = param_unit;
			NumValues = num_values;
		}

		/// <summary> Name of parameter </summary>
		public ID_PARAM_NAME ParamName { get; private set; }

        /// <summary> Unit of parameter </summary>
		public ID_PARAM_UNIT ParamUnit { get; set; }

		/// <summary> Number of avalaible values (currently 2 for normal and lap average) </summary>
        public int NumValues { get; private set; }

		/// <summary> Resets values </summary>
		public virtual void ResetValue()
		{
			// Clears only the update flag; subclasses override to clear the stored values too.
			ValueUpdated = false;
		}

		/// <summary> Whether values has been updated </summary>
		public bool ValueUpdated  { get; protected set; }

		/// <summary> Performs a shallow copy </summary>
		public virtual CParamValue Clone()
		{
			// The copy shares any reference-type fields with this object.
			return (CParamValue)MemberwiseClone();
		}
	}
}
