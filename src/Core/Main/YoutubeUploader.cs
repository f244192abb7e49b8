/*
 * Uploads each queued video through a logged-in browser session by replaying the web upload page's
 * resumable-upload exchange. It scrapes tokens from the page and a client version and header name
 * from its upload script, then opens an upload session. It sends two upload-stats events and a
 * preflight OPTIONS request, streams the file, and reads the new video id from the completion
 * response. StartUploadingVideos assigns accounts in rotation and hands the items to the base
 * queue processor, which calls OnDoWork and so UploadVideo for each item. Status text flows
 * through OnNotify, and InProgress tracks the items that Stop must reset.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GlobalHelper.Controls;
using GlobalHelper.MultiThreading;
using QuaveTix.Core.Data;

#endregion

namespace QuaveTix.Core.Main
{
    public class YoutubeUploader : MultiThreadedQueueProcessor<YoutubeUploadItem>
    {
        /// <summary>
        /// Items currently inside UploadVideo: each is added at its start, removed in its finally
        /// block, and drained by Stop, all under a lock on the list, since every worker thread
        /// changes it.
        /// </summary>
        private List<YoutubeUploadItem> InProgress = new List<YoutubeUploadItem>();
        public YoutubeUploader(GlobalHelper.IProgressStatus progress) : base(progress)
        {
        }

        protected override void OnDoWork(YoutubeUploadItem Object)
        {
            // The base work runs first, then the whole upload runs within this same call.
            base.OnDoWork(Object);
            UploadVideo(Object);
        }

        public void UploadVideo(YoutubeUploadItem Video)
        {
            // Every failure, including JSON parsing or missing response fields, lands in the catch
            // below, so no exception leaves this method.
            try
            {
                lock (InProgress)
                    InProgress.Add(Video);
                YoutubeAccount Account = Video.Account;
                if (Video.StatusNotification != null)
                    Video.StatusNotification.IsBusy = true;

                OnNotify(Video, "Logging in to Youtube Account...");
                var browser = YouTubeUtility.LogInBrowser(Account);
                OnNotify(Video, "Loading upload page...");
                string PageSource = browser.DownloadString("http://www.youtube.com/upload");
                // An empty download result is treated as a failed page load.
                if (PageSource == "")
                    throw new Exception("Error in loading upload page");

                // The unchanged page text is kept because the Uploader parameters are later
                // extracted from it.
                string orgPageSource = PageSource;
                browser.DocumentText = PageSource;

                string js = "";
                // These defaults are used when the upload script is not found or does not contain
                // the values.
                string clientVersion = "51164231";
                string headerName = "X-GUploader-No-308";

                // The script tag with class "upload" points to the uploader script. Its src may be
                // protocol-relative ("//host/path"), so the leading slashes are stripped before
                // downloading.
                var m = browser.FindNode("script", "class", "upload");
                if (m != null)
                {
                    //Extract Upload Param
                    OnNotify(Video, "Loading upload scripts...");
                    js = m.GetAttributeValue("src", "");
                    if (js.StartsWith("//"))
                        js = js.Substring(2);
                    js = browser.DownloadString(js);
                    // Takes the text after "clientversion=" up to the next ";" with quotes
                    // removed; for example clientversion="123"; gives 123. An empty result keeps
                    // the default.
                    var value = GlobalHelper.TextHelper.GetTextBetweenDelimiters(js, "clientversion=", ";").Replace("\"", "").Trim();
                    if (value.Trim() != "")
                        clientVersion = value;

                    // The header name is found case-insensitively and cut at the next comma, with
                    // quotes and spaces trimmed. For example "X-GUploader-No-308", yields
                    // X-GUploader-No-308.
                    var index = js.ToLower().IndexOf("X-GUploader-No".ToLower());
                    if (index != -1)
                    {
                        var text = js.Substring(index);

                        index = text.IndexOf(",");
                        if (index != -1)
                            headerName = text.Remove(index).Replace("\"", "").Trim();
                    }
                }
                string param = GlobalHelper.TextHelper.GetTextBetweenDelimiters(orgPageSource, "yt.www.upload.Uploader(", ");");
                JObject response = JObject.Parse(param);

                string UserToken = (string)response["userToken"];
                string PageId = (string)response["sessionId"];
                string delegatedSessionId = (string)response["delegatedSessionId"];



                //Categories
                string category = "24";
                // The category code keeps its default unless a category name is given and its
                // trimmed form is a key in YoutubeCategories.Categories.
                if (!string.IsNullOrEmpty(Video.Category))
                    if (YoutubeCategories.Categories.ContainsKey(Video.Category.Trim()) == true)
                        category = YoutubeCategories.Categories[Video.Category.Trim()];

                FileInfo file = new FileInfo(Video.VideoFile);
                string json = "";
                // The pageid field is added only when a delegated session id exists; its leading
                // comma lets it be spliced into the field list below.
                if (!string.IsNullOrEmpty(delegatedSessionId))
                    json = ",{\"inlined\":{\"name\":\"pageid\",\"content\":\"" + delegatedSessionId + "\",\"contentType\":\"text/plain\"}}";

                // The session request is built by string concatenation. File name and size
                // describe the external field that is sent later, while title, description and
                // category are inlined as form fields, title and description as escaped JSON
                // strings, and privacy is always public.
                string header = @"{""protocolVersion"":""0.8"",""createSessionRequest"":{""fields"":[{""external"":{""name"":""file"",""filename"":""" + file.Name + @""",""put"":{},""size"":" + file.Length + @"}},{""inlined"":{""name"":""return_address"",""content"":""www.youtube.com"",""contentType"":""text/plain""}},{""inlined"":{""name"":""user_token"",""content"":""" + UserToken + @""",""contentType"":""text/plain""}},{""inlined"":{""name"":""action_postvideo"",""content"":""1"",""contentType"":""text/plain""}},{""inlined"":{""name"":""upload_feedback"",""content"":""1"",""contentType"":""text/plain""}},{""inlined"":{""name"":""parent_video_id"",""content"":"""",""contentType"":""text/plain""}},{""inlined"":{""name"":""uploader_type"",""content"":""Web_XHR"",""contentType"":""text/plain""}},{""inlined"":{""name"":""frontend_id"",""content"":""web_upload:" + PageId + @"/0"",""contentType"":""text/plain""}}" + json + @",{""inlined"":{""name"":""field_privacy"",""content"":""public"",""contentType"":""text/plain""}},{""inlined"":{""name"":""field_myvideo_title"",""content"":" + JsonConvert.ToString(Video.Title) + @",""contentType"":""text/plain""}},{""inlined"":{""name"":""field_myvideo_descr"",""content"":" + JsonConvert.ToString(Video.Description) + @",""contentType"":""text/plain""}},{""inlined"":{""name"":""field_myvideo_categories"",""content"":""" + category + @""",""contentType"":""text/plain""}},{""inlined"":{""name"":""allow_public_stats"",""content"":""yes"",""contentType"":""text/plain""}}]}}";

                browser.AdditionalHeaders.Add("X-GUploader-Client-Info", "mechanism=scotty xhr resumable; clientVersion=" + clientVersion);

                OnNotify(Video, "Starting Upload...");
                // Posting this JSON opens the upload session; the response must itself be JSON
                // holding sessionStatus.
                PageSource = browser.DownloadString("http://www.youtube.com/upload/rupio?authuser=0", header, "");

                var ress = JObject.Parse(PageSource);

                // The client-info header is dropped, and no-cache headers are kept for the
                // remaining requests.
                browser.AdditionalHeaders.Clear();
                browser.AdditionalHeaders.Add("Cache-Control", "no-cache");
                browser.AdditionalHeaders.Add("Pragma", "no-cache");


                // The upload id tags the stats events that follow. The first external field
                // transfer's cross_domain_url is both the preflight target and the destination of
                // the file.
                var upload_id = (string)ress["sessionStatus"]["upload_id"];
                var putInfo = ((JArray)ress["sessionStatus"]["externalFieldTransfers"])[0];
                var cross_domain_url = (string)putInfo["putInfo"]["cross_domain_url"];
                var cross_domain_url2 = (string)putInfo["putInfo"]["url"];


                // The "select" and then "start" events are each stamped with the current time from
                // DateTimeAjax and posted in this order. Their responses are not checked.
                header = @"{""upload_events"":[{""upload_id"":""" + upload_id + @""",""events"":[{""time"":" + GlobalHelper.DateTimeAjax.GetCurrentAjaxTime() + @",""type"":""select""}],""client_version"":""" + clientVersion + @"""}]}";

                OnNotify(Video, "Initializing Upload (1/3)...");
                PageSource = browser.DownloadString("https://clients2.google.com/uploadstats", header, "");

                OnNotify(Video, "Initializing Upload (2/3)...");
                header = @"{""upload_events"":[{""upload_id"":""" + upload_id + @""",""events"":[{""time"":" + GlobalHelper.DateTimeAjax.GetCurrentAjaxTime() + @",""type"":""start""}],""client_version"":""" + clientVersion + @"""}]}";
                PageSource = browser.DownloadString("https://clients2.google.com/uploadstats", header, "");

                //////use option
                browser.RequestMethod = "OPTIONS";
                browser.AdditionalHeaders.Add("Access-Control-Request-Method", "POST");
                browser.AdditionalHeaders.Add("Access-Control-Request-Headers", "content-type," + headerName.ToLower() + ",x-http-method-override");
                OnNotify(Video, "Initializing Upload (3/3)...");
                browser.DownloadString(cross_domain_url);

                // The preflight headers are cleared and the method reset before the real transfer,
                // which asks for PUT through X-HTTP-Method-Override.
                browser.AdditionalHeaders.Clear();

                browser.RequestMethod = "GET";
                browser.AdditionalHeaders.Add(headerName, "yes");
                browser.AdditionalHeaders.Add("X-HTTP-Method-Override", "PUT");
                browser.AdditionalHeaders.Add("Origin","http://www.youtube.com");

                OnNotify(Video, "Uploading Video...");
                // The inherited ProgressStatus is passed as the callback that receives progress
                // during the file transfer.
                PageSource = browser.FileRawUpload(Video.VideoFile, cross_domain_url, "application/octet-stream",
                    progressCallback:ProgressStatus);

                // An empty response means the transfer failed; LastException supplies the
                // browser's error text.
                if (PageSource == "")
                    throw new Exception("Error in uploading the video: " + browser.LastException);

                // The response must contain "completed" (case-insensitive) before it is parsed as
                // JSON for the video id.
                if (PageSource.ToLower().Contains("COMPLETED".ToLower()) == false)
                    throw new Exception("Error in uploading video");

                JObject uploadResponse = JObject.Parse(PageSource);
                // A missing level anywhere along this path throws and is caught below. A missing
                // video_id alone yields null, which leaves VideoUrl unset and shows no success
                // message.
                var video_id = (string)uploadResponse["sessionStatus"]["additionalInfo"]["uploader_service.GoogleRupioAdditionalInfo"]["completionInfo"]["customerSpecificInfo"]["video_id"];

                if (video_id != null)
                {
                    Video.VideoUrl = "http://www.youtube.com/watch?v=" + video_id;
                    OnNotify(Video, "Video was uploaded successfully");
                }
            }
            catch (Exception ex)
            {
                // Only Status receives the error message; the status control keeps the last step's
                // text.
                Video.Status = ex.Message;
            }
            finally
            {
                // Runs on both success and failure, so the busy indicator is cleared and the item
                // leaves InProgress.
                if (Video.StatusNotification != null)
                    Video.StatusNotification.IsBusy = false;

                lock (InProgress)
                    if (InProgress.Contains(Video) == true)
                        InProgress.Remove(Video);
            }
        }

        /// <summary>
        /// Sends one message to the item's status control when present, to the item's Status, and
        /// to the base processor's OnNotify.
        /// </summary>
        private void OnNotify(YoutubeUploadItem Video, string p)
        {
            if (Video.StatusNotification != null)
                Video.StatusNotification.StatusText = p;
            Video.Status = p;
            OnNotify(p);
        }

        /// <summary>
        /// Throws if processing is already running, and every item gets a status control. Accounts
        /// are assigned in rotation: with 2 accounts and 5 items, the items receive accounts 0, 1,
        /// 0, 1, 0. With no accounts, ElementAt throws.
        /// </summary>
        public void StartUploadingVideos(IEnumerable<YoutubeAccount> Accounts, IEnumerable<YoutubeUploadItem> items, int MaxThreads = 1)
        {
            if (Running == true)
                throw new Exception("Please wait while uploading is running");

            int index = 0;

            foreach (var item in items)
            {
                // Wraps back to the first account once every account has been used.
                if (index >= Accounts.Count())
                    index = 0;

                item.Account = Accounts.ElementAt(index);

                index++;
                if (item.StatusNotification == null)
                    item.StatusNotification = new StatusNotificationControl();
            }
            base.StartProcessing(items, MaxThreads);

        }

        /// <summary>
        /// Stops the base processor, then resets the busy flag of each item in InProgress and
        /// removes it. Any exception raised while stopping is ignored.
        /// </summary>
        public void Stop()
        {
            try
            {
                base.Stop();
                lock (InProgress)
                {
                    while (InProgress.Count > 0)
                    {
                        if (InProgress[0].StatusNotification != null)
                            InProgress[0].StatusNotification.IsBusy = false;
                        InProgress.RemoveAt(0);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
