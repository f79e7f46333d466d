/*
 * Static helper whose only method takes a title and text and returns without doing anything.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

using Ixrora.SupportLib.XamarinForms.DependencyServices;


namespace UserSoftware
{
	public static class DebugWritter
	{
		public static void DebugWritte(string title, string text)
		{
		}
	}
}
