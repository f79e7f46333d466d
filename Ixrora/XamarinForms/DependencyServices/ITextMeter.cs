using Xamarin.Forms;

namespace Ixrora.SupportLib.XamarinForms.DependencyServices
{
    /// <summary>
    /// Measures the size that text takes on screen, wrapped at width.
    /// </summary>
    public interface ITextMeter
    {
        Size MeasureTextSize(string text, double width, double fontSize);
    }
}
