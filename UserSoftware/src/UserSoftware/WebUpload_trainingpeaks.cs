/*
 * Registers Training Peaks as an upload destination and holds the settings its factories read: the
 * sandbox flag, the string passed as the uploader's UploadClient value, and whether uploads are
 * gzipped.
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
	public class WebUpload_trainingpeaks : WebUploadBase
	{
		public WebUpload_trainingpeaks()
			: base(WEB_NAME.TRAININGPEAKS, "Training Peaks", "web_tp.png", TrainingPeaksProvider.GetProvider, TrainingPeaksWebActivityUploader.GetUploader)
		{
		}

		/// <summary>
		/// False makes both the provider and the uploader use the production hosts.
		/// </summary>
		public const bool TRAINING_PEAKS_SANDBOX = false;
		public const string TRAINING_PEAKS_ACCESS_TOKEN = "YOUR_TRAININGPEAKS_CLIENT_ID";
		public const bool TRAINING_PEAKS_UPLOAD_COMPRESSED = true;
	}
}
