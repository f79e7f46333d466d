using System;
using System.Collections.Generic;

namespace UserSoftware
{
    /// <summary>
    /// Linear regression filter (y = slope * x + y-intercept).
    /// </summary>
    public class FilterLinearRegression
    {
        int m_filter_num_values;

        int m_num_values = 0;                   // Incremental count of recorded values
        List<double> m_values_x = new List<double>();             // Buffer of values x
        List<double> m_values_y = new List<double>();             // Buffer of values y

        double? m_prev_yintercept;                  // Previous y-axis interceptor coefficient
        double? m_prev_slope;                   // Previos slope coefficient


        /// <summary>
        /// Initialize the filter.
        /// </summary>
        /// <remarks>
        /// LS algo: https://mathbits.com/MathBits/TISection/Statistics2/correlation.htm
        /// </remarks>
        /// <param name="filter_num_values">Size of buffer to filter.</param>
        public FilterLinearRegression(int filter_num_values)
        {
            // The buffer is prefilled with zeros. No line is returned until filter_num_values real
            // points have been added, so the zeros are gone by then.
            m_filter_num_values = filter_num_values;
            for (int i = 0; i < filter_num_values; i++)
            {
                m_values_x.Add(0);
                m_values_y.Add(0);
            }
        }

        /// <summary>
        /// Remove an old value and append a new value to the buffer.
        /// </summary>
        /// <param name="val_x"></param>
        /// <param name="val_y"></param>
        public void AddValue(double val_x, double val_y)
        {
            // shift 1 position left the next buffer
            m_values_x.RemoveAt(0);
            m_values_y.RemoveAt(0);

            // insert the most recent value at the end
            m_values_x.Add(val_x);
            m_values_y.Add(val_y);

            m_num_values++;
        }

        /// <summary>
        /// Get current filtered values.
        /// 
        /// Linear regression filter (y = slope * x + y-intercept): y-intercept b := -slope * xmean + ymean.
        /// </summary>
        /// <param name="yintercept"></param>
        /// <param name="slope"></param>
        public void GetLineValues(out double? yintercept, out double? slope)
        {
            yintercept = null;
            slope = null;

            // Null until the buffer holds only real values.
            if (m_num_values < m_filter_num_values)
            {
                return;
            }

            int num = m_filter_num_values;

            /* Slope := sigma((x - xmean)(y - ymean))/sigma((x - xmean)^2) */

            // 1.1) calculate the means
            double xmean = 0;
            double ymean = 0;
            for (int i = 0; i < num; i++)
            {
                xmean += m_values_x[i];
                ymean += m_values_y[i];
            }
            xmean /= num;
            ymean /= num;

            // 1.2) calculate the slope
            double slope_num = 0;
            double slope_denom = 0;
            for (int i = 0; i < num; i++)
            {
                double delta_x = (m_values_x[i] - xmean);
                double delta_y = (m_values_y[i] - ymean);
                // Example: x = 0,1,2 and y = 1,3,5 give means 1 and 3, a numerator of 4 and a
                // denominator of 2. That yields slope 2 and intercept 1.
                slope_num += delta_x * delta_y;
                slope_denom += delta_x * delta_x;
            }

            // The denominator is zero when all x values are equal. The last good line is then
            // reused, or null if there has never been one.
            if (slope_denom != 0)
            {
                slope = (double)(slope_num / slope_denom);

                // 1.3) calculate the y-intercept
                yintercept = (double)(ymean - slope * xmean);
            }
            // in case of division by zero (the vehicle doesn't move), we reuse the previous values
            else if (m_prev_slope != null && m_prev_yintercept != null)
            {
                slope = m_prev_slope;
                yintercept = m_prev_yintercept;
            }

            // Stored even when null, so the fallback only ever holds a line this method has
            // returned.
            m_prev_slope = slope;
            m_prev_yintercept = yintercept;
		}

        /// <summary>
        /// Least squares fit over the index range [inclusiveStart, exclusiveEnd), which also
        /// returns r squared. It uses the sum form instead of deviations from the mean.
        /// </summary>
        void LinearRegression(List<double> xVals, List<double> yVals, int inclusiveStart, int exclusiveEnd, out double rsquared, out double yintercept, out double slope)
        {
            double sumOfX = 0f;
            double sumOfY = 0f;
            double sumOfXSq = 0f;
            double sumOfYSq = 0f;
            double sumCodeviates = 0f;

            int count = exclusiveEnd - inclusiveStart;
            for (int i = inclusiveStart; i < exclusiveEnd; i++)
            {
                double x = xVals[i];
                double y = yVals[i];
                sumCodeviates += x * y;
                sumOfX += x;
                sumOfY += y;
                sumOfXSq += x * x;
                sumOfYSq += y * y;
            }
            double ssX = sumOfXSq - ((sumOfX * sumOfX) / count);

            double RNumerator = (count * sumCodeviates) - (sumOfX * sumOfY);
            double RDenom = (count * sumOfXSq - (sumOfX * sumOfX)) * (count * sumOfYSq - (sumOfY * sumOfY));
            double sCo = sumCodeviates - ((sumOfX * sumOfY) / count);

            double meanX = sumOfX / count;
            double meanY = sumOfY / count;
            double dblR = RNumerator / Math.Sqrt(RDenom);

            rsquared = dblR * dblR;
            yintercept = meanY - ((sCo / ssX) * meanX);
            slope = sCo / ssX;
            return;
        }
    }
}
