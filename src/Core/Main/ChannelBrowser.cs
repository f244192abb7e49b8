/*
 * Loads a channel's upload feed one page at a time and exposes the current page through Results.
 * FindFirst downloads the first page of the JSON feed for the given user name, parses its entries
 * through YoutubeHelper and stores the feed's "next" link in nextUrl. FindNext then follows that
 * link to replace Results with the next page. The two methods share only nextUrl, so FindFirst
 * must run before FindNext can return anything. Every failure is shown to the user in a message
 * box and reported to the caller as false.
 */
using System;
using System.Windows.Threading;
using GlobalHelper;
using GlobalHelper.HttpClient;
using System.Security.Cryptography;
using QuaveTix.Core.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuaveTix.Core.Main
{
    [Serializable]
    public class ChannelBrowser : INotifyPropertyChanged
    {
        /// <summary>
        /// Assigning this public field directly skips the PropertyChanged notification that the
        /// Results setter raises.
        /// </summary>
        public YoutubeSearchResults _Results;

        /// <summary>
        /// Empty means there is no further page; FindFirst resets it and the link scan sets it.
        /// </summary>
        private string nextUrl = "";

        public YoutubeSearchResults Results
        {
            get { return _Results; }
            set
            {
                _Results = value;
                this.OnPropertyChanged("Results");
            }
        }

        /// <summary>
        /// Returns true only when the first page parses and holds at least one entry.
        /// </summary>
        public bool FindFirst(string ChannelName)
        {
            try
            {
                LineBasedBrowser _MyHttpClient = new LineBasedBrowser();
                // Cleared before the download, so if any later step throws, FindNext reports that
                // there are no more results.
                nextUrl = "";
                string strData = _MyHttpClient.DownloadString("http://gdata.youtube.com/feeds/api/users/" + ChannelName + "/uploads?orderby=updated&alt=json", GlobalHelper.HttpClient.WebMethods.RequestType.GET);

                // An empty body counts as a failed load; the thrown message reaches the user
                // through the outer catch.
                if (strData == "")
                {
                    throw (new Exception("Error in loading feed. This may be due to wrong Channel name, Bad Proxy or some network problem"));
                }
                Newtonsoft.Json.Linq.JObject root = Newtonsoft.Json.Linq.JObject.Parse(strData);

                Newtonsoft.Json.Linq.JToken items = root["feed"]["entry"];

                YoutubeHelper yh = new YoutubeHelper();

                // Clearing Results first means a swallowed parse failure leaves it null, which
                // triggers the "No Search Results" error instead of leaving the previous channel's
                // entries in place.
                this.Results = null;
                try
                {
                    this.Results = yh.ParseJArray((Newtonsoft.Json.Linq.JArray)items);
                }
                catch { }

                if (this.Results == null)
                {
                    throw (new Exception("No Search Results Found, This may be due to wrong Channel name."));
                }
                // Any error here leaves nextUrl empty, which ends paging. If several links have
                // rel "next", the last one wins.
                try
                {
                    Newtonsoft.Json.Linq.JToken links = root["feed"]["link"];
                    foreach (Newtonsoft.Json.Linq.JToken link in links)
                    {
                        if ((string)link["rel"] == "next") { nextUrl = (string)link["href"]; }
                    }
                }
                catch { }

                // A feed that parses but has zero entries returns false without showing a message.
                return this.Results.Count > 0;
            }
            catch (Exception ex)
            {
                MessageBoxCustom.Information(ex.Message);
            }
            return false;
        }

        public bool FindNext()
        {
            try
            {
                LineBasedBrowser _MyHttpClient = new LineBasedBrowser();
                // Without a next link from an earlier call, this goes straight to the message box.
                if (nextUrl == "") { throw (new Exception("No more results found")); }
                string strData = _MyHttpClient.DownloadString(nextUrl, GlobalHelper.HttpClient.WebMethods.RequestType.GET);

                if (strData == "")
                {
                    throw (new Exception("Error in loading feed. This may be due to wrong Channel name, Bad Proxy or some network problem"));
                }
                // Cleared only after a non-empty download, so when a download fails the same URL
                // stays in place for the next call.
                nextUrl = "";
                Newtonsoft.Json.Linq.JObject root = Newtonsoft.Json.Linq.JObject.Parse(strData);

                Newtonsoft.Json.Linq.JToken items = root["feed"]["entry"];

                YoutubeHelper yh = new YoutubeHelper();

                // Cleared first, as in FindFirst, so a page that fails to parse is reported
                // instead of leaving the previous page in Results.
                this.Results = null;
                try
                {
                    // The page replaces Results rather than being appended to it.
                    this.Results = yh.ParseJArray((Newtonsoft.Json.Linq.JArray)items);
                }
                catch { }

                if (this.Results == null)
                {
                    throw (new Exception("No Search Results Found, This may be due to wrong Channel name."));
                }
                try
                {
                    Newtonsoft.Json.Linq.JToken links = root["feed"]["link"];
                    foreach (Newtonsoft.Json.Linq.JToken link in links)
                    {
                        if ((string)link["rel"] == "next") { nextUrl = (string)link["href"]; }
                    }
                }
                catch { }

                return this.Results.Count > 0;
            }
            catch (Exception ex)
            {
                MessageBoxCustom.Information(ex.Message);
            }
            return false;
        }

        #region INotifyPropertyChanged Interface

        /// <summary>
        /// Keeps subscribers, often UI objects, out of serialization of this [Serializable] class.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string Property)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(Property));
        }

        /// <summary>
        /// Calls each handler separately. A handler whose target is a DispatcherObject owned by
        /// another thread is queued on that object's dispatcher at DataBind priority and runs
        /// later. Every other handler runs at once on the calling thread.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                var _handler = this.PropertyChanged.GetInvocationList();
                foreach (var mi in _handler)
                {
                    var dispatcherObject = mi.Target as System.Windows.Threading.DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        dispatcherObject.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, mi as PropertyChangedEventHandler, this, e);
                    }
                    else
                    {
                        ((PropertyChangedEventHandler)mi)(this, e);
                    }
                }
            }
        }

        #endregion
    }
}
