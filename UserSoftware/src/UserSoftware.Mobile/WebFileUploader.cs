using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UserSoftware
{
    /// <summary>
    /// Uploads a ride file to a web service with one POST: a multipart form (the file plus
    /// GetParams), or the body that NonMultipartContent builds. The reply goes to Unmarshal.
    /// </summary>
    public abstract class WebFileUploader
    {
        private string m_url;
        private bool m_token_in_header;
        private bool m_multipart;

        /// <param name="url">Address the file is posted to</param>
        /// <param name="accessToken">The user's OAuth token</param>
        /// <param name="compressed">The file is sent gzipped</param>
        /// <param name="token_in_header">The token goes in an Authorization: Bearer header (else in the access_token parameter)</param>
        /// <param name="multipart">The file is sent as a multipart form</param>
        protected WebFileUploader(string url, string accessToken, bool compressed, bool token_in_header, bool multipart)
        {
            m_url = CGlobal.WebServiceAddress(url);
            AccessToken = accessToken;
            Compressed = compressed;
            m_token_in_header = token_in_header;
            m_multipart = multipart;
        }

        /// <summary> The token is set later through AccessToken </summary>
        protected WebFileUploader(string url, bool compressed, bool token_in_header, bool multipart)
            : this(url, null, compressed, token_in_header, multipart)
        {
        }

        public string AccessToken { get; set; }

        protected bool Compressed { get; private set; }

        /// <summary> Form fields of a multipart upload, query parameters otherwise </summary>
        protected List<KeyValuePair<string, string>> GetParams { get; } = new List<KeyValuePair<string, string>>();

        public virtual async Task<UploadResponse> Upload(string fileName, string filePath, byte[] file = null)
        {
            return UploadPostProcess(fileName, filePath, file);
        }

        /// <summary> Reads the service's reply </summary>
        public abstract UploadResponse Unmarshal(string json);

        protected virtual void ConfigureHttpClient(HttpClient client)
        {
        }

        /// <summary> Body of an upload that is not multipart </summary>
        protected virtual HttpContent NonMultipartContent()
        {
            return null;
        }

        /// <summary>
        /// Posts the file (read from filePath when file is null) and returns the reply; a reply
        /// with an HTTP error status is a failed upload.
        /// </summary>
        protected UploadResponse UploadPostProcess(string fileName, string filePath, byte[] file)
        {
            var parameters = GetParams.ToList();
            if (!m_token_in_header)
            {
                parameters.Add(new KeyValuePair<string, string>("access_token", AccessToken));
            }

            using (HttpClient client = new HttpClient())
            {
                if (m_token_in_header)
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
                }
                ConfigureHttpClient(client);

                string url = m_url;
                HttpContent content;
                if (m_multipart)
                {
                    if (file == null)
                        file = ReadBytesFile(filePath);
                    string name = fileName;
                    if (Compressed)
                    {
                        file = GZipCompress(file);
                        name += ".gz";
                    }
                    var form = new MultipartFormDataContent();
                    foreach (var parameter in parameters)
                        form.Add(new StringContent(parameter.Value), parameter.Key);
                    form.Add(new ByteArrayContent(file), "file", name);
                    content = form;
                }
                else
                {
                    content = NonMultipartContent();
                    if (parameters.Count > 0)
                        url += "?" + string.Join("&", parameters.Select(x => WebUtility.UrlEncode(x.Key) + "=" + WebUtility.UrlEncode(x.Value)));
                }

                HttpResponseMessage response = client.PostAsync(url, content).Result;
                string reply = response.Content.ReadAsStringAsync().Result;
                UploadResponse upload_response = Unmarshal(reply);
                if (!response.IsSuccessStatusCode && !upload_response.Response_Error)
                {
                    UploadResponse.Failed(((int)response.StatusCode).ToString() + " " + response.ReasonPhrase, upload_response);
                }
                return upload_response;
            }
        }

        protected byte[] GZipCompress(byte[] data)
        {
            using (var compressed = new MemoryStream())
            {
                using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return compressed.ToArray();
            }
        }

        protected byte[] ReadBytesFile(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }
    }
}
