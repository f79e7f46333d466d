// Stands in for the two web services that rides are shared with: their token refresh and deauthorize calls and their file uploads (a multipart form, or JSON with the file in base64), served on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebUploadServer
{
    /// <summary>
    /// A local HTTP server. The app asks it for http://127.0.0.1:port/host/path where the service's
    /// own address is https://host/path. An uploaded file is stored as Folder/host/id_name.
    /// </summary>
    public class UploadServer : IDisposable
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591); // one char per byte

        readonly HttpListener m_listener = new HttpListener();
        int m_last_id;

        public UploadServer(string folder)
        {
            Folder = folder;
            var port_finder = new TcpListener(IPAddress.Loopback, 0);
            port_finder.Start();
            int port = ((IPEndPoint)port_finder.LocalEndpoint).Port;
            port_finder.Stop();

            BaseAddress = "http://127.0.0.1:" + port + "/";
            m_listener.Prefixes.Add(BaseAddress);
            m_listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "UploadServer" }.Start();
        }

        public string BaseAddress { get; private set; }
        public string Folder { get; private set; }

        public void Dispose()
        {
            m_listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    Reply(context.Response, 500, "text/plain", ex.Message);
                }
            }
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string content_type = request.ContentType ?? "";
            byte[] body;
            using (var ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string token = (request.Headers["Authorization"] ?? "").Replace("Bearer", "").Trim();

            // Any non-empty bearer token is accepted here, while a real service refuses tokens it
            // did not issue or that have expired. Only POST is served, so a GET, such as one that
            // asks after an upload's status, gets 404 in this stub.
            if (request.HttpMethod != "POST")
                Reply(response, 404, "text/plain", "Not found");
            else if (path.EndsWith("/token"))
                AnswerToken(response, Encoding.UTF8.GetString(body));
            else if (token == "")
                Reply(response, 401, "application/json", Json(new { message = "Authorization Error", errors = new[] { new { resource = "Athlete", field = "access_token", code = "invalid" } } }));
            else if (path.EndsWith("/deauthorize"))
                Reply(response, 200, "application/json", Json(new { access_token = token }));
            else if (content_type.StartsWith("multipart/form-data"))
                AnswerMultipartUpload(response, path, content_type, body);
            else if (content_type.StartsWith("application/json"))
                AnswerJsonUpload(response, path, body);
            else
                Reply(response, 404, "text/plain", "Not found");
        }

        /// <summary> A refresh_token grant gets a new access token for six hours </summary>
        void AnswerToken(HttpListenerResponse response, string form)
        {
            var fields = form.Split('&').Select(x => x.Split(new[] { '=' }, 2))
                .ToDictionary(x => WebUtility.UrlDecode(x[0]), x => x.Length > 1 ? WebUtility.UrlDecode(x[1]) : "");
            string grant_type, refresh_token;
            // Only grant_type and a non-empty refresh_token are checked. No client credentials are
            // looked at, and any refresh token gets a fresh access token, unlike a real OAuth 2.0
            // token endpoint, which rejects refresh tokens it never issued.
            if (!fields.TryGetValue("grant_type", out grant_type) || grant_type != "refresh_token"
                || !fields.TryGetValue("refresh_token", out refresh_token) || refresh_token == "")
            {
                Reply(response, 400, "application/json", Json(new { error = "invalid_request", error_description = "refresh_token grant expected" }));
                return;
            }
            Reply(response, 200, "application/json", Json(new { token_type = "Bearer", access_token = Guid.NewGuid().ToString("N"), expires_in = 21600, refresh_token }));
        }

        /// <summary> The form's "file" part holds the file, gzipped when "data_type" ends in .gz </summary>
        void AnswerMultipartUpload(HttpListenerResponse response, string path, string content_type, byte[] body)
        {
            string boundary = content_type.Substring(content_type.IndexOf("boundary=") + "boundary=".Length).Trim('"');
            var fields = new Dictionary<string, string>();
            string file_name = null;
            byte[] file = null;
            foreach (string part in ("\r\n" + Latin1.GetString(body)).Split(new[] { "\r\n--" + boundary }, StringSplitOptions.None))
            {
                int end_headers = part.IndexOf("\r\n\r\n");
                Match name = Regex.Match(part, @";\s*name=""?([^"";\r\n]+)");
                if (end_headers < 0 || !name.Success)
                    continue;
                string content = part.Substring(end_headers + 4);
                Match filename = Regex.Match(part.Substring(0, end_headers), @";\s*filename=""?([^"";\r\n]+)");
                if (name.Groups[1].Value == "file" && filename.Success)
                {
                    file_name = filename.Groups[1].Value;
                    file = Latin1.GetBytes(content);
                }
                else
                    fields[name.Groups[1].Value] = Encoding.UTF8.GetString(Latin1.GetBytes(content));
            }

            string data_type;
            fields.TryGetValue("data_type", out data_type);
            int id = 0;
            string error = file == null ? "file part missing" : Store(path, file_name, file, data_type != null && data_type.EndsWith(".gz"), out id);
            if (error != null)
            {
                Reply(response, 400, "application/json", Json(new { message = "Bad Request", errors = new[] { new { resource = "Upload", field = "file", code = error } } }));
                return;
            }
            Reply(response, 201, "application/json", Json(new { id, id_str = id.ToString(), external_id = file_name, error = (string)null, status = "Your activity is still being processed.", activity_id = (long?)null }));
        }

        /// <summary> The body's "Data" is the file in base64, gzipped when "Filename" ends in .gz </summary>
        void AnswerJsonUpload(HttpListenerResponse response, string path, byte[] body)
        {
            string error;
            int id = 0;
            try
            {
                JObject upload = JObject.Parse(Encoding.UTF8.GetString(body));
                string file_name = (string)upload["Filename"];
                byte[] file = Convert.FromBase64String((string)upload["Data"] ?? "");
                error = file_name == null ? "Filename missing" : Store(path, file_name, file, file_name.EndsWith(".gz"), out id);
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidCastException)
            {
                error = ex.Message;
            }
            if (error != null)
            {
                Reply(response, 400, "text/html", "<html><title>Bad Request</title><body>" + WebUtility.HtmlEncode(error) + "</body></html>");
                return;
            }
            Reply(response, 200, "application/json", Json(new[] { new { Id = id, WorkoutDay = DateTime.Today.ToString("yyyy-MM-ddT00:00:00") } }));
        }

        /// <summary> Stores a FIT file under the service's host; returns why it is refused, or null </summary>
        string Store(string path, string file_name, byte[] file, bool gzipped, out int id)
        {
            id = 0;
            try
            {
                if (gzipped)
                {
                    using (var gzip = new GZipStream(new MemoryStream(file), CompressionMode.Decompress))
                    using (var ms = new MemoryStream())
                    {
                        gzip.CopyTo(ms);
                        file = ms.ToArray();
                    }
                    file_name = Path.GetFileNameWithoutExtension(file_name);
                }
            }
            catch (InvalidDataException)
            {
                return "not gzip data";
            }
            // A FIT file: header size, protocol and profile versions, data size, ".FIT"
            if (file.Length < 12 || Latin1.GetString(file, 8, 4) != ".FIT")
                return "not a FIT file";

            string folder = Path.Combine(Folder, path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)[0]);
            Directory.CreateDirectory(folder);
            id = Interlocked.Increment(ref m_last_id);
            File.WriteAllBytes(Path.Combine(folder, id + "_" + Path.GetFileName(file_name)), file);
            return null;
        }

        static string Json(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        static void Reply(HttpListenerResponse response, int status, string content_type, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = content_type + "; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }
    }
}
