using System;
using System.Collections.Generic;

namespace Support
{
    /// <summary>
    /// Collects angle/module samples into one slot per angle step and reports when a full turn has
    /// been covered, keeping a copy of the finished turn.
    /// </summary>
    class CCircleHelper
    {
        decimal? m_angle_step;
        int m_num_angle_steps_per_loop;
        decimal? m_first_angle;
        decimal? m_curr_pos_angle;
        decimal? m_curr_pos_module;
        int m_curr_circle_num_angle_steps_with_value;
        List<decimal?> m_curr_circle_list_modules = new List<decimal?>();
        List<decimal?> m_last_circle_list_modules = new List<decimal?>();

        // Constructor function
        public CCircleHelper(decimal angle_step)
        {
            m_angle_step = angle_step;
            InitializeCurrentCircle();
        }

        // Añade un valor de angulo y módulo.
        // Devuelve true cuando se ha completado una vuelta completa construyéndose una nueva lista con los
        // datos calculados en la interpolación.
        public bool AddValue(decimal angle, decimal module)
        {

            // Wrapping into [0, 360) lets slot indexes and turn detection compare angles directly,
            // e.g. -30 becomes 330.
            angle = NormalizeAngle( angle);

            if (m_first_angle.HasValue==false)   // Primer punto de la vuelta.
            {
                m_first_angle = angle;
            }



            // Si no hay un punto anterior, estábleceelo y termina
            if ( m_curr_pos_angle.HasValue == false )
            {
                m_curr_pos_angle = angle;
                m_curr_pos_module = module;
                // Calcula oindice, inserta el valor y aumenta número de valores
                m_curr_circle_list_modules[GetInxFromAngle(angle)] = module;
                m_curr_circle_num_angle_steps_with_value++;
                return false;
            }

            // Calcula en que sentido se va desde el punto anterior hasta el actual: si positivo angle_1 < angle_2 y negativo angle_1 > angle_2

            decimal angle_1, angle_2, angle_step, current_angle, first_angle;
            // The direction is taken along the shorter arc, so moving from 350 to 10 counts as +20
            // and not -340.
            if ( AngleDiff(angle, m_curr_pos_angle.Value )>=0)
            {
                angle_1 = m_curr_pos_angle.Value;
                angle_2 = angle;
                // Unwraps the target past 360 so the loop can step monotonically, e.g. from 350 to
                // 10 walks up to 370.
                if (angle_2 < angle_1)
                    angle_2 += 360;
                first_angle = m_first_angle.Value;
                // The first angle is shifted onto the same unwrapped range, so the crossing test
                // below can see it.
                if (first_angle<angle_1)
                    first_angle += 360;
                angle_step =  m_angle_step.Value;
            }
            else
            {
                angle_1 = m_curr_pos_angle.Value;
                angle_2 = angle;
                if (angle_2 > angle_1)
                    angle_2 -= 360;
                first_angle = m_first_angle.Value;
                if (first_angle > angle_1)
                    first_angle -= 360;
                angle_step = -m_angle_step.Value;
            }

            // Y ahora, desde el valor anterior, ve añadiendo angle_step hasta llegar al angulo actual, y en cada
            // punto intermedio calcula la posición en la lista actual, añadiendo un valor o modificando un valor existente.
            // Cuando se completa la vuelta, interpola el valor en el primer ángulo y empieza la siguiente
            // lista.
            current_angle = angle_1;
            // Fills every slot between the previous and current angle with the current module, so
            // fast rotation leaves no empty slots.
            while (true)
            {
                if (angle_step>=0)
                {
                    // Stops one step beyond the target so the target's own slot is also filled.
                    if (current_angle >= angle_2 + angle_step)
                        break;
                }
                else
                {
                    if (current_angle <= angle_2+ angle_step)
                        break;
                }

                int current_inx = GetInxFromAngle(NormalizeAngle(current_angle));

                // Si no existe valor , incrementa el número de valores válidos
                if (m_curr_circle_list_modules[current_inx].HasValue == false)
                {
                    m_curr_circle_num_angle_steps_with_value++;
                }

                // Introduce el valor
                decimal module_value = module;
                m_curr_circle_list_modules[current_inx] = module_value;

                // Si es una vuelta completa...
                if (m_curr_circle_num_angle_steps_with_value >= m_num_angle_steps_per_loop)
                {
                    // Closes the turn only once all slots hold a value and this step passes over
                    // the turn's first angle.
                    if (( angle_step >= 0 && ( current_angle - angle_step <= first_angle && current_angle >= first_angle ))   
                        ||  ( angle_step < 0 && ( current_angle <= first_angle && current_angle - angle_step >= first_angle)))
                    {
                        //   guarda la lista actual como la última vuelta, empieza una nueva lista con el valor interpolado en el primer ángulo y el último punto,
                        // y termina
                        module_value = Interpolate(angle_1, m_curr_pos_module.Value, angle_2, module, first_angle);
                        m_last_circle_list_modules.Clear();
                        // The finished turn is copied, because the current list is cleared and
                        // reused next.
                        m_last_circle_list_modules.AddRange(m_curr_circle_list_modules.ToArray());

                        decimal last_first_angle = m_first_angle.Value;
                        InitializeCurrentCircle();
                        // Seeds the new turn at the old first angle so consecutive turns share the
                        // same start.
                        AddValue(last_first_angle, module_value);

                        if (last_first_angle != angle)
                        {
                            // The real sample is then added too, unless it fell exactly on the
                            // start angle.
                            AddValue(angle, module);
                        }

                        return true;
                    }

                }
                current_angle += angle_step;
            }

            // Estábleceelo y termina
            m_curr_pos_angle = angle;
            m_curr_pos_module = module;
            return false;
         
        }

