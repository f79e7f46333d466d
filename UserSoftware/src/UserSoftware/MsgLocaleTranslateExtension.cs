/*
 * Acts as a XAML markup extension whose Text is a resource key, looked up in the embedded
 * "UserSoftware.MsgLocale" resources for the culture taken once from the ILocalization dependency
 * service when the extension is built. ProvideValue returns the translated string, the key itself
 * when no entry exists, or an empty string when no key is set.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixrora.SupportLib.XamarinForms.DependencyServices;

namespace UserSoftware
{
    [ContentProperty("Text")]
    public class MsgLocaleTranslateExtension : IMarkupExtension
    {
        readonly CultureInfo ci;

        const string ResourceId = "UserSoftware.MsgLocale";

        public MsgLocaleTranslateExtension()
        {
            ILocalization localization = DependencyService.Get<ILocalization>(DependencyFetchTarget.GlobalInstance);

            ci = localization.GetLocale();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            string translation = null;

            // A new ResourceManager is built on every call, so each translated XAML attribute does
            // its own lookup.
            ResourceManager resmgr = new ResourceManager(ResourceId, typeof(MsgLocaleTranslateExtension).GetTypeInfo().Assembly);

            translation = resmgr.GetString(Text, ci);

            // A missing resource entry gives null, so the raw key is shown rather than nothing.
            if (translation == null)
            {
                translation = Text;
            }

            return translation;
        }
    }
}
