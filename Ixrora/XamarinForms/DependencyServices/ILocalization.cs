using System.Globalization;

namespace Ixrora.SupportLib.XamarinForms.DependencyServices
{
    /// <summary>
    /// The user interface culture of the platform.
    /// </summary>
    public interface ILocalization
    {
        CultureInfo GetLocale();
        /// <summary>
        /// Sets the culture named lang (e.g. "de") and returns it.
        /// </summary>
        CultureInfo SetLocale(string lang);
    }
}
