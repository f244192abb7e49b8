/*
 * Looks up related keywords and their monthly search counts for queued seed terms or video links,
 * one request per queued item. StartGettingKeywordDetails stores the handler whose country and
 * option flags OnDoWork reads, then starts the base queue processor. OnDoWork builds the YouTube
 * keyword tool query, parses the paired keyword and count arrays, and adds the keywords to both
 * its own result and the shared AllKeywords collection. When a keyword comes back with no counts
 * at all and the handler allows it, ProcessExternal scrapes a volume from the outside keyword
 * research site instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaveTix.Core.Data;
using GlobalHelper.MultiThreading;
using GlobalHelper;
using GlobalHelper.HttpClient;
using Newtonsoft.Json.Linq;

namespace QuaveTix.Core.Main
{
    public class YoutubeKeywordToolSearch : MultiThreadedQueueProcessor<string, YoutubeKeywords>
    {
        /// <summary>
        /// Created on first read, so callers never see null; StartGettingKeywordDetails clears it
        /// only when a new run starts. The worker threads add to it under AllKeywordsLock.
        /// </summary>
        private YoutubeKeywords _AllKeywords;
        private readonly object AllKeywordsLock = new object();
        public YoutubeKeywords AllKeywords
        {
            get
            {
                if (_AllKeywords == null)
                {
                    _AllKeywords = new YoutubeKeywords();
                }
                return _AllKeywords; 
            }
            set { _AllKeywords = value; }
        }


        /// <summary>
        /// Must be set before processing starts, because OnDoWork and ProcessExternal read Country
        /// and the option flags from it without a null check.
        /// </summary>
        private YoutubeKeywordSearchHandler _SearchHandler;
        public YoutubeKeywordSearchHandler SearchHandler
        {
            get { return _SearchHandler; }
            set { _SearchHandler = value; }
        }
        public YoutubeKeywordToolSearch(IProgressStatus status)
            : base(status)
        {
        }

        /// <summary>
        /// Returns the keywords found for one queued item, or null if the request, parsing or a
        /// stop check fails, with the message saved in LastException.
        /// </summary>
        protected override YoutubeKeywords OnDoWork(string Keyword)
        {
            try
            {
                YoutubeKeywords r = new YoutubeKeywords();
                
                

                LineBasedBrowser Downloader = new LineBasedBrowser();
                FormFieldCollection fields = new FormFieldCollection();
                
                // The handler's country is mapped to the tool's country code, and "US" is used
                // when the map has no entry for it.
                string Country = "US";
                if (YoutubeCategories.YoutubeKeywordToolCountries.ContainsKey(SearchHandler.Country))
                {
                    Country = YoutubeCategories.YoutubeKeywordToolCountries[SearchHandler.Country];
                }
                fields.Add(@"country", Country);
                
                
                fields.Add("lang", "en");
                fields.Add("query", Keyword);
                // Links to a video are sent as an insight request; plain terms ask either for the
                // searched term's own counts or for related keywords by score.
                if (Keyword.ToLower().Contains("youtube.com") || Keyword.ToLower().Contains("?v="))
                {
                    fields.Add(@"action_get_kw_from_insight", "1");
                }
                else
                {
                    if (SearchHandler.GetOnlySearchedKeywordsDetails)
                    {
                        fields.Add(@"action_get_kw_count", "1");
                    }
                    else
                    {
                        fields.Add(@"action_get_kw_by_score", "1");
                    }
                }
                

                // Checked both before and after the download, so a stop request turns into an
                // exception and this item returns null.
                if (!Running)
                {
                    throw new Exception("Stopped");
                }

                var responseText = Downloader.DownloadString("http://www.youtube.com/keyword_tool_ajax?" + fields.GetPostData(), 1);

                if (responseText == "")
                {
                    throw new Exception("Error in Getting Keywords");
                }

                if (!Running)
                {
                    throw new Exception("Stopped");
                }

                // The "keywords" and "count" arrays are matched by position: the count for
                // keywords[i] is count[i].
                var obj = JObject.Parse(responseText);
                var k = (JArray)obj["keywords"];
                var d = (JArray)obj["count"];
                int idx = 0;
                foreach (var jkeyword in k)
                {
                    try
                    {
                       

                        if (!Running)
                        {
                            break;
                        }

                        YoutubeKeyword key = new YoutubeKeyword();
                        key.Name = (string)jkeyword;
                        key.Parent = Keyword;

                        // idx is advanced before the null check so positions stay aligned even
                        // when an entry is skipped; any exception in this body is swallowed by the
                        // inner catch and only that keyword is lost.
                        var d2 = d[idx];
                        idx++;
                        if (d2 != null)
                        {
                            


                            // A count of zero or a missing count is stored as null, so it reads as
                            // "not available": for example broad 0 becomes null, while broad 1200
                            // stays 1200.
                            long? AverageMonthly = (long?)d2["broad"];
                            key.BroadMonthlySearches = (AverageMonthly == 0 && AverageMonthly.HasValue) ? null : AverageMonthly;
                            AverageMonthly = (long?)d2["phrase"];
                            key.PhraseMonthlySearches = (AverageMonthly == 0 && AverageMonthly.HasValue) ? null : AverageMonthly;
                            AverageMonthly = (long?)d2["exact"];
                            key.ExactMonthlySearches = (AverageMonthly == 0 && AverageMonthly.HasValue) ? null : AverageMonthly;

                            
                            // The outside lookup runs only when broad, phrase and exact are all
                            // null, and it fills in only the broad count.
                            if (SearchHandler.UseOtherToolsIfSearchesNotAvailable)
                            {
                                if (!key.BroadMonthlySearches.HasValue)
                                {
                                    if (!key.PhraseMonthlySearches.HasValue)
                                    {
                                        if (!key.ExactMonthlySearches.HasValue)
                                        {
                                            ProcessExternal(key);
                                        }
                                    }
                                }
                            }





                            


                            // Only keywords that had a count entry reach the result.
                            r.Add(key);
                        }
                    }
                    catch
                    {
                    }
                }

                // The shared collection grows across every processed item in a run, while r holds
                // just this item's keywords.
                lock (AllKeywordsLock)
                    this.AllKeywords.AddRange(r);
                return r;
            }
            catch (Exception ex)
            {
                this.LastException = ex.Message;
            }
            return null;
        }


        
        /// <summary>
        /// Fills kd.BroadMonthlySearches from the outside site's keyword overview page; any
        /// failure, including a missing cell or text that does not parse, leaves kd unchanged.
        /// </summary>
        private void ProcessExternal(YoutubeKeyword kd)
        {
            try
            {
                LineBasedBrowser Downloader = new LineBasedBrowser();

                // Country names the outside lookup accepts; repeated names have no effect because
                // the list is only used with Contains.
                List<string> rcountries = new List<string>();
                rcountries.Add("United States");
                rcountries.Add("United Kingdom");
                rcountries.Add("Canada");
                rcountries.Add("Australia");
                rcountries.Add("Americas");
                rcountries.Add("Brazil");
                rcountries.Add("Canada");
                rcountries.Add("Mexico");
                rcountries.Add("United States");
                rcountries.Add("Austria");
                rcountries.Add("Belgium");
                rcountries.Add("Denmark");
                rcountries.Add("Finland");
                rcountries.Add("France");
                rcountries.Add("Germany");
                rcountries.Add("Greece");
                rcountries.Add("Ireland");
                rcountries.Add("Italy");
                rcountries.Add("Netherlands");
                rcountries.Add("Norway");
                rcountries.Add("Poland");
                rcountries.Add("Spain");
                rcountries.Add("Sweden");
                rcountries.Add("Switzerland");
                rcountries.Add("United Kingdom");
                rcountries.Add("Australia");
                rcountries.Add("India");
                rcountries.Add("Japan (BETA)");
                rcountries.Add("Malaysia");
                rcountries.Add("New Zealand");
                rcountries.Add("Singapore");
                rcountries.Add("Vietnam");
                rcountries.Add("Africa");
                rcountries.Add("South Africa");

                // "us" is kept unless the country is both in this list and in the country-code
                // map.
                string co = "us";

                if (rcountries.Contains(SearchHandler.Country))
                {
                    if (YoutubeCategories.YoutubeKeywordToolCountries.ContainsKey(SearchHandler.Country))
                    {
                        co = YoutubeCategories.YoutubeKeywordToolCountries[SearchHandler.Country];
                    }
                }
                else
                {
                    co = "us";
                }


                var responseText = Downloader.DownloadString("http://www.keywordspy.com/research/search.aspx?q=" + TextProcessing.UrlEncode(kd.Name) + "&tab=keyword-overview&market=" + co, 1);

                if (responseText == "")
                {
                    throw new Exception("Error in loading page...");
                }

                Downloader.DocumentText = responseText;

                HtmlAgilityPack.HtmlNode result = null;
                bool Next = false;
                // The result is the first td after a cell containing "Search Volume:" that does
                // not itself contain that label.
                foreach (var td in Downloader.Document.DocumentNode.Descendants("td"))
                {
                    if (td.InnerText.Contains("Search Volume:"))
                    {
                        Next = true;
                    }
                    else
                    {
                        if (Next)
                        {
                            result = td;
                            break;
                        }
                    }
                }

                if (result == null)
                {
                    throw new Exception("Error in finding node");
                }

                string s1 = result.InnerText;
                // Text such as "1,300/mo" becomes "1300" and is parsed as 1300.
                s1 = s1.Replace("/", "").Replace("mo", "").Replace(",", "");

                kd.BroadMonthlySearches = long.Parse(s1);
                

            }
            catch
            {
               
            }
        }






        /// <summary>
        /// While a run is active, the keywords are only appended to the queue and Handler is
        /// ignored, so the current run's settings apply to them. Otherwise the collected keywords
        /// are cleared and the handler is stored before StartProcessing is called with 5.
        /// </summary>
        public void StartGettingKeywordDetails(IEnumerable<string> Keywords, YoutubeKeywordSearchHandler Handler)
        {
            if (Running)
            {
                this.AddToQueue(Keywords);
                return;
            }

            this.AllKeywords.Clear();
            this.SearchHandler = Handler;
            base.StartProcessing(Keywords, 5);
        }

    }
}
