// Stands in for Rg.Plugins.Popup's PopupNavigation: popups are pushed and popped as modal pages of the application's main page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> s_popup_stack = new List<PopupPage>();

        /// <summary>
        /// The popups shown, the top one last.
        /// </summary>
        public static IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (s_popup_stack) return s_popup_stack.ToArray(); }
        }

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (s_popup_stack)
                s_popup_stack.Add(page);
            return Application.Current.MainPage.Navigation.PushModalAsync(page, animate);
        }

        /// <summary>
        /// Closes the top popup.
        /// </summary>
        public static Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (s_popup_stack)
            {
                if (s_popup_stack.Count == 0)
                    throw new InvalidOperationException("No popup is shown");
                page = s_popup_stack[s_popup_stack.Count - 1];
            }
            return RemovePageAsync(page, animate);
        }

        public static async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            lock (s_popup_stack)
            {
                // A page that was never pushed, or was already removed, is silently ignored here,
                // where the library throws InvalidOperationException.
                if (!s_popup_stack.Remove(page))
                    return;
            }
            INavigation navigation = Application.Current.MainPage.Navigation;
            // A popup with another modal page above it leaves the list but stays on screen, unlike
            // in the library.
            if (navigation.ModalStack.Count > 0 && navigation.ModalStack[navigation.ModalStack.Count - 1] == page)
                await navigation.PopModalAsync(animate);
        }
    }
}
