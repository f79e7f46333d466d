/*
 * Checks FilterMovingAvg and FilterLinearRegression on small series whose results can be worked
 * out by hand.
 */
using UserSoftware;
using Xunit;

namespace Mobile.Tests
{
    public class FilterTests
    {
        [Fact]
        public void Moving_average_fills_skipped_seconds_on_a_line_and_waits_for_a_full_window()
        {
            var filter = new FilterMovingAvg(10, 1);
            filter.SetValue(0, 2);
            // Seconds 1 and 2 are skipped; on the line from 2 to 8 they become 4 and 6.
            filter.SetValue(3, 8);

            // (2 + 4 + 6 + 8) / 4 = 5.
            Assert.Equal(5.0, filter.GetAvg(4));
            Assert.Null(filter.GetAvg(5));
        }

        [Fact]
        public void Linear_regression_gives_the_line_once_full_and_keeps_it_when_x_stands_still()
        {
            var filter = new FilterLinearRegression(3);
            filter.AddValue(0, 1);
            filter.AddValue(1, 3);
            filter.GetLineValues(out double? yintercept, out double? slope);
            // With two of the three points needed, no slope is given yet.
            Assert.Null(slope);

            filter.AddValue(2, 5);
            filter.GetLineValues(out yintercept, out slope);
            Assert.Equal(2.0, slope.Value, 9);
            // (0, 1), (1, 3) and (2, 5) lie on y = 1 + 2x, giving slope 2 and intercept 1.
            Assert.Equal(1.0, yintercept.Value, 9);

            filter.AddValue(7, 0);
            filter.AddValue(7, 9);
            filter.AddValue(7, 4);
            filter.GetLineValues(out yintercept, out slope);
            // Three points that all have x = 7 define no slope, and the filter is expected to keep
            // the previous slope of 2.
            Assert.Equal(2.0, slope.Value, 9);
        }
    }
}
