/*
 * Splash page showing the app name with its major.minor version and the logo. On appearing it
 * waits 2.5 s on the main thread and then calls RestartNavigation.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Ixrora.SupportLib.XamarinForms.DependencyServices;


namespace UserSoftware
{
	public partial class frm_splash : ContentPage
	{
		public frm_splash()
		{
			InitializeComponent();

			var app_info = CGlobal.GetAppAssembly();

			// Name and version sit on two lines, for example version 3.7 shows as "3.7".
			lbl_software_id.Text = CGlobal.AppName() + Environment.NewLine + app_info.VersionMajor.ToString() + "." + app_info.VersionMinor.ToString();

			Background.IsVisible = false;
			img_logo.IsVisible   = true;
		}

	    protected override async void OnAppearing()
		{
			base.OnAppearing();

            Device.BeginInvokeOnMainThread
		    (
			    async () =>
				{
					await Task.Delay(2500);

			        Program.Instance.RestartNavigation();
			    }
			);
	    }
    }
}
