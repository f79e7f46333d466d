using Newtonsoft.Json;

namespace UserSoftware
{
    /// <summary>
    /// Reply to a Strava upload. Its "error" is a message (null when the upload was taken).
    /// </summary>
    public class StravaUploadResponse : UploadResponse
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("external_id")]
        public string ExternalId { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("activity_id")]
        public long? ActivityId { get; set; }
    }
}
