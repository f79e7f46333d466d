// Stands in for Rg.Plugins.Popup's PopupPage: a ContentPage shown as a modal page on top of the app.
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// Called when the user taps outside the popup; true closes the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return true;
        }

        /// <summary>
        /// A tap outside the popup, as the platform reports it.
        /// </summary>
        public void SendBackgroundClick()
        {
            if (OnBackgroundClicked())
                PopupNavigation.RemovePageAsync(this, false);
        }
    }
}
