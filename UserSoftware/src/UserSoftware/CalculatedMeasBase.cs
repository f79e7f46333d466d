using System;
using System.Collections.Generic;

/// <summary>
/// Namespace of all classes used in the HR monitor program
/// </summary>
namespace UserSoftware
{
    /// <summary>
    /// base class of all calculated measure class
    /// </summary>
    internal class CalculatedMeasBase : ICalculatedMeas
    {
        private List<IDeviceMeas> m_device_meas_list;
        private Meas_Buffer m_meas_buffer;

        public CalculatedMeasBase(List<IDeviceMeas> device_meas_list, Meas_Buffer meas_buffer)
        {
            m_device_meas_list = device_meas_list;
            m_meas_buffer = meas_buffer;
        }

        /// <summary>
        /// calculate the value of all params
        /// </summary>
        public virtual void Calculate()
        {
            throw new Exception("invalid calculate");
        }

        /// <summary>
        /// event that notify a lap was pressed
        /// </summary>
        public virtual void Lap()
        { 
            /* generic with no actions */
        }


        // -----------------------------------------------------
        /// <summary>
        /// helper method for Calculate(). used on the child classes that calculate the measures
        /// </summary>
        public T CreateParamValue<T> (ID_PARAM_NAME param_name, ID_PARAM_UNIT param_unit, int num_values = 1) where T: CParamValue
        {
            // T must have a constructor taking (ID_PARAM_NAME, ID_PARAM_UNIT, int), or Activator
            // throws at run time.
            T new_param = (T)Activator.CreateInstance(typeof(T), param_name, param_unit, num_values);
            // The param is registered in the shared buffer at creation, so consumers read the same
            // object that Calculate updates.
            m_meas_buffer.Add(param_name, new_param);
            return new_param;
        }

        /// <summary>
        /// helper method for Calculate(). used on the child classes that calculate the measures
        /// </summary>
        public T GetDevice<T>(DEVICE_NAME device_name) where T : IDeviceMeas
        {
            // Returns the first device with that name; a missing device throws, so construction
            // fails when a required device is absent.
            foreach (IDeviceMeas meas_device in m_device_meas_list)
            {
                if (meas_device.DeviceName == device_name)
                {
                    return (T)meas_device; 
                }
            }

            throw new Exception("device not found");
        }


        /// <summary>
        /// helper function to calculate the avarage
        /// </summary>
        public double? CalculateMean(double total, double count)
        {
            // Null instead of dividing by zero when there are no samples.
            if (count>0)
                return total / count;

            return null;
        }

        /// <summary>
        /// helper function to calculate the avarage
        /// </summary>
        public double? CalculateMean(double? total, double? count)
        {
            if (total.HasValue && count.HasValue &&  count.Value > 0)
                return total.Value / count.Value;

            return null;
        }

        /// <summary>
        /// helper function to calculate the avarage difference or the avarage
        /// </summary>
        public double? CalculateMeanDiff(double total2, double count2, double total1, double count1, double total1_prev, double count1_prev)
        {
            // Lap mean from cumulative totals: total2 = 900 and count2 = 10 against a lap start of
            // 600 and 7 gives 300 / 3 = 100.
            double diff_total = total2 - total1;
            double diff_count = count2 - count1;
            // With no new samples since the lap point, the previous lap point is used so the
            // figure does not go blank right after a lap press.
            if (diff_count == 0 && diff_total == 0)
            {
                // added difference values are 0, lets use diff to previouse point
                diff_total = total2 - total1_prev;
                diff_count = count2 - count1_prev;
                if (diff_count > 0)
                    return diff_total / diff_count;

                return null;
            }
            else
            {
                if (diff_count > 0)
                    return diff_total / diff_count;
                return null;
            }
        }

        /// <summary>
        /// helper function to calculate the avarage difference or the avarage
        /// </summary>
        public double? CalculateMeanDiff(double? total2, double? count2, double? total1, double? count1, double? total1_prev, double? count1_prev)
        {
            // Any missing current or lap-start value gives null.
            if (total2.HasValue && total1.HasValue && count2.HasValue && count1.HasValue)
            {
                double diff_total = total2.Value - total1.Value;
                double diff_count = count2.Value - count1.Value;
                // If either previous value is also missing, the result falls through to null.
                if (diff_count == 0 && diff_total == 0)
                {
                    // added difference values are 0, lets use diff to previouse point
                    if (total1_prev.HasValue && count1_prev.HasValue)
                    {
                        diff_total = total2.Value - total1_prev.Value;
                        diff_count = count2.Value - count1_prev.Value;
                        if (diff_count > 0)
                            return diff_total / diff_count;
                        return null;
                    }
                }
                else
                {
                    if (diff_count > 0)
                        return diff_total / diff_count;
                    return null;
                }
            }

            return null;
        }
    }
}
