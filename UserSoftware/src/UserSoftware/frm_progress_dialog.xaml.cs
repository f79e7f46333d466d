/*
 * Page exposing its XAML ActivityIndicator through a public field. Cancel hides the page and pops
 * it from the modal stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;


namespace UserSoftware
{
	public partial class frm_progress_dialog : ContentPage
	{
		public ActivityIndicator indicator;


		public frm_progress_dialog()
		{
			InitializeComponent();

			indicator = _indicator;
		}


		void OnCancel(object sender, EventArgs e)
		{
			this.IsVisible = false;

			Navigation.PopModalAsync();
		}
	}
}
