using System.Drawing;
using System.Windows.Forms;

namespace Ixrora.SupportLib.WindowsForms
{
    /// <summary>
    /// Static access to the theme the application registered (Support.AppTheme.Initialize sets Theme).
    /// </summary>
    public static class CTheme
    {
        public static ITheme Theme { get; set; }

        public static Color BackColor { get { return Theme.BackColor; } }
        public static Color ForeColor { get { return Theme.ForeColor; } }

        /// <summary>
        /// Black for a light background, white for a dark one (perceived luminance, ITU-R BT.601 weights).
        /// </summary>
        public static Color GetColorBrightness(Color background)
        {
            double brightness = 0.299 * background.R + 0.587 * background.G + 0.114 * background.B;

            return brightness > 128 ? Color.Black : Color.White;
        }

        public static void FixColors(Control cntr)
        {
            Theme.FixColors(cntr);
        }
    }
}
