/*
 * Uploads activity files to the Training Peaks file API as a JSON body instead of multipart form
 * data. Upload stores the name, path and bytes in fields so the NonMultipartContent override,
 * which takes no arguments, can build the request from them. Unmarshal then parses the reply,
 * which may be an HTML error page.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UserSoftware
{
	public class TrainingPeaksWebActivityUploader : WebFileUploader
	{

		/// <summary>
		/// Set by Upload and read by NonMultipartContent; they hold the latest upload's values.
		/// </summary>
		string FileName;
		string FilePath;
		byte[] fileee;

		private string UploadClient;

		public TrainingPeaksWebActivityUploader(string accessToken, string uploadClient, bool sandbox, bool compressed) : 
			base(sandbox ? "https://api.sandbox.trainingpeaks.com/v1/file" : "https://api.trainingpeaks.com/v1/file", accessToken, compressed, true, false)
		{
			UploadClient = uploadClient;
		}

		public TrainingPeaksWebActivityUploader(string uploadClient, bool sandbox, bool compressed) :
			base(sandbox ? "https://api.sandbox.trainingpeaks.com/v1/file" : "https://api.trainingpeaks.com/v1/file", compressed, true, false)
		{
			UploadClient = uploadClient;
		}

		public static TrainingPeaksWebActivityUploader GetUploader()
		{
			return new TrainingPeaksWebActivityUploader(WebUpload_trainingpeaks.TRAINING_PEAKS_ACCESS_TOKEN, WebUpload_trainingpeaks.TRAINING_PEAKS_SANDBOX, WebUpload_trainingpeaks.TRAINING_PEAKS_UPLOAD_COMPRESSED);
		}

		public override UploadResponse Unmarshal(string json)
		{
			// For an HTML page the text between the title tags becomes the error. Splitting
			// <html><title>Bad Token</title> on "title" gives >Bad Token</ as s[1], and dropping
			// its first character and last two leaves Bad Token.
			if (json.StartsWith("<html>"))
			{
				string[] s = json.Split(new string[] { "title" }, StringSplitOptions.None);
				string inside = s[1];
				return UploadResponse.Failed(inside.Substring(1, inside.Length-3), new TrainingPeaksUploadResponse());
			}
			try
			{
				// The outer characters are removed before parsing, so a body like [{"Id":5}] is
				// read as the single object {"Id":5}.
				return UploadResponse.Success(Unmarshaller<TrainingPeaksUploadResponse>.Unmarshal(json.Substring(1, json.Length-2)));
			}
			catch (Exception e)
			{
				return UploadResponse.Failed("Bad server format response. " + e.Message, new TrainingPeaksUploadResponse());
			}
		}

		public override async Task<UploadResponse> Upload(string fileName, string filePath, byte[] file = null)
		{
			FilePath = filePath;
			FileName = fileName;
			fileee = file;

			return (TrainingPeaksUploadResponse)UploadPostProcess(fileName, filePath, file);
		}

		protected override void ConfigureHttpClient(HttpClient c)
		{
			c.DefaultRequestHeaders.Add("Accept", "application/json");
		}

		protected override HttpContent NonMultipartContent()
		{
			// Bytes passed to Upload take priority; only when none were given is the file read
			// from FilePath.
			if (fileee == null)
				fileee = ReadBytesFile(FilePath);
			if (Compressed)
				fileee = GZipCompress(fileee);
			// The JSON is built by hand. When compressed, the filename gains .gz, so ride.fit is
			// sent as ride.fit.gz with the gzipped bytes in Base64.
			return new StringContent("{"
				+ "\"UploadClient\":\"" + UploadClient
				+ "\",\"Filename\":\"" + FileName + (Compressed ? ".gz" : "")
				+ "\",\"Data\":\"" + Convert.ToBase64String(fileee)
				+ "\"}", Encoding.UTF8, "application/json");
		}

	}
}
