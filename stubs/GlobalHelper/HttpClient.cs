/*
 * Stand-in for the helper library's web client: a cookie-keeping browser on HttpWebRequest whose
 * calls return "" on failure and leave the error's message in LastException, form fields for GET
 * and POST data, and a way to abort every request in flight.
 * It accepts any server certificate, so that https requests through the local stand-in server
 * (stubs/youtube), which answers with a throwaway self-signed certificate, can pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;

namespace GlobalHelper.HttpClient
{
    public class WebMethods
    {
        public enum RequestType { GET, POST }

        private static readonly List<HttpWebRequest> InFlight = new List<HttpWebRequest>();

        internal static void Track(HttpWebRequest request, bool running)
        {
            lock (InFlight)
            {
                if (running)
                    InFlight.Add(request);
                else
                    InFlight.Remove(request);
            }
        }

        public static void StopAllRequests()
        {
            lock (InFlight)
            {
                foreach (var request in InFlight)
                    request.Abort();
                InFlight.Clear();
            }
        }
    }

    public class FormFieldCollection : List<KeyValuePair<string, string>>
    {
        public void Add(string name, string value)
        {
            this.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// The fields url-encoded as name=value pairs joined by &amp;.
        /// </summary>
        public string GetPostData()
        {
            return string.Join("&", this.Select(f => TextProcessing.UrlEncode(f.Key) + "=" + TextProcessing.UrlEncode(f.Value)));
        }
    }

    public class LineBasedBrowser
    {
        /// <summary>
        /// The session's cookies; browsers that share it share the session.
        /// </summary>
        public CookieContainer Cookies { get; set; } = new CookieContainer();

        /// <summary>
        /// Null means the system's default proxy.
        /// </summary>
        public IWebProxy CurrentProxy { get; set; }

        /// <summary>
        /// Sent with every request.
        /// </summary>
        public Dictionary<string, string> AdditionalHeaders { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The method of DownloadString(url) and DownloadString(url, attempts).
        /// </summary>
        public string RequestMethod { get; set; } = "GET";

        public string LastException { get; set; } = "";

        public HtmlDocument Document { get; private set; } = new HtmlDocument();

        private string _DocumentText = "";
        public string DocumentText
        {
            get { return _DocumentText; }
            set
            {
                _DocumentText = value ?? "";
                Document = new HtmlDocument();
                Document.LoadHtml(_DocumentText);
            }
        }

        /// <summary>
        /// The first element with that tag whose attribute is, or for a list of classes holds,
        /// the value; null when there is none.
        /// </summary>
        public HtmlNode FindNode(string tag, string attribute, string value)
        {
            return Document.DocumentNode.Descendants(tag)
                .FirstOrDefault(n => n.GetAttributeValue(attribute, "").Split(' ').Contains(value));
        }

        public string FormatUrl(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return url;
            return "http://" + url;
        }

        public string DownloadString(string url)
        {
            return DownloadString(url, 1);
        }

        /// <summary>
        /// Tries up to that many times, until a reply is not empty.
        /// </summary>
        public string DownloadString(string url, int attempts)
        {
            string reply = "";
            for (int i = 0; i < attempts && reply == ""; i++)
            {
                reply = Send(url, RequestMethod, null, null, 0, null);
            }
            return reply;
        }

        public string DownloadString(string url, WebMethods.RequestType type)
        {
            return Send(url, type.ToString(), null, null, 0, null);
        }

        /// <summary>
        /// POSTs postData; an empty referer sends none.
        /// </summary>
        public string DownloadString(string url, string postData, string referer)
        {
            byte[] body = Encoding.UTF8.GetBytes(postData);
            return Send(url, "POST", referer, "application/x-www-form-urlencoded", body.Length, s => s.Write(body, 0, body.Length));
        }

        /// <summary>
        /// POSTs the file's bytes as the body, counting each block sent in the progress status.
        /// </summary>
        public string FileRawUpload(string file, string url, string contentType, IProgressStatus progressCallback = null)
        {
            const int block = 64 * 1024;
            long length;
            try
            {
                length = new FileInfo(file).Length;
            }
            catch (Exception ex)
            {
                LastException = ex.Message;
                return "";
            }
            return Send(url, "POST", null, contentType, length, body =>
            {
                if (progressCallback != null)
                    progressCallback.Initialize(false, (int)(length / block) + 1);
                byte[] buffer = new byte[block];
                using (var input = File.OpenRead(file))
                {
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        body.Write(buffer, 0, read);
                        if (progressCallback != null)
                            progressCallback.ProcessedItems++;
                    }
                }
            });
        }

        private string Send(string url, string method, string referer, string contentType, long length, Action<Stream> writeBody)
        {
            HttpWebRequest request = null;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(FormatUrl(url));
                request.Method = method;
                request.CookieContainer = Cookies;
                request.UserAgent = "Mozilla/5.0";
                request.ServerCertificateValidationCallback = delegate { return true; };
                if (CurrentProxy != null)
                    request.Proxy = CurrentProxy;
                if (!string.IsNullOrEmpty(referer))
                    request.Referer = referer;
                foreach (var header in AdditionalHeaders)
                    request.Headers[header.Key] = header.Value;
                WebMethods.Track(request, true);
                if (writeBody != null)
                {
                    request.ContentType = contentType;
                    request.ContentLength = length;
                    // A large body, such as a video, is streamed rather than held in memory; a
                    // small one stays buffered, so that a redirect can send it again.
                    request.AllowWriteStreamBuffering = length < 1024 * 1024;
                    using (Stream body = request.GetRequestStream())
                        writeBody(body);
                }
                using (WebResponse response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    LastException = "";
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                LastException = ex.Message;
                return "";
            }
            finally
            {
                if (request != null)
                    WebMethods.Track(request, false);
            }
        }
    }
}