        public void ClearValues()
        {
            InitializeCurrentCircle();
        }

        void InitializeCurrentCircle()
        {
            m_first_angle = null;
            m_curr_pos_angle = null;        // Posición actual (último ángulo y módulo añadido)
            // The module is reset to zero, not null, so later use of its Value never throws.
            m_curr_pos_module = 0;

            // A non-divisor step is rounded, e.g. a step of 7 gives 51 slots.
            m_num_angle_steps_per_loop = (int)Math.Round(360 / m_angle_step.Value);    // Número de muestras necesarias para completar una vuleta
            m_curr_circle_num_angle_steps_with_value = 0;   // Número de datos añadidos válidos.
            m_curr_circle_list_modules.Clear();
            for (int i = 0; i < m_num_angle_steps_per_loop; i++)
            {
                m_curr_circle_list_modules.Add(null);
            }
        }

        int GetInxFromAngle(decimal angle)
        {
            // The modulo sends angles near 360 back to slot 0, e.g. with step 10, 358 rounds to 36
            // and maps to 0.
            return (int)( Math.Round(angle / m_angle_step.Value) % m_num_angle_steps_per_loop );
        }

        decimal GetAngleFromInx(int inx)
        {
            return m_angle_step.Value * inx;
        }

        decimal NormalizeAngle(decimal angle)
        {
            decimal curr_angle = angle;
            while (curr_angle < 0)
                curr_angle += 360;
            while (curr_angle >= 360)
                curr_angle -= 360;
            return curr_angle;
        }

        decimal AngleDiff(decimal angle_2, decimal angle_1)
        {
            decimal diff = angle_2 - angle_1;
            // Keeps the difference in [-180, 180], e.g. 10 - 350 gives 20.
            if (diff > 180)
                diff -= 360;
            else if (diff < -180)
                diff += 360;
            return diff;
        }

        decimal Interpolate(decimal x1, decimal y1, decimal x2, decimal y2, decimal x)
        {
            return ((y2 - y1) / (x2 - x1)) * (x - x1) + y1;
        }

    }
}
