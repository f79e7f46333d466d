// Stands in for OxyPlot.Xamarin.Forms' colour conversion.
namespace OxyPlot.Xamarin.Forms
{
    public static class ExtensionMethods
    {
        public static OxyColor ToOxyColor(this global::Xamarin.Forms.Color color)
        {
            return color == global::Xamarin.Forms.Color.Default
                ? OxyColors.Automatic
                : OxyColor.FromArgb((byte)(color.A * 255), (byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255));
        }
    }
}
