/*
 * Registers Strava as an upload destination, giving the base its enum value, display name and
 * icon, plus the factory methods for a new authenticator and a new uploader.
 */
using Newtonsoft.Json;

using System.Net.Http;
using Xamarin.Auth;
using Xamarin.Forms;
using OxyPlot.Axes;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using System.IO.Compression;

namespace UserSoftware
{
	public class WebUpload_strava : WebUploadBase
	{
		public WebUpload_strava()
			: base(WEB_NAME.STRAVA, "Strava", "web_strava.png", StravaProvider.GetProvider, StravaWebActivityUploader.GetUploader)
		{
		}

		public const bool STRAVA_UPLOAD_COMPRESSED = true;
	}
}
