/*
 * Keeps one value per fixed time step in a ring buffer and averages the most recent steps.
 * SetValue turns a time in seconds into a step index and stores the value in that slot. It fills
 * any skipped steps by straight-line interpolation and counts how many steps have been filled.
 * GetAvg sums backwards from the latest step. The ring has max_time_sec / time_step_sec slots, and
 * older steps are overwritten as the index wraps.
 */
using System;
using System.Collections.Generic;

namespace UserSoftware
{
    public class FilterMovingAvg
    {
        public FilterMovingAvg(double max_time_sec, double time_step_sec)
        {
            m_max_time_sec = max_time_sec;
            m_time_step_sec = time_step_sec;

            // For example, 10 s at a 0.5 s step gives 20 slots. The cast truncates, so any partial
            // step is dropped.
            m_max_values = GetTimeInt(max_time_sec);

            for (int i = 0; i < m_max_values; i ++)
            {
                m_list_values.Add(0);
            }

            // A step index of -1 marks that no value has been stored yet, and the first SetValue
            // checks for it.
            m_curr_time_int_sec = -1;
            m_num_items = -1;
        }

        public void SetValue(double time_sec, double value)
        {
            var curr_time_int = GetTimeInt(time_sec);
            if (m_curr_time_int_sec == -1)
            {
                m_list_values[GetInx(curr_time_int)] = value;
                m_num_items = 1;
            }
            else if (m_curr_time_int_sec == curr_time_int)
            {
                m_list_values[GetInx(m_curr_time_int_sec)] = value;

            }
            else 
            {
                // A gap of more than one step is bridged by interpolation. For example, a value of
                // 4 at step 2 followed by a value of 10 at step 5 writes 6 and 8 into steps 3 and
                // 4, leaving four filled steps.
                if ((curr_time_int - m_curr_time_int_sec) > 1)
                { // insert interpolated values
                    double x1 = m_curr_time_int_sec;
                    double y1 = m_list_values[GetInx(m_curr_time_int_sec)];

                    double x2 = curr_time_int;
                    double y2 = value;
                    for (int i = m_curr_time_int_sec + 1; i <= curr_time_int - 1; i++)
                    {
                        m_list_values[GetInx(i)] = Interpolate(x1, y1, x2, y2, i);
                        m_num_items++;
                    }
                }

                m_list_values[GetInx(curr_time_int)] = value;
                m_num_items++;
            }

            m_curr_time_int_sec = curr_time_int;
        }

        public Nullable<double> GetAvg(double time_sec)
        {
            var num_values = GetTimeInt(time_sec);

            // Returns null while fewer steps are filled than the window asks for. A window shorter
            // than one step gives a count of 0, and 0/0 makes the result NaN.
            if (num_values > m_num_items)
            {
                return null;
            }

            double sum = 0;
            for (var i = 0; i < num_values; i ++)
            {
                // Walks back from the newest step. In the earlier example, GetAvg(1.0) with a 0.5
                // s step averages steps 5 and 4: (10 + 8) / 2 = 9.
                sum += m_list_values[GetInx(m_curr_time_int_sec - i)]; 
            }

            return sum / num_values;
        }

        public List<double> Values { get { return m_list_values; } }

        private int GetTimeInt (double time_sec) {  return (int)(time_sec / m_time_step_sec); }

        /// <summary>
        /// Adding m_max_values before the modulo keeps any index down to -m_max_values in range, so
        /// -1 maps to the last slot.
        /// </summary>
        private int GetInx(int time_int_sec) { return (time_int_sec + m_max_values) % m_max_values; }

        private double Interpolate(double x1, double y1, double x2, double y2, double x)
        {
            return ((y2 - y1) / (x2 - x1)) * (x - x1) + y1;
        }

        private double m_max_time_sec;
        private double m_time_step_sec;
        private int m_max_values;
        private List<double> m_list_values = new List<double>();
        private int m_curr_time_int_sec = -1;
        private int m_num_items;

    }
}
