// Stands in for the phone's text measuring: an estimate from the number of characters and the font size.
using System;
using Ixrora.SupportLib.XamarinForms.DependencyServices;
using Xamarin.Forms;

namespace XamarinFormsHost
{
    public class TextMeter : ITextMeter
    {
        public Size MeasureTextSize(string text, double width, double fontSize)
        {
            return Measure(text, width, fontSize);
        }

        /// <summary>
        /// A character is taken as 0.55 font sizes wide and a line as 1.2 font sizes high; lines
        /// wrap at width.
        /// </summary>
        public static Size Measure(string text, double width, double fontSize)
        {
            double char_width = fontSize * 0.55;
            double line_height = fontSize * 1.2;
            double max_width = 0;
            int lines = 0;
            foreach (string line in (text ?? "").Split('\n'))
            {
                double line_width = line.Length * char_width;
                int wrapped = 1;
                if (!double.IsInfinity(width) && width > 0 && line_width > width)
                {
                    wrapped = (int)Math.Ceiling(line_width / width);
                    line_width = width;
                }
                max_width = Math.Max(max_width, line_width);
                lines += wrapped;
            }
            return new Size(max_width, lines * line_height);
        }
    }
}
