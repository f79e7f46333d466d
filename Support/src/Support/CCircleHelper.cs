/*
 * Records samples taken around a circle in fixed-width angular slots and reports when a full turn
 * has been covered. Each AddValue call normalizes the angle, then walks slot by slot along the
 * shorter arc from the previous sample to the new one, writing the new module into each slot it
 * passes. Once every slot holds a value and the walk reaches the turn's first angle, the slots are
 * copied to the last-circle list, the turn is reset and reseeded at its first angle with an
 * interpolated module, and the call returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Support
{
    class CCircleHelper
    {
        /// <summary>
        /// Width of one slot in degrees, set by the constructor. It must be positive, because
        /// InitializeCurrentCircle divides 360 by it.
        /// </summary>
        private decimal? m_angle_step = null;
        private int m_num_angle_steps_per_loop = 0;
        private decimal? m_first_angle = null;
        private decimal? m_curr_pos_angle = null;
        private decimal? m_curr_pos_module = null;
        /// <summary>
        /// Number of distinct slots filled in the current turn. A slot is counted only when it
        /// first changes from null to a value.
        /// </summary>
        private int m_curr_circle_num_angle_steps_with_value = 0;
        /// <summary>
        /// One nullable module per slot for the turn in progress. Null marks a slot that has not
        /// been reached yet.
        /// </summary>
        private List<decimal?> m_curr_circle_list_modules = new List<decimal?>();
        private List<decimal?> m_last_circle_list_modules = new List<decimal?>();

        public CCircleHelper(decimal angle_step)
        {
            m_angle_step = angle_step;
            InitializeCurrentCircle();
        }

        public bool AddValue(decimal angle, decimal module)
        {
            angle = NormalizeAngle(angle);

            if (!m_first_angle.HasValue)
            {
                m_first_angle = angle;
            }

            // The first sample of a turn only sets the position and fills its own slot, because
            // there is no previous point to sweep from.
            if(!m_curr_pos_angle.HasValue)
            {
                m_curr_pos_angle = angle;
                m_curr_pos_module = module;
                m_curr_circle_list_modules[GetInxFromAngle(angle)] = module;
                m_curr_circle_num_angle_steps_with_value++;
                return false;
            }

            decimal a1, a2, a3, angle_step_signed, angle_curr, module_curr;

            // AngleDiff picks the shorter way round, so a move from 350 to 10 gives +20 and walks
            // forward. a2 is raised to 370 so the walk never wraps, and a3, the first angle, is
            // moved into the same unwrapped range.
            if (AngleDiff(angle, m_curr_pos_angle.Value) >= 0)
            {
                a1 = m_curr_pos_angle.Value;
                a2 = angle;
                if(a2 < a1)
                {
                    a2 += 360m;
                }
                a3 = m_first_angle.Value;
                if (a3 < a1)
                {
                    a3 += 360m;
                }
                angle_step_signed = m_angle_step.Value;
            }
            else
            {
                a1 = m_curr_pos_angle.Value;
                a2 = angle;
                if (a2 > a1)
                {
                    a2 -= 360m;
                }
                a3 = m_first_angle.Value;
                if (a3 > a1)
                {
                    a3 -= 360m;
                }
                angle_step_signed = -m_angle_step.Value;
            }

            // The walk visits a1, then a1 plus one step, and so on, stopping before it passes a2
            // by a full step, so the slots at both ends are written. For example, from 350 to 370
            // with step 10 it touches 350, 360 and 370.
            angle_curr = a1;

            while( (angle_step_signed >= 0 && angle_curr < (a2 + angle_step_signed)) ||
                   (angle_step_signed < 0 && angle_curr > (a2 + angle_step_signed)) )
            {
                int inx = GetInxFromAngle(NormalizeAngle(angle_curr));

                if(!m_curr_circle_list_modules[inx].HasValue)
                {
                    m_curr_circle_num_angle_steps_with_value++;
                }

                module_curr = module;
                m_curr_circle_list_modules[inx] = module_curr;

                if (m_curr_circle_num_angle_steps_with_value >= m_num_angle_steps_per_loop)
                {
                    // The turn closes only when every slot is filled and the first angle a3 lies
                    // within the step just taken, between angle_curr minus one step and
                    // angle_curr.
                    if( (angle_step_signed >= 0 && ((angle_curr - angle_step_signed) <= a3) &&  angle_curr >= a3) ||
                        (angle_step_signed < 0 && (angle_curr <= a3) && ((angle_curr - angle_step_signed) >= a3)) )
                    {
                        // The module at the first angle is estimated on the straight line between
                        // the previous sample and the new one.
                        module_curr = Interpolate(m_curr_pos_angle.Value, m_curr_pos_module.Value, a2, module, a3);

                        m_last_circle_list_modules.Clear();
                        m_last_circle_list_modules.AddRange(m_curr_circle_list_modules.ToArray());

                        decimal a3_init = m_first_angle.Value;
                        // The reset clears m_first_angle, so the recursive AddValue makes a3_init
                        // the first angle of the new turn. The new sample is then added after it
                        // unless it is at that same angle.
                        InitializeCurrentCircle();
                        AddValue(a3_init, module_curr);
                        if(a3_init != angle)
                        {
                            AddValue(angle, module);
                        }

                        return true;
                    }
                }

                angle_curr += angle_step_signed;
            }


            m_curr_pos_angle = angle;
            m_curr_pos_module = module;

            return false;
        }

        public void ClearValues()
        {
            InitializeCurrentCircle();
        }



        /// <summary>
        /// Rebuilds the slot list with every entry null. A step of 10 gives 36 slots, and a step
        /// that does not divide 360 evenly gets a rounded count: 7 gives round(51.43) = 51.
        /// </summary>
        private void InitializeCurrentCircle()
        {
            m_first_angle = null;
            m_curr_pos_angle = null;
            m_curr_pos_module = 0m;
            m_num_angle_steps_per_loop = (int)Math.Round(360m / m_angle_step.Value);
            m_curr_circle_num_angle_steps_with_value = 0;
            m_curr_circle_list_modules.Clear();
            for(int i = 0; i < m_num_angle_steps_per_loop; i++)
            {
                m_curr_circle_list_modules.Add(null);
            }
        }

        private int GetInxFromAngle(decimal angle)
        {
            // Decimal Math.Round uses banker's rounding, and the modulo wraps the top slot back to
            // 0. With step 10, an angle of 355 gives round(35.5) = 36 and 36 % 36 = 0, while 25
            // gives round(2.5) = 2.
            return (int)(Math.Round(angle / m_angle_step.Value) % m_num_angle_steps_per_loop);
        }

        private decimal GetAngleFromInx(int inx)
        {
            return m_angle_step.Value * inx;
        }

        private decimal NormalizeAngle(decimal angle)
        {
            // Adds or subtracts whole turns until the angle is in [0, 360): -30 becomes 330 and
            // 725 becomes 5.
            decimal normalized_angle = angle;

            while (normalized_angle < 0m)
            {
                normalized_angle += 360m;
            }

            while (normalized_angle >= 360m)
            {
                normalized_angle -= 360m;
            }

            return normalized_angle;
        }

        private decimal AngleDiff(decimal angle_2, decimal angle_1)
        {
            // The signed difference is folded into [-180, 180]: 10 minus 350 is -340, which
            // becomes 20.
            decimal angle_diff = angle_2 - angle_1;

            if (angle_diff > 180m)
            {
                angle_diff -= 360m;
            }
            else if (angle_diff < -180m)
            {
                angle_diff += 360m;
            }

            return angle_diff;
        }

        private decimal Interpolate(decimal x1, decimal y1, decimal x2, decimal y2, decimal x)
        {
            // Straight-line estimate of y at x through (x1, y1) and (x2, y2). x1 and x2 must
            // differ, because decimal division by zero throws.
            return (((y2 - y1) / (x2 - x1)) * (x - x1)) + y1;
        }
    }
}
