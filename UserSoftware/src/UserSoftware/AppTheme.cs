/*
 * Supplies UI colors. Most are looked up from the current application's resource dictionary by key
 * on every get, and fall back to the platform default color when the key is missing. Four
 * selection colors are fixed RGBA values. The single instance is created by Initialize and
 * returned by Instance, which throws until Initialize has run; the color members are static and do
 * not need it. ToOxyColor converts a Forms color for OxyPlot charts.
 */
using System;
using Xamarin.Forms;
using OxyPlot;
using OxyPlot.Xamarin.Forms;

namespace UserSoftware
{
    public class AppTheme
    {
        public static Xamarin.Forms.Color GridParamBackColor
        {
            get { return GetColor( "DataFieldBackColor"); }
        }
        /// <summary>
        /// Uses the same DataFieldBackColor key as GridParamBackColor, so both always show the same
        /// color.
        /// </summary>
        public static Xamarin.Forms.Color GraphicBackColor
        {
            get { return GetColor("DataFieldBackColor"); }   
        }
        public static Xamarin.Forms.Color GraphicForeColor
        {
            get { return GetColor("DataFieldTextColor"); }
        }
        public static Xamarin.Forms.Color HighLightColorList
        {
            get { return GetColor("HighLightColorList"); }
        }
        public static Xamarin.Forms.Color HighLightColorButton
        {
            get { return GetColor("HighLightColorButton"); }
        }

        public static readonly Color OcpBackColor_NotSelected = Xamarin.Forms.Color.FromRgba((int)160, 160, 160, 255);
        public static readonly Color OcpForeColor_NotSelected = Xamarin.Forms.Color.FromRgba((int)209, 209, 209, 255);
        public static readonly Color OcpBackColor_Selected = Xamarin.Forms.Color.FromRgba((int)224, 255, 255, 255);
        public static readonly Color OcpForeColor_Selected = Xamarin.Forms.Color.White;

        public static void Initialize()
        {
            // Every call replaces any earlier instance with a new one.
            singleton = new AppTheme();
        }
        public static AppTheme Instance
        {
            get
            {
                if (singleton == null)
                    throw new Exception("AppTheme not initialized");
                return singleton;
            }
        }
        static AppTheme singleton = null;
        AppTheme()
        {
        }

        public static OxyColor ToOxyColor( Xamarin.Forms.Color color)
        {
            return OxyPlot.Xamarin.Forms.ExtensionMethods.ToOxyColor(color);
        }
        /// <summary>
        /// Reads the dictionary on each call, so a changed resource shows at the next get; a value
        /// under the key that is not a Color makes the cast throw.
        /// </summary>
        static Xamarin.Forms.Color GetColor(string color_key)
        {
            object color_value;
            if (Xamarin.Forms.Application.Current.Resources.TryGetValue(color_key, out color_value))
            {
                return (Xamarin.Forms.Color)color_value;
            }
            else
            {
                return Xamarin.Forms.Color.Default;
            }
        }

    }
}
