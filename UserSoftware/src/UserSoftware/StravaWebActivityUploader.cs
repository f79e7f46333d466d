/*
 * Uploads FIT activity files to the Strava uploads API and turns the reply into an UploadResponse.
 * Upload adds the query parameters, lets the base post the file, then copies any error text into
 * the shared error fields; Unmarshal parses the reply body.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UserSoftware
{
	public class StravaWebActivityUploader : WebFileUploader
	{
		public StravaWebActivityUploader(string accessToken, bool compressed) : 
			base("https://www.strava.com/api/v3/uploads", accessToken, compressed, true, true)
		{

		}

		public StravaWebActivityUploader(bool compressed) :
			base("https://www.strava.com/api/v3/uploads", compressed, true, true)
		{

		}

		public static StravaWebActivityUploader GetUploader()
		{
			return new StravaWebActivityUploader(true);
		}

		public override async Task<UploadResponse> Upload(string fileName, string filePath, byte[] file = null)
		{
			// Every upload is tagged as a ride. data_type tells the server whether the file is
			// gzipped, using fit.gz when Compressed is true.
			GetParams.Add(new KeyValuePair<string, string>("activity_type", "ride"));
			if (Compressed)
				GetParams.Add(new KeyValuePair<string, string>("data_type", "fit.gz"));
			else
				GetParams.Add(new KeyValuePair<string, string>("data_type", "fit"));

			StravaUploadResponse r = (StravaUploadResponse)UploadPostProcess(fileName, filePath, file);
			// A reply can deserialize fine yet carry an error field; copying it lets callers see
			// it through Response_Error.
			if(r.Error != null)
			{
				r.Response_Error_Description = r.Error;
				r.Response_Error = true;
			}
			return r;
		}

		public override UploadResponse Unmarshal(string json)
		{
			try
			{
				// Checked case-insensitively before parsing, so a body containing Bad Request
				// fails without deserialization.
				if(json.ToLower().Contains("bad request"))
				{
					return UploadResponse.Failed("There was an error", new StravaUploadResponse());
				}
				return UploadResponse.Success(Unmarshaller<StravaUploadResponse>.Unmarshal(json));
			}
			catch (Exception e)
			{
				// Also reached through the ArgumentException that Unmarshaller throws for an empty
				// body.
				return UploadResponse.Failed("Bad server format response. " + e.Message, new StravaUploadResponse());
			}
		}
	}
}
