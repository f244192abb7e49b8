/*
 * Runs YouTube research jobs on threads that share queues, a thread list and a Running flag. Each
 * public Start method refuses a second job while Running is set, fills one queue, then starts up
 * to the requested number of STA threads. Those threads dequeue items under a lock, download and
 * parse each one, and report it by event or through a progress control. The last thread to remove
 * itself from Threads clears Running and raises TaskCompletedEvent with LastException. StopAll
 * clears Running so loops break or throw, and static helpers parse feed entries, video IDs and
 * insight graphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using QuaveTix.Core.Data;
using GlobalHelper.Collection;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using GlobalHelper;
using GlobalHelper.HttpClient;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using GlobalHelper.SearchHelper;
using System.Diagnostics;
using GlobalHelper.ProxyManagement;

namespace QuaveTix.Core.Main
{
	/// <summary>
	/// One instance holds the state of one job at a time. The queues, Threads, LastException and
	/// Running are reused by every Start method, so an instance runs only one kind of job at once,
	/// and a new job must wait until the previous one has cleared Running.
	/// </summary>
	public class YoutubeHelper
    {
        /// <summary>
        /// Signatures of the job events. Every handler is called directly on the worker thread that
        /// raises the event, not on the thread that called the Start method, and with several
        /// threads running a handler can be entered by two of them at once.
        /// </summary>
        public delegate void TastCompletedDelegae(string Message);
        public delegate void KeywordsFoundDelegate(YoutubeKeywords Keywords);
        public delegate void StatusNotificationDelegate(string Message);
        public delegate void KeywordProcessedDelegate(YoutubeKeyword keyword);
        public delegate void UploaderStatsFoundDelegate(UploaderStats keyword);
        public delegate void BacklinksFoundDelegate(Backlinks backlinks);
        #region Member Vars
        /// <summary>
        /// Both tables are keyed by display name, so each name can appear only once, because
        /// Dictionary.Add throws on a duplicate key. They are static, shared by all instances, and
        /// filled once by the static constructor.
        /// </summary>
        public static Dictionary<string, string> Languages = new Dictionary<string, string>();
        public static Dictionary<string, string> Countries = new Dictionary<string, string>();

        /// <summary>
        /// Runs once per process, before the type is first used. LoadLanguages runs first, so an
        /// exception there leaves Countries empty. The empty catch keeps the type usable: an
        /// exception escaping a static constructor would otherwise surface as
        /// TypeInitializationException on every later access to YoutubeHelper.
        /// </summary>
        static YoutubeHelper()
        {
            try
            {
                LoadLanguages();
                LoadCountry();
            }
            catch { }
        }

        /// <summary>
        /// Keys are English country names and values are the two-letter region codes listed beside
        /// them. A lookup must use the exact display name as written here, because the dictionary
        /// uses the default case-sensitive comparer.
        /// </summary>
        private static void LoadCountry()
        {
            Countries.Add("Afghanistan", "AF");
            Countries.Add("Albania", "AL");
            Countries.Add("Algeria", "DZ");
            Countries.Add("American Samoa", "AS");
            Countries.Add("Andorra", "AD");
            Countries.Add("Angola", "AO");
            Countries.Add("Anguilla", "AI");
            Countries.Add("Antarctica", "AQ");
            Countries.Add("Antigua and Barbuda", "AG");
            Countries.Add("Argentina", "AR");
            Countries.Add("Armenia", "AM");
            Countries.Add("Aruba", "AW");
            Countries.Add("Australia", "AU");
            Countries.Add("Austria", "AT");
            Countries.Add("Azerbaijan", "AZ");
            Countries.Add("Bahamas", "BS");
            Countries.Add("Bahrain", "BH");
            Countries.Add("Bangladesh", "BD");
            Countries.Add("Barbados", "BB");
            Countries.Add("Belarus", "BY");
            Countries.Add("Belgium", "BE");
            Countries.Add("Belize", "BZ");
            Countries.Add("Benin", "BJ");
            Countries.Add("Bermuda", "BM");
            Countries.Add("Bhutan", "BT");
            Countries.Add("Bolivia", "BO");
            Countries.Add("Bosnia and Herzegovina", "BA");
            Countries.Add("Botswana", "BW");
            Countries.Add("Bouvet Island", "BV");
            Countries.Add("Brazil", "BR");
            Countries.Add("British Indian Ocean Territory", "IO");
            Countries.Add("Brunei", "BN");
            Countries.Add("Bulgaria", "BG");
            Countries.Add("Burkina Faso", "BF");
            Countries.Add("Burundi", "BI");
            Countries.Add("Cambodia", "KH");
            Countries.Add("Cameroon", "CM");
            Countries.Add("Canada", "CA");
            Countries.Add("Cape Verde", "CV");
            Countries.Add("Cayman Islands", "KY");
            Countries.Add("Central African Republic", "CF");
            Countries.Add("Chad", "TD");
            Countries.Add("Chile", "CL");
            Countries.Add("China", "CN");
            Countries.Add("Christmas Island", "CX");
            Countries.Add("Cocos (Keeling) Islands", "CC");
            Countries.Add("Colombia", "CO");
            Countries.Add("Comoros", "KM");
            Countries.Add("Congo", "CG");
            Countries.Add("Congo - Democratic Republic of", "CD");
            Countries.Add("Cook Islands", "CK");
            Countries.Add("Costa Rica", "CR");
            Countries.Add("Cote d'Ivoire", "CI");
            Countries.Add("Croatia", "HR");
            Countries.Add("Cyprus", "CY");
            Countries.Add("Czech Republic", "CZ");
            Countries.Add("Denmark", "DK");
            Countries.Add("Djibouti", "DJ");
            Countries.Add("Dominica", "DM");
            Countries.Add("Dominican Republic", "DO");
            Countries.Add("Timor-Leste", "TL");
            Countries.Add("Ecuador", "EC");
            Countries.Add("Egypt", "EG");
            Countries.Add("El Salvador", "SV");
            Countries.Add("Equatorial Guinea", "GQ");
            Countries.Add("Eritrea", "ER");
            Countries.Add("Estonia", "EE");
            Countries.Add("Ethiopia", "ET");
            Countries.Add("Falkland Islands (Islas Malvinas)", "FK");
            Countries.Add("Faroe Islands", "FO");
            Countries.Add("Fiji", "FJ");
            Countries.Add("Finland", "FI");
            Countries.Add("France", "FR");
            Countries.Add("French Guiana", "GF");
            Countries.Add("French Polynesia", "PF");
            Countries.Add("French Southern Territories", "TF");
            Countries.Add("Gabon", "GA");
            Countries.Add("Gambia", "GM");
            Countries.Add("Georgia", "GE");
            Countries.Add("Germany", "DE");
            Countries.Add("Ghana", "GH");
            Countries.Add("Gibraltar", "GI");
            Countries.Add("Greece", "GR");
            Countries.Add("Greenland", "GL");
            Countries.Add("Grenada", "GD");
            Countries.Add("Guadeloupe", "GP");
            Countries.Add("Guam", "GU");
            Countries.Add("Guatemala", "GT");
            Countries.Add("Guinea", "GN");
            Countries.Add("Guinea-Bissau", "GW");
            Countries.Add("Guyana", "GY");
            Countries.Add("Haiti", "HT");
            Countries.Add("Heard Island and McDonald Islands", "HM");
            Countries.Add("Honduras", "HN");
            Countries.Add("Hong Kong", "HK");
            Countries.Add("Hungary", "HU");
            Countries.Add("Iceland", "IS");
            Countries.Add("India", "IN");
            Countries.Add("Indonesia", "ID");
            Countries.Add("Iraq", "IQ");
            Countries.Add("Ireland", "IE");
            Countries.Add("Israel", "IL");
            Countries.Add("Italy", "IT");
            Countries.Add("Jamaica", "JM");
            Countries.Add("Japan", "JP");
            Countries.Add("Jordan", "JO");
            Countries.Add("Kazakhstan", "KZ");
            Countries.Add("Kenya", "KE");
            Countries.Add("Kiribati", "KI");
            Countries.Add("Kuwait", "KW");
            Countries.Add("Kyrgyzstan", "KG");
            Countries.Add("Laos", "LA");
            Countries.Add("Latvia", "LV");
            Countries.Add("Lebanon", "LB");
            Countries.Add("Lesotho", "LS");
            Countries.Add("Liberia", "LR");
            Countries.Add("Libya", "LY");
            Countries.Add("Liechtenstein", "LI");
            Countries.Add("Lithuania", "LT");
            Countries.Add("Luxembourg", "LU");
            Countries.Add("Macao", "MO");
            Countries.Add("Macedonia", "MK");
            Countries.Add("Madagascar", "MG");
            Countries.Add("Malawi", "MW");
            Countries.Add("Malaysia", "MY");
            Countries.Add("Maldives", "MV");
            Countries.Add("Mali", "ML");
            Countries.Add("Malta", "MT");
            Countries.Add("Marshall Islands", "MH");
            Countries.Add("Martinique", "MQ");
            Countries.Add("Mauritania", "MR");
            Countries.Add("Mauritius", "MU");
            Countries.Add("Mayotte", "YT");
            Countries.Add("Mexico", "MX");
            Countries.Add("Micronesia - Federated States of", "FM");
            Countries.Add("Moldova", "MD");
            Countries.Add("Monaco", "MC");
            Countries.Add("Mongolia", "MN");
            Countries.Add("Montserrat", "MS");
            Countries.Add("Morocco", "MA");
            Countries.Add("Mozambique", "MZ");
            Countries.Add("Namibia", "NA");
            Countries.Add("Nauru", "NR");
            Countries.Add("Nepal", "NP");
            Countries.Add("Netherlands", "NL");
            Countries.Add("Netherlands Antilles", "AN");
            Countries.Add("New Caledonia", "NC");
            Countries.Add("New Zealand", "NZ");
            Countries.Add("Nicaragua", "NI");
            Countries.Add("Niger", "NE");
            Countries.Add("Nigeria", "NG");
            Countries.Add("Niue", "NU");
            Countries.Add("Norfolk Island", "NF");
            Countries.Add("Northern Mariana Islands", "MP");
            Countries.Add("Norway", "NO");
            Countries.Add("Oman", "OM");
            Countries.Add("Pakistan", "PK");
            Countries.Add("Palau", "PW");
            Countries.Add("West Bank", "PS");
            Countries.Add("Panama", "PA");
            Countries.Add("Papua New Guinea", "PG");
            Countries.Add("Paraguay", "PY");
            Countries.Add("Peru", "PE");
            Countries.Add("Philippines", "PH");
            Countries.Add("Pitcairn", "PN");
            Countries.Add("Poland", "PL");
            Countries.Add("Portugal", "PT");
            Countries.Add("Puerto Rico", "PR");
            Countries.Add("Qatar", "QA");
            Countries.Add("Reunion", "RE");
            Countries.Add("Romania", "RO");
            Countries.Add("Russia", "RU");
            Countries.Add("Rwanda", "RW");
            Countries.Add("Saint Kitts and Nevis", "KN");
            Countries.Add("Saint Lucia", "LC");
            Countries.Add("Saint Vincent and the Grenadines", "VC");
            Countries.Add("Samoa", "WS");
            Countries.Add("San Marino", "SM");
            Countries.Add("Sao Tome and Principe", "ST");
            Countries.Add("Saudi Arabia", "SA");
            Countries.Add("Senegal", "SN");
            Countries.Add("Seychelles", "SC");
            Countries.Add("Sierra Leone", "SL");
            Countries.Add("Singapore", "SG");
            Countries.Add("Slovakia", "SK");
            Countries.Add("Slovenia", "SI");
            Countries.Add("Solomon Islands", "SB");
            Countries.Add("Somalia", "SO");
            Countries.Add("South Africa", "ZA");
            Countries.Add("South Georgia and the South Sandwich Islands", "GS");
            Countries.Add("South Korea", "KR");
            Countries.Add("Spain", "ES");
            Countries.Add("Sri Lanka", "LK");
            Countries.Add("Saint Helena", "SH");
            Countries.Add("Saint Pierre and Miquelon", "PM");
            Countries.Add("Suriname", "SR");
            Countries.Add("Svalbard and Jan Mayen", "SJ");
            Countries.Add("Swaziland", "SZ");
            Countries.Add("Sweden", "SE");
            Countries.Add("Switzerland", "CH");
            Countries.Add("Taiwan", "TW");
            Countries.Add("Tajikistan", "TJ");
            Countries.Add("Tanzania", "TZ");
            Countries.Add("Thailand", "TH");
            Countries.Add("Togo", "TG");
            Countries.Add("Tokelau", "TK");
            Countries.Add("Tonga", "TO");
            Countries.Add("Trinidad and Tobago", "TT");
            Countries.Add("Tunisia", "TN");
            Countries.Add("Turkey", "TR");
            Countries.Add("Turkmenistan", "TM");
            Countries.Add("Turks and Caicos Islands", "TC");
            Countries.Add("Tuvalu", "TV");
            Countries.Add("Uganda", "UG");
            Countries.Add("Ukraine", "UA");
            Countries.Add("United Arab Emirates", "AE");
            Countries.Add("United Kingdom", "GB");
            Countries.Add("United States", "US");
            Countries.Add("United States Minor Outlying Islands", "UM");
            Countries.Add("Uruguay", "UY");
            Countries.Add("Uzbekistan", "UZ");
            Countries.Add("Vanuatu", "VU");
            Countries.Add("Holy See (Vatican City State)", "VA");
            Countries.Add("Venezuela", "VE");
            Countries.Add("Vietnam", "VN");
            Countries.Add("British Virgin Islands", "VG");
            Countries.Add("United States Virgin Islands", "VI");
            Countries.Add("Wallis and Futuna", "WF");
            Countries.Add("Western Sahara", "EH");
            Countries.Add("Yemen", "YE");
            Countries.Add("Zambia", "ZM");
            Countries.Add("Zimbabwe", "ZW");
        }

        /// <summary>
        /// Values are language codes exactly as written, and some carry a region suffix with an
        /// underscore, such as zh_CN and zh_TW. Callers cannot assume every value is a plain
        /// two-letter code.
        /// </summary>
        private static void LoadLanguages()
        {
            Languages.Add("English", "en");
            Languages.Add("Chinese (Simplified Han)", "zh_CN");
            Languages.Add("Chinese (Traditional Han)", "zh_TW");
            Languages.Add("Danish", "da");
            Languages.Add("Dutch", "nl");
            Languages.Add("Finnish", "fi");
            Languages.Add("French", "fr");
            Languages.Add("German", "de");
            Languages.Add("Hebrew", "iw");
            Languages.Add("Italian", "it");
            Languages.Add("Japanese", "ja");
            Languages.Add("Korean", "ko");
            Languages.Add("Norwegian", "no");
            Languages.Add("Polish", "pl");
            Languages.Add("Russian", "ru");
            Languages.Add("Swedish", "sv");
            Languages.Add("Turkish", "tr");
            Languages.Add("Arabic", "ar");
            Languages.Add("Bulgarian", "bg");
            Languages.Add("Catalan", "ca");
            Languages.Add("Croatian", "hr");
            Languages.Add("Czech", "cs");
            Languages.Add("Estonian", "et");
            Languages.Add("Tagalog", "tl");
            Languages.Add("Greek", "el");
            Languages.Add("Hindi", "hi");
            Languages.Add("Hungarian", "hu");
            Languages.Add("Icelandic", "is");
            Languages.Add("Indonesian", "id");
            Languages.Add("Latvian", "lv");
            Languages.Add("Lithuanian", "lt");
            Languages.Add("Romanian", "ro");
            Languages.Add("Serbian", "sr");
            Languages.Add("Slovak", "sk");
            Languages.Add("Slovenian", "sl");
            Languages.Add("Thai", "th");
            Languages.Add("Ukrainian", "uk");
            Languages.Add("Urdu", "ur");
            Languages.Add("Vietnamese", "vi");
        }

        public event TastCompletedDelegae TaskCompletedEvent;
        public event KeywordsFoundDelegate KeywordsFoundEvent;
        public event StatusNotificationDelegate StatusNotificationEvent;
        public event KeywordProcessedDelegate KeywordProcessedEvent;
        public event UploaderStatsFoundDelegate UploaderStatsFoundEvent;
        public event BacklinksFoundDelegate BacklinksFoundEvent;

        /// <summary>
        /// Holds the seed keywords of the keyword tool job. Threads dequeue from it while holding a
        /// lock on the queue object itself, and take the remaining count inside the same lock.
        /// </summary>
        private readonly Queue<string> KeywordQueue = new Queue<string>();
        /// <summary>
        /// Lists the threads of the current job. Start methods clear it and add each thread before
        /// starting it, and each thread removes itself in its finally block. The list reaching zero
        /// is the only signal that a job has finished.
        /// </summary>
        private readonly List<Thread> Threads = new List<Thread>();
        private string Country = "";
        private string Language = "";
        /// <summary>
        /// Shared by all threads of a job. The text later passed to TaskCompletedEvent is whatever
        /// was written last, by any thread, whether a success message or the message of the
        /// exception that ended a thread.
        /// </summary>
        private string LastException = "";
        /// <summary>
        /// Holds the YoutubeKeyword objects for the three checking jobs: search results, video
        /// statistics and first-page checks. The objects are updated in place, so callers see their
        /// results directly on the instances they passed in.
        /// </summary>
        private readonly Queue<YoutubeKeyword> CheckerKeywords = new Queue<YoutubeKeyword>();
        /// <summary>
        /// Sets the result target for the one-argument GetYoutubeResults and is stored by the
        /// checking Start methods. With the default of 1, a single page of up to 50 entries is
        /// fetched.
        /// </summary>
        private int NumberOfResults = 1;
        /// <summary>
        /// Serves both the uploader statistics job and the backlinks job. For backlinks, each
        /// item's Url is the video to look up. For uploader statistics, each item's UploaderUrl is
        /// the channel to load.
        /// </summary>
        private readonly Queue<YoutubeSearchResult> UploaderQueue = new Queue<YoutubeSearchResult>();
        /// <summary>
        /// Set by the Start methods and by each worker, and cleared by the last finishing worker or
        /// by StopAll. Loops and download steps poll it between steps. GetYoutubeResults,
        /// GetUploaderVideosResults and GetUploaderStats also check it after downloading. Called
        /// while no job is running, they therefore throw Stopped, return empty results or return
        /// their input unchanged.
        /// </summary>
        public bool Running = false;

        #endregion

        /// <summary>
        /// Raises KeywordsFoundEvent only when a handler is attached. It is called from the keyword
        /// worker threads, one call per processed seed keyword.
        /// </summary>
        private void YoutubeKeywords(YoutubeKeywords Keywords)
        {
            if (KeywordsFoundEvent != null)
            {
                KeywordsFoundEvent(Keywords);
            }
        }

        private GlobalHelper.IProgressStatus statuscontrol;
        /// <summary>
        /// Sends status text both to the progress control kept by the last Start method that
        /// supplied one and to StatusNotificationEvent. It is called from worker threads, so the
        /// control's StatusText setter runs on those threads.
        /// </summary>
        void OnNotify(string Message)
        {
            if (statuscontrol != null)
            {
                statuscontrol.StatusText = Message;
            }
            if (StatusNotificationEvent != null)
            {
                StatusNotificationEvent(Message);
            }
        }
        #region Youtube Keywords
        /// <summary>
        /// Throws if a job is already running or if the list is empty. Starts as many threads as
        /// the smaller of maxThread and the number of keywords: with 3 keywords and maxThread 10,
        /// only 3 threads start. When maxThread is zero, no thread starts, Running stays false and
        /// TaskCompletedEvent never fires. Country and Language are kept for every request of the
        /// job, and an empty Language asks for English.
        /// </summary>
        public void StartScrapingYoutubeKeywods(List<string> Kd, string Country, string Language, int maxThread)
        {
            if (Running)
            {
                throw new Exception("Please wait for while another process running.");
            }
            if (Kd.Count == 0)
                throw new Exception("No Keyword found");

            Threads.Clear();
            this.Country = Country;
            this.Language = Language;
            KeywordQueue.Clear();
            foreach (string s in Kd)
            {
                KeywordQueue.Enqueue(s);
            }
            int count = KeywordQueue.Count;

            LastException = "";
            // Each thread is added to Threads before it starts. A thread that finishes at once
            // therefore still finds itself in the list to remove, and cannot see an empty list
            // while siblings are still to come.
            for (int i = 0; i < maxThread && i < count; i++)
            {
                Running = true;
                Thread run = new Thread(ScrapeYoutubeKeywords);
                Threads.Add(run);
                run.SetApartmentState(ApartmentState.STA);
                run.Start();
            }
        }

        /// <summary>
        /// One worker of the keyword tool job. Each seed becomes one request, and the JSON reply
        /// holds parallel arrays keywords and count, where the i-th count object gives broad,
        /// phrase and exact monthly searches for the i-th keyword. The thread reuses one
        /// YoutubeKeywords collection for all its seeds and raises KeywordsFoundEvent with it after
        /// every seed. A handler therefore sees this thread's accumulated keywords, with Parent set
        /// to the latest seed.
        /// </summary>
        private void ScrapeYoutubeKeywords()
        {
            YoutubeKeywords Keywords = new YoutubeKeywords();
            LineBasedBrowser lbb = new LineBasedBrowser();
            try
            {
                OnNotify(Threads.Count + " Youtube Keyword scraper threads running...");
                while (KeywordQueue.Count > 0)
                {
                    if (!Running)
                        break;
                    string keyword;
                    int count;
                    lock (KeywordQueue)
                    {
                        if (KeywordQueue.Count == 0)
                            break;
                        keyword = KeywordQueue.Dequeue();
                        count = KeywordQueue.Count;
                    }
                    // Shows work left as the queued seeds plus the running threads, counting seeds
                    // other threads are still processing. For example, 7 queued seeds and 3
                    // threads show "10 Keywords Left".
                    count = count + Threads.Count;
                    OnNotify(count + " Keywords Left");
                    if (!Running)
                    {
                        break;
                    }
                    FormFieldCollection post = new FormFieldCollection();
                    post.Add("country", Country);
                    post.Add("lang", string.IsNullOrEmpty(Language) ? "en" : Language);
                    post.Add("query", keyword);
                    // A seed that looks like a video link, because it contains youtube.com or ?v=
                    // in any case, asks for keywords taken from that video's insight. Any other
                    // text asks for keyword ideas by score.
                    if (keyword.ToLower().Contains("youtube.com") || keyword.ToLower().Contains("?v="))
                    {
                        post.Add("action_get_kw_from_insight", "1");
                    }
                    else
                    {
                        post.Add("action_get_kw_by_score", "1");
                    }
                    if (!Running)
                    {
                        break;
                    }
                    string UploadValues = "";

                    // An empty reply counts as a failure. The throw ends this thread's loop
                    // through the catch, and the remaining seeds stay queued for the other
                    // threads.
                    UploadValues = lbb.DownloadString("http://www.youtube.com/keyword_tool_ajax?" + post.GetPostData(), 1);
                    if (UploadValues == "")
                        throw new Exception("Error in Getting Keywords");
                    // A stop requested during the download becomes an exception. LastException
                    // then reads Stopped instead of the success text.
                    if (!Running)
                        throw new Exception("Stopped");

                    JObject jJson = JObject.Parse(UploadValues);

                    JArray jKeywords = (JArray)jJson["keywords"];
                    JArray jCount = (JArray)jJson["count"];
                    int counter = 0;
                    Keywords.Parent = keyword;
                    foreach (JToken jkeyword in jKeywords)
                    {
                        try
                        {
                            if (!Running)
                                break;
                            YoutubeKeyword kk = new YoutubeKeyword();
                            kk.Name = (string)jkeyword;
                            kk.Parent = keyword;
                            // Counts are matched to keywords by position, so the two arrays must
                            // line up. A missing or malformed count entry throws, and the inner
                            // catch skips just that keyword.
                            var num = jCount[counter];
                            counter++;
                            if (num != null)
                            {
                                // A volume of zero is stored as null, so zero cannot be told from
                                // missing. For example, broad 0 with phrase 120 is stored as a
                                // null broad and a phrase of 120.
                                long? broad = (long?)num["broad"];
                                kk.BroadMonthlySearches = broad == 0 ? null : broad;
                                // A missing phrase or exact value becomes null, like a missing
                                // broad value.
                                long? phrase = (long?)num["phrase"];
                                kk.PhraseMonthlySearches = phrase == 0 ? null : phrase;
                                long? exact = (long?)num["exact"];
                                kk.ExactMonthlySearches = exact == 0 ? null : exact;
                                Keywords.Add(kk);
                            }
                        }
                        catch { }
                    }
                    if (!Running)
                        break;
                    YoutubeKeywords(Keywords);
                    // Written after every seed, so a thread that ends normally leaves this text
                    // for the completion event. A later failure on any thread replaces it.
                    LastException = "Task Completed Succesfully";
                }
            }
            catch (Exception exc)
            {
                LastException = exc.Message;
            }
            finally
            {
                // Runs on every exit: normal end, stop or exception. While holding the lock on
                // Threads, the thread removes itself, and the thread that leaves the list empty
                // ends the job by clearing Running and raising TaskCompletedEvent.
                lock (Threads)
                {
                    Threads.Remove(Thread.CurrentThread);
                    OnNotify((KeywordQueue.Count + Threads.Count) + " Keywords Left");
                    if (Threads.Count == 0)
                    {
                        Running = false;
                        OnNotify("Task Completed Succesfully");
                        if (TaskCompletedEvent != null)
                        {
                            TaskCompletedEvent(LastException);
                        }
                    }
                }
            }
        }
        #endregion

        #region CekSearchResults
        /// <summary>
        /// Queues the keywords for CheckerThreadProc, which fetches up to NumberOfResults search
        /// results for each one. The queue is cleared and filled before the empty check, so an
        /// empty sequence still discards the previous queue before the throw. The int parameter
        /// Threads hides the field, which is why the list is reached as this.Threads.
        /// </summary>
        public void StartCheckingSearchResults(IEnumerable<YoutubeKeyword> keywords, int NumberOfResults, int Threads)
        {
            if (Running)
            {
                throw new Exception("Please wait while other process is running.");
            }
            CheckerKeywords.Clear();
            foreach (YoutubeKeyword s in keywords)
            {
                CheckerKeywords.Enqueue(s);
            }
            if (CheckerKeywords.Count == 0)
                throw new Exception("No keywords found to analyze");
            int count = CheckerKeywords.Count;

            this.Threads.Clear();
            this.NumberOfResults = NumberOfResults;

            for (int i = 0; i < Threads && i < count; i++)
            {
                Running = true;
                Thread run = new Thread(CheckerThreadProc);
                run.SetApartmentState(ApartmentState.STA);
                this.Threads.Add(run);
                run.Start();
            }
        }

        /// <summary>
        /// Uses the same setup as StartCheckingSearchResults, but CheckerVideoThreadProc handles
        /// the queue and treats each keyword's Name as a video URL or ID.
        /// </summary>
        public void StartCheckingVideo(IEnumerable<YoutubeKeyword> keywords, int NumberOfResults, int Threads)
        {
            if (Running)
            {
                throw new Exception("Please wait while other process is running.");
            }
            CheckerKeywords.Clear();
            foreach (YoutubeKeyword s in keywords)
            {
                CheckerKeywords.Enqueue(s);
            }
            if (CheckerKeywords.Count == 0)
                throw new Exception("No keywords found to analyze");
            int count = CheckerKeywords.Count;

            this.Threads.Clear();
            this.NumberOfResults = NumberOfResults;

            for (int i = 0; i < Threads && i < count; i++)
            {
                Running = true;
                Thread run = new Thread(CheckerVideoThreadProc);
                run.SetApartmentState(ApartmentState.STA);
                this.Threads.Add(run);
                run.Start();
            }
        }

        /// <summary>
        /// Keeps statuscontrol on the instance, initialised with the keyword total and marked busy
        /// before the threads start. Workers increment ProcessedItems and the last one clears
        /// IsBusy. The control stays assigned after the job, so OnNotify messages from later jobs
        /// also reach it until another Start method replaces it.
        /// </summary>
        public void StartCheckingFirstPageResults(IEnumerable<YoutubeKeyword> keywords, GlobalHelper.IProgressStatus statuscontrol, int Threads)
        {
            if (Running)
            {
                throw new Exception("Please wait while other process is running.");
            }
            CheckerKeywords.Clear();
            foreach (YoutubeKeyword s in keywords)
            {
                CheckerKeywords.Enqueue(s);
            }
            if (CheckerKeywords.Count == 0)
                throw new Exception("No keywords found to analyze");
            int count = CheckerKeywords.Count;
            LastException = "";

            this.Threads.Clear();
            this.statuscontrol = statuscontrol;
            if (statuscontrol != null)
            {
                statuscontrol.Initialize(false, (int)CheckerKeywords.Count);
                statuscontrol.IsBusy = true;
            }

            for (int i = 0; i < Threads && i < count; i++)
            {
                Running = true;
                Thread run = new Thread(PageCheckerThreadProc);
                run.SetApartmentState(ApartmentState.STA);
                this.Threads.Add(run);
                run.Start();
            }
        }
        #endregion

        #region Getting Uploader Videos
        /// <summary>
        /// Queues search results whose uploaders will be examined by UploaderVideosThreadProc.
        /// Duplicate uploaders are not merged, so an uploader that appears twice is fetched twice.
        /// </summary>
        public void StartUploaderVideoSearchResults(IEnumerable<YoutubeSearchResult> keywords, int Threads)
        {
            if (Running)
            {
                throw new Exception("Please wait while other process is running.");
            }
            UploaderQueue.Clear();
            foreach (YoutubeSearchResult s in keywords)
            {
                UploaderQueue.Enqueue(s);
            }
            if (UploaderQueue.Count == 0)
                throw new Exception("No uploader found to analyze");
            int count = UploaderQueue.Count;
            LastException = "";

            this.Threads.Clear();

            for (int i = 0; i < Threads && i < count; i++)
            {
                Running = true;
                Thread run = new Thread(UploaderVideosThreadProc);
                run.SetApartmentState(ApartmentState.STA);
                this.Threads.Add(run);
                run.Start();
            }
        }
        #endregion

        #region Checking Backlinks
        /// <summary>
        /// Queues videos for BacklinksThreadProc, using each result's Url as the video whose
        /// backlinks are searched. It also stores the progress control, so OnNotify messages from
        /// the workers reach it.
        /// </summary>
        public void StartGettingVideoBacklinks(IEnumerable<YoutubeSearchResult> keywords, GlobalHelper.IProgressStatus statuscontrol, int Threads)
        {
            if (Running)
            {
                throw new Exception("Please wait while other process is running.");
            }
            UploaderQueue.Clear();
            foreach (YoutubeSearchResult s in keywords)
            {
                UploaderQueue.Enqueue(s);
            }
            if (UploaderQueue.Count == 0)
                throw new Exception("No video found to analyze");

            this.statuscontrol = statuscontrol;

            LastException = "";
            int count = UploaderQueue.Count;

            this.Threads.Clear();

            for (int i = 0; i < Threads && i < count; i++)
            {
                Running = true;
                Thread run = new Thread(BacklinksThreadProc);
                run.SetApartmentState(ApartmentState.STA);
                this.Threads.Add(run);
                run.Start();
            }
        }
        #endregion

        #region GetResults
        /// <summary>
        /// Get All Results for a Youtube Search
        /// </summary>
        private void CheckerThreadProc()
        {
            // Keywords whose VideoOnFirstPage already has a value are dequeued and skipped without
            // a request. The others are searched with the job's NumberOfResults, and the results
            // are appended to the keyword's YoutubeResults. Running this job twice on the same
            // keyword therefore adds its results a second time.
            try
            {
                Running = true;
                OnNotify(Threads.Count + " Threads Running...");
                while (CheckerKeywords.Count > 0)
                {
                    if (!Running)
                        break;
                    YoutubeKeyword kw;
                    int count;
                    lock (CheckerKeywords)
                    {
                        if (CheckerKeywords.Count == 0)
                            break;
                        kw = CheckerKeywords.Dequeue();
                        count = CheckerKeywords.Count;
                    }
                    if (!kw.VideoOnFirstPage.HasValue)
                    {
                        count = count + Threads.Count;
                        OnNotify(count + " Keywords Left");
                        // The two-argument GetYoutubeResults catches its own errors and always
                        // returns a collection, possibly empty. The event therefore fires even for
                        // a keyword whose search failed, with no results attached.
                        var resc = GetYoutubeResults(kw.Name, NumberOfResults);
                        // GetYoutubeResults catches its own Stopped exception. This check turns a
                        // stop into an exception that ends this thread.
                        if (!Running)
                            throw new Exception("Stopped");
                        if (resc != null)
                        {
                            kw.YoutubeResults.AddRange(resc);
                            if (KeywordProcessedEvent != null)
                            {
                                KeywordProcessedEvent(kw);
                            }
                        }
                    }
                }
                LastException = "Task Completed.";
            }
            catch (Exception exc)
            {
                LastException = exc.Message;
            }
            finally
            {
                lock (Threads)
                {
                    Threads.Remove(Thread.CurrentThread);
                    OnNotify((CheckerKeywords.Count + Threads.Count) + " Keywords Left");
                    if (Threads.Count == 0)
                    {
                        Running = false;
                        OnNotify("All Keywords checked for videos on first page.");
                        if (statuscontrol != null)
                        {
                            statuscontrol.IsBusy = false;
                        }
                        if (TaskCompletedEvent != null)
                        {
                            TaskCompletedEvent(LastException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Worker for StartCheckingVideo. For each keyword without a VideoOnFirstPage value, it
        /// loads one video's details and appends them to the keyword. GetVideoDetail throws when
        /// the download is empty, which ends this thread and leaves the remaining keywords to the
        /// other threads.
        /// </summary>
        private void CheckerVideoThreadProc()
        {
            try
            {
                Running = true;
                OnNotify(Threads.Count + " Threads Running...");
                while (CheckerKeywords.Count > 0)
                {
                    if (!Running)
                        break;
                    YoutubeKeyword kw;
                    int count;
                    lock (CheckerKeywords)
                    {
                        if (CheckerKeywords.Count == 0)
                            break;
                        kw = CheckerKeywords.Dequeue();
                        count = CheckerKeywords.Count;
                    }
                    if (!kw.VideoOnFirstPage.HasValue)
                    {
                        count = count + Threads.Count;
                        OnNotify(count + " Keywords Left");
                        var resc = GetVideoDetail(kw.Name);
                        if (!Running)
                            throw new Exception("Stopped");
                        if (resc != null)
                        {
                            kw.YoutubeResults.Add(resc);
                            kw.Name = GetVideoIDFromUrl(kw.Name);
                            if (KeywordProcessedEvent != null)
                            {
                                KeywordProcessedEvent(kw);
                            }
                        }
                    }
                }
                LastException = "All videos checked for statistics.";
            }
            catch (Exception exc)
            {
                LastException = exc.Message;
            }
            finally
            {
                lock (Threads)
                {
                    Threads.Remove(Thread.CurrentThread);
                    OnNotify((CheckerKeywords.Count + Threads.Count) + " Keywords Left");
                    if (Threads.Count == 0)
                    {
                        Running = false;
                        OnNotify("All Keywords checked for videos on first page.");
                        if (statuscontrol != null)
                        {
                            statuscontrol.IsBusy = false;
                        }
                        if (TaskCompletedEvent != null)
                        {
                            TaskCompletedEvent(LastException);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Accepts a video URL or a bare ID. When GetVideoIDFromUrl finds no ID, the input itself
        /// is used as the ID. It loads that single entry from the gdata videos feed as JSON and
        /// hands it to ParseVideoObject, which returns null for an entry it cannot read.
        /// </summary>
        public static YoutubeSearchResult GetVideoDetail(string VideoUrl)
        {
            LineBasedBrowser lbb = new LineBasedBrowser();

            string vid = GetVideoIDFromUrl(VideoUrl);
            if (string.IsNullOrEmpty(vid))
            {
                vid = VideoUrl;
            }
            string UploadValues = lbb.DownloadString("http://gdata.youtube.com/feeds/api/videos/" + vid + "?alt=json&v=2");
            if (UploadValues == "")
                throw new Exception("Unable to load page! Please check your internet connection or proxies");
            JObject jJson = JObject.Parse(UploadValues);
            JToken jEntry = jJson["entry"];

            YoutubeSearchResult ret = ParseVideoObject(jEntry);
            return ret;
        }

        #endregion

        #region Checking Backlinks
        /// <summary>
        /// Worker for StartGettingVideoBacklinks. For each video, it runs a links: search for the
        /// URL through GoogleSearchMaster and walks the result pages, turning every result URL into
        /// a Backlink. A video whose first search fails throws, which ends this thread instead of
        /// skipping only that video.
        /// </summary>
        private void BacklinksThreadProc()
        {
            try
            {
                Running = true;
                OnNotify(Threads.Count + " Threads Running...");
                while (UploaderQueue.Count > 0)
                {
                    if (!Running)
                        break;
                    YoutubeSearchResult uploader;
                    int count;
                    lock (UploaderQueue)
                    {
                        if (UploaderQueue.Count == 0)
                            break;
                        uploader = UploaderQueue.Dequeue();
                        count = UploaderQueue.Count;
                    }
                    count = count + Threads.Count;
                    OnNotify(count + " Uploader Left To Check");
                    GoogleSearchMaster gsm = new GoogleSearchMaster();

                    if (!gsm.GetFirstPageResults("links:" + uploader.Url.Replace("http://", "").Replace("https://", "")))
                    {
                        throw new Exception("No backlinks found for : " + uploader.Url);
                    }

                    int counter = 0;
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    Backlinks resc = new Backlinks();
                    // The first page is already loaded, so the loop reads it before testing the
                    // condition. NextPageResults in the condition loads each following page.
                    // Counter counts pages already read, so at most 10 pages are collected per
                    // video, and paging also ends after 300 seconds (300*1000 ms), on a stop, or
                    // when no further page exists.
                    do
                    {
                        // ResultsCount is overwritten on every page with the search's current
                        // result figure. A zero ends paging with no backlinks added for that page.
                        resc.ResultsCount = gsm.NumberOrResults;
                        if (resc.ResultsCount == 0)
                            break;

                        foreach (string s in gsm.Results)
                        {
                            resc.Add(new Backlink() { Url = s });
                        }
                        counter++;

                        if (!Running)
                            throw new Exception("Stopped");
                    }
                    while (gsm.NextPageResults() && counter < 10 && Running && sw.ElapsedMilliseconds < 300*1000);
                    sw.Stop();
                    // The event is raised even when no backlinks were found, so every video
                    // processed without an exception is reported once.
                    resc.VideoUrl = uploader.Url;
                    if (BacklinksFoundEvent != null)
                    {
                        BacklinksFoundEvent(resc);
                    }
                    if (!Running)
                        throw new Exception("Stopped");
                    LastException = resc.Count + " Backlinks Loaded";
                }
            }
            catch (Exception exc)
            {
                LastException = exc.Message;
            }
            finally
            {
                // Removes this thread while holding the lock on Threads. The thread that leaves
                // the list empty clears Running and raises the completion event.
                lock (Threads)
                {
                    Threads.Remove(Thread.CurrentThread);
                    OnNotify((UploaderQueue.Count + Threads.Count) + " Keywords Left");
                    if (Threads.Count == 0)
                    {
                        Running = false;
                        OnNotify("Task Completed");
                        if (TaskCompletedEvent != null)
                        {
                            TaskCompletedEvent(LastException);
                        }
                    }
                }
            }
        }
        #endregion

        #region First Page Results Checking
        /// <summary>
        /// Get First Page Results for a YouTube Search
        /// </summary>
        private void PageCheckerThreadProc()
        {
            // For each keyword without a value, downloads the Google results page and sets
            // VideoOnFirstPage to true when the HTML contains youtube.com/watch anywhere, in any
            // case. Any such link on the page counts, not only a listed result.
            try
            {
                Running = true;
                OnNotify(Threads.Count + " Threads Running...");
                while (CheckerKeywords.Count > 0)
                {
                    if (!Running)
                        break;
                    YoutubeKeyword kw;
                    int count;
                    lock (CheckerKeywords)
                    {
                        if (CheckerKeywords.Count == 0)
                            break;
                        kw = CheckerKeywords.Dequeue();
                        count = CheckerKeywords.Count;
                    }
                    if (!kw.VideoOnFirstPage.HasValue)
                    {
                        count = count + Threads.Count;
                        OnNotify(count + " Keywords Left");
                        LineBasedBrowser lbb = new LineBasedBrowser();

                        string html = lbb.DownloadString("http://www.google.com/search?q=" + TextProcessing.UrlEncode(kw.Name));
                        // An empty download skips the keyword with continue. VideoOnFirstPage
                        // stays null and ProcessedItems is not incremented, so the progress
                        // control can end below its total.
                        if (html == "")
                        {
                            continue;
                        }
                        if (System.Text.RegularExpressions.Regex.IsMatch(html, @"youtube.com/watch", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            kw.VideoOnFirstPage = true;
                        }
                        else
                        {
                            kw.VideoOnFirstPage = false;
                        }
                        if (!Running)
                            throw new Exception("Stopped");
                        if (statuscontrol != null)
                        {
                            // Counts one checked keyword against the total the control was
                            // initialised with in StartCheckingFirstPageResults.
                            statuscontrol.ProcessedItems++;
                        }
                        LastException = "All Keywords checked for videos on first page.";
                    }
                }
            }
            catch (Exception exc)
            {
                LastException = exc.Message;
            }
            finally
            {
                lock (Threads)
                {
                    Threads.Remove(Thread.CurrentThread);
                    OnNotify((CheckerKeywords.Count + Threads.Count) + " Keywords Left");
                    if (Threads.Count == 0)
                    {
                        Running = false;
                        OnNotify("All Keywords checked for videos on first page.");
                        if (statuscontrol != null)
                        {
                            statuscontrol.IsBusy = false;
                        }
                        if (TaskCompletedEvent != null)
                        {
                            TaskCompletedEvent(LastException);
                        }
                    }
                }
            }
        }
        #endregion

        #region Getting Uploader Stats
        /// <summary>
        /// Worker for StartUploaderVideoSearchResults. For each search result, it loads up to 50 of
        /// the uploader's uploads and then fills in channel totals with GetUploaderStats.
        /// UploaderStatsFoundEvent fires even when the uploads call returned null because the feed
        /// had no entries, so handlers can receive null. Errors such as a non-public channel end
        /// this thread.
        /// </summary>
        private void UploaderVideosThreadProc()
        {
            try
            {
                Running = true;
                OnNotify(Threads.Count + " Threads Running...");
                while (UploaderQueue.Count > 0)
                {
                    if (!Running)
                        break;
                    YoutubeSearchResult uploader;
                    int count;
                    lock (UploaderQueue)
                    {
                        if (UploaderQueue.Count == 0)
                            break;
                        uploader = UploaderQueue.Dequeue();
                        count = UploaderQueue.Count;
                    }
                    count = count + Threads.Count;
                    OnNotify(count + " Uploader Left To Check");

                    UploaderStats res = GetUploaderVideosResults(uploader);
                    if (res != null)
                    {
                        GetUploaderStats(res);
                    }
                    if (UploaderStatsFoundEvent != null)
                    {
                        UploaderStatsFoundEvent(res);
                    }
                    if (!Running)
                        throw new Exception("Stopped");
                    LastException = "Uploader Stats Found Successfully";
                }
            }
            catch (Exception exc)
            {
                LastException = exc.Message;
            }
            finally
            {
                lock (Threads)
                {
                    Threads.Remove(Thread.CurrentThread);
                    OnNotify((UploaderQueue.Count + Threads.Count) + " Keywords Left");
                    if (Threads.Count == 0)
                    {
                        Running = false;
                        OnNotify("Task Completed");
                        if (TaskCompletedEvent != null)
                        {
                            TaskCompletedEvent(LastException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the uploads URL by appending /uploads to the result's UploaderUrl. UploaderUrl
        /// must therefore be the channel feed URI that ParseVideoObject reads from the entry's
        /// author uri. Returns null when the feed has no entry array. An empty download throws a
        /// readable message, and the browser's LastException is used to tell a bad request from a
        /// network failure.
        /// </summary>
        private UploaderStats GetUploaderVideosResults(YoutubeSearchResult lvi)
        {
            UploaderStats results = new UploaderStats();
            try
            {
                LineBasedBrowser lbb = new LineBasedBrowser();

                string UploadValues = lbb.DownloadString(lvi.UploaderUrl + "/uploads?max-results=50&alt=json");
                if (!Running)
                    throw new Exception("Stopped");
                if (UploadValues == "")
                {
                    if (lbb.LastException.ToLower().Contains("bad request"))
                    {
                        throw new Exception("Uploader's channel information is not public.");
                    }
                    throw new Exception("Please check network connection or proxies");
                }
                JObject jJsono = JObject.Parse(UploadValues);
                JObject jJson = (JObject)jJsono["feed"];
                JArray jEntry = (JArray)jJson["entry"];
                if (jEntry == null)
                {
                    return null;
                }
                YoutubeSearchResults res = ParseJArray(jEntry);
                results.AddRange(res);
                results.UploaderName = lvi.UploaderName;
                results.UploaderUrl = lvi.UploaderUrl;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so the worker's catch records the original message in
                // LastException.
                throw;
            }
            return results;
        }

        /// <summary>
        /// Works like the private overload, but builds the feed URL from a user name and leaves
        /// UploaderUrl unset. GetUploaderStats then looks the channel up by name.
        /// </summary>
        public UploaderStats GetUploaderVideosResults(string UploaderName)
        {
            UploaderStats results = new UploaderStats();
            try
            {
                LineBasedBrowser lbb = new LineBasedBrowser();

                string UploadValues = lbb.DownloadString("http://gdata.youtube.com/feeds/api/users/" + UploaderName + "/uploads?max-results=50&alt=json");
                if (!Running)
                    throw new Exception("Stopped");
                if (UploadValues == "")
                {
                    if (lbb.LastException.ToLower().Contains("bad request"))
                    {
                        throw new Exception("Uploader's channel information is not public.");
                    }
                    throw new Exception("Please check network connection or proxies");
                }
                JObject jJsono = JObject.Parse(UploadValues);
                JObject jJson = (JObject)jJsono["feed"];
                JArray jEntry = (JArray)jJson["entry"];
                if (jEntry == null)
                {
                    return null;
                }
                YoutubeSearchResults res = ParseJArray(jEntry);
                results.AddRange(res);
                results.UploaderName = UploaderName;
            }
            catch (Exception)
            {
                throw;
            }
            return results;
        }

        /// <summary>
        /// Fills in subscriber, channel view and upload view totals in place and returns the same
        /// object. It returns null only when the reply has no entry. It uses UploaderUrl when that
        /// is set and otherwise the user feed for UploaderName. All other failures are swallowed,
        /// keeping the fields set before the failure: if subscriberCount parses but viewCount is
        /// missing, only TotalSubscribers is filled.
        /// </summary>
        public UploaderStats GetUploaderStats(UploaderStats UploaderName)
        {
            try
            {
                LineBasedBrowser lbb = new LineBasedBrowser();
                string res = "";
                if (string.IsNullOrEmpty(UploaderName.UploaderUrl))
                {
                    res = lbb.DownloadString("http://gdata.youtube.com/feeds/api/users/" + UploaderName.UploaderName + "?alt=json");
                }
                else
                {
                    res = lbb.DownloadString(UploaderName.UploaderUrl + "?alt=json");
                }
                if (res == "")
                {
                    throw new Exception("Please check network connection");
                }
                if (!Running)
                    throw new Exception("Stopped");
                JObject jJsono = JObject.Parse(res);
                JObject jEntry = (JObject)jJsono["entry"];
                if (jEntry == null)
                {
                    return null;
                }
                jEntry = (JObject)jEntry["yt$statistics"];
                UploaderName.TotalSubscribers = long.Parse(jEntry["subscriberCount"].ToString());
                UploaderName.ChannelViews = long.Parse(jEntry["viewCount"].ToString());
                UploaderName.TotalVideoViews = long.Parse(jEntry["totalUploadViews"].ToString());
            }
            catch (Exception)
            {
            }
            return UploaderName;
        }
        #endregion

        #region Getting all youtube video result pages
        /// <summary>
        /// Pages through the gdata search feed 50 entries at a time until at least the instance's
        /// NumberOfResults are collected, the feed runs out or the job stops. Whole pages are kept,
        /// so a target of 120 fetches start-index 1, 51 and 101, giving up to 150 results. Errors
        /// are swallowed and the results gathered so far are returned.
        /// </summary>
        public YoutubeSearchResults GetYoutubeResults(string Keyword)
        {
            YoutubeSearchResults Results = new YoutubeSearchResults();
            try
            {
                int StartIndex = 1;
                do
                {
                    LineBasedBrowser lbb = new LineBasedBrowser();
                    int counter = 0;
                    string UploadValues;
                    // Each page gets up to six attempts: one with a default browser, then five
                    // more, each through a new browser set to a random proxy from ProxyCollection.
                    // When all six replies are empty, the throw below ends the paging.
                    while (true)
                    {
                        UploadValues = lbb.DownloadString("https://gdata.youtube.com/feeds/api/videos?q=" + TextProcessing.UrlEncode(Keyword) + "&start-index=" + StartIndex + "&max-results=50&v=2&alt=json", 1);
                        if (!Running)
                            throw new Exception("Stopped");
                        if (UploadValues != "")
                            break;
                        else
                        {
                            if (counter >= 5)
                                break;
                            counter++;
                            lbb = new LineBasedBrowser()
                            {
                                CurrentProxy = ProxyCollection.GetRandomWebProxy()
                            };
                            continue;
                        }
                    }
                    if (UploadValues == "")
                        throw new Exception("Please check network connection or proxies");
                    JObject jJson = JObject.Parse(UploadValues);
                    jJson = (JObject)jJson["feed"];
                    JArray jEntry = (JArray)jJson["entry"];
                    // A page without an entry array marks the end of the results, so paging stops
                    // there and keeps what was gathered.
                    if (jEntry == null) break;
                    YoutubeSearchResults res = ParseJArray(jEntry);
                    Results.AddRange(res);
                    // start-index counts from 1, so pages begin at 1, 51, 101 and so on.
                    StartIndex += 50;
                }
                while (Results.Count < NumberOfResults && Running);
            }
            catch (Exception)
            {
            }
            return Results;
        }

        /// <summary>
        /// Uses the same paging and retries as the one-argument overload, but takes the result
        /// target as a parameter that hides the field. The request also omits the extra
        /// DownloadString argument.
        /// </summary>
        public YoutubeSearchResults GetYoutubeResults(string Keyword, int NumberOfResults)
        {
            YoutubeSearchResults Results = new YoutubeSearchResults();
            try
            {
                int StartIndex = 1;
                do
                {
                    LineBasedBrowser lbb = new LineBasedBrowser();
                    int counter = 0;
                    string UploadValues;
                    while (true)
                    {
                        UploadValues = lbb.DownloadString("https://gdata.youtube.com/feeds/api/videos?q=" + TextProcessing.UrlEncode(Keyword) + "&start-index=" + StartIndex + "&max-results=50&v=2&alt=json");
                        if (!Running)
                            throw new Exception("Stopped");
                        if (UploadValues != "")
                            break;
                        else
                        {
                            if (counter >= 5)
                                break;
                            counter++;
                            lbb = new LineBasedBrowser()
                            {
                                CurrentProxy = ProxyCollection.GetRandomWebProxy()
                            };
                            continue;
                        }
                    }
                    if (UploadValues == "")
                        throw new Exception("Please check network connection or proxies");
                    JObject jJson = JObject.Parse(UploadValues);
                    jJson = (JObject)jJson["feed"];
                    JArray jEntry = (JArray)jJson["entry"];
                    if (jEntry == null) break;
                    YoutubeSearchResults res = ParseJArray(jEntry);
                    Results.AddRange(res);
                    StartIndex += 50;
                }
                while (Results.Count < NumberOfResults && Running);
            }
            catch (Exception)
            {
            }
            return Results;
        }
        #endregion

        #region JSON to YoutubeSearchResults
        /// <summary>
        /// Entries that ParseVideoObject cannot read come back as null and are left out, so the
        /// result can be shorter than the array.
        /// </summary>
        public YoutubeSearchResults ParseJArray(JArray jarray)
        {
            YoutubeSearchResults Results = new YoutubeSearchResults();
            foreach (JToken v in jarray)
            {
                YoutubeSearchResult sr = ParseVideoObject(v);
                if (sr != null)
                {
                    Results.Add(sr);
                }
            }
            return Results;
        }

        /// <summary>
        /// Reads one gdata JSON entry, whose text values sit under $t keys. Most fields are read in
        /// their own guarded step, so a missing or malformed field leaves that property at its
        /// default while the others are still filled. A failure outside those guards, such as an
        /// entry with no link array, makes the whole method return null.
        /// </summary>
        public static YoutubeSearchResult ParseVideoObject(JToken v)
        {
            try
            {
                YoutubeSearchResult v1 = new YoutubeSearchResult();
                var published = v["published"];
                if (published != null)
                {
                    try
                    {
                        DateTime pub = (DateTime)published["$t"];
                        v1.PublishedDate = pub;
                    }
                    catch { }
                }
                JArray jlink = (JArray)v["link"];
                foreach (JToken l in jlink)
                {
                    string rel = ((string)l["rel"]);
                    if (rel == "alternate")
                    {
                        rel = ((string)l["href"]);
                        // Everything from &feature on is cut from the alternate link. For example,
                        // watch?v=abc&feature=x becomes watch?v=abc, and only the first alternate
                        // link is used.
                        int index = rel.IndexOf("&feature");
                        if (index > -1)
                        {
                            rel = rel.Remove(index);
                        }
                        v1.Url = rel;
                        break;
                    }
                }

                var jrate = v["yt$rating"];
                if (jrate != null)
                {
                    string likess = (string)jrate["numLikes"];
                    long ll;
                    // Counts arrive as strings. TryParse leaves Likes and Dislikes unset when a
                    // value is missing or not numeric.
                    if (long.TryParse(likess, out ll))
                    {
                        v1.Likes = ll;
                    }
                    likess = (string)jrate["numDislikes"];
                    if (long.TryParse(likess, out ll))
                    {
                        v1.Dislikes = ll;
                    }
                }

                jrate = v["gd$rating"];
                if (jrate != null)
                {
                    try
                    {
                        // The average rating is rounded to two decimals. For example, 4.8765 is
                        // stored as 4.88.
                        v1.Rating = (float)Math.Round((float)jrate["average"], 2);
                    }
                    catch { }
                }

                try
                {
                    // Only the first author is read. When the author data is absent, the catch
                    // leaves both UploaderName and UploaderUrl unset.
                    JToken uploader = v["author"][0]["name"]["$t"];
                    v1.UploaderName = (string)uploader;
                    v1.UploaderUrl = (string)v["author"][0]["uri"]["$t"];
                }
                catch { }
                try
                {
                    var comment = v["gd$comments"];
                    if (comment != null)
                    {
                        comment = comment["gd$feedLink"];
                        if (comment != null)
                        {
                            // countHint is read as an int and then widened to long. A count beyond
                            // the int range throws, and Comments stays unset.
                            v1.Comments = (long)(int)comment["countHint"];
                        }
                    }
                }
                catch { }

                var viewss = v["yt$statistics"];
                if (viewss != null)
                {
                    try
                    {
                        string views = (string)viewss["viewCount"];
                        long vim;
                        if (long.TryParse(views, out vim))
                        {
                            v1.Views = vim;
                        }
                        views = (string)viewss["favoriteCount"];
                        if (long.TryParse(views, out vim))
                        {
                            v1.FavoriteCount = vim;
                        }
                    }
                    catch { }
                }

                var t = v["title"];
                if (t != null)
                {
                    v1.Title = (string)t["$t"];
                }
                var group = v["media$group"];
                if (group != null)
                {
                    try
                    {
                        v1.Description = TextProcessing.StripHTMLTags((string)group["media$description"]["$t"]);
                        v1.Category = (string)group["media$category"][0]["$t"];
                    }
                    catch { }
                }

                var keywords = group?["media$keywords"];
                if (keywords != null)
                {
                    try
                    {
                        // Keywords holds the JSON text of the media$keywords token, not a parsed
                        // list.
                        v1.Keywords = (keywords).ToString();
                    }
                    catch { }
                }

                var duration = group?["yt$duration"];
                if (duration != null)
                {
                    try
                    {
                        v1.DurationSeconds = int.Parse(duration["seconds"].ToString());
                    }
                    catch { }
                }
                return v1;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region GetVideoIDFromUrl
        public static string GetVideoIDFromUrl(string url)
        {
            string retVal=url;
            string videoId = "";
            try
            {
                LineBasedBrowser lbb = new LineBasedBrowser();
                var uri = new Uri(lbb.FormatUrl(url));
                if (!uri.Host.ToLower().Contains("youtube.") && !uri.Host.ToLower().Contains("youtu.be"))
                {
                    return "";
                }
            }
            catch { }
            if (retVal.ToLower().Contains("youtube.") || retVal.ToLower().Contains("youtu.be"))
            {
                var parts = retVal.Split("/?=.&;,|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < parts.Length; i++)
                {
                    var s = parts[i].ToLower();
                    if ((s == "v" || s == "embed" || s == "be") && i + 1 < parts.Length)
                    {
                        videoId = parts[i + 1];
                        break;
                    }
                }
            }
            for (int i = 0; i < videoId.Length; i++)
            {
                if (videoId[i] > 512)
                {
                    videoId = videoId.Replace(videoId[i], ' ');
                }
            }

            if (!string.IsNullOrEmpty(videoId))
            {
                return videoId;
            }
            // Reached only when splitting found no ID. The text after the first ? is split on &,
            // and the last v= parameter wins. Spaces are then removed, so v=ab&v=cd yields cd.
            if (url.Contains("v="))
            {
                url = url.Substring(url.IndexOf("?") + 1);
                var splits = url.Split(new char[] { '&' });
                var vid = "";
                foreach (var s in splits)
                {
                    if (s.StartsWith("v="))
                    {
                        vid = s.Substring(s.IndexOf("v=") + 2);
                    }
                }
                for (int i = 0; i < vid.Length; i++)
                {
                    if (vid[i] > 512)
                    {
                        vid = vid.Replace(vid[i], ' ');
                    }
                }
                vid = vid.Replace(" ", "");
                return vid;
            }
            // Handles the v/ form: takes the text after the first v/ up to the first &. Null is
            // returned when none of the rules match.
            if (url.Contains("v/"))
            {
                url = url.Substring(url.IndexOf("v/") + 2);
                url = url.Split(new char[] { '&' })[0];
                return url;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Clears Running, which every worker checks between steps, and calls
        /// WebMethods.StopAllRequests. Workers then leave through their finally blocks, and the
        /// last one raises TaskCompletedEvent.
        /// </summary>
        public void StopAll()
        {
            Running = false;
            WebMethods.StopAllRequests();
        }

        /// <summary>
        /// Turns insight JSON plus the page HTML into one chart for each metric present: views,
        /// watch-time, shares or subscribers. day.data is the shared timestamp axis, and each
        /// metric object supplies daily and cumulative arrays. Input containing "failed" in any
        /// case is thrown back as the message. The "Couldn't load data" text from
        /// GetYoutubeStatGraph contains neither, so it reaches JObject.Parse, which throws on it.
        /// </summary>
        public static YoutubeInsightGraphDictionaries ParseYoutubeStatGraph(string graphJson, string html)
        {
            if (string.IsNullOrEmpty(graphJson))
            {
                throw new Exception("Error in loading graph data");
            }
            if (graphJson.ToLower().Contains("failed"))
            {
                throw new Exception(graphJson);
            }
            YoutubeInsightGraphDictionaries ret = new YoutubeInsightGraphDictionaries();


            JObject jJson = JObject.Parse(graphJson);
            var jday = jJson["day"];
            if (jday == null)
            {
                throw new Exception("Graph data is not valid");
            }
            JArray jdays = (JArray)jJson["day"]["data"];
            if (jdays == null)
            {
                throw new Exception("Graph data is not valid");
            }
            var jtok = jJson["views"];
            // This browser only holds the HTML for FindNode lookups and downloads nothing.
            LineBasedBrowser lbb = new LineBasedBrowser()
            {
                DocumentText = html
            };
            if (jtok != null)
            {
                var dess = lbb.FindNode("td", "data-metric-css", "stats-metric-views");
                // The metric cell's text is trimmed and split on newlines: the first line becomes
                // the chart title and the second the description. A cell with a single line throws
                // IndexOutOfRangeException, and a missing cell throws on InnerText.
                string[] tempsplit = dess.InnerText.Trim().Split('\n');
                YoutubeInsightChart res = ParseYoutubeStatGraph(jtok, jdays, tempsplit[0], tempsplit[1], "Views");
                ret.Add(res);
            }
            jtok = jJson["watch-time"];
            if (jtok != null)
            {
                var dess = lbb.FindNode("td", "data-metric-css", "stats-metric-watch-time");
                string[] tempsplit = dess.InnerText.Trim().Split('\n');
                YoutubeInsightChart res = ParseYoutubeStatGraph(jtok, jdays, tempsplit[0], tempsplit[1], "Watch Time");
                ret.Add(res);
            }
            jtok = jJson["shares"];
            if (jtok != null)
            {
                var dess = lbb.FindNode("td", "data-metric-css", "stats-metric-shares");
                string[] tempsplit = dess.InnerText.Trim().Split('\n');
                YoutubeInsightChart res = ParseYoutubeStatGraph(jtok, jdays, tempsplit[0], tempsplit[1], "Shares");
                ret.Add(res);
            }
            jtok = jJson["subscribers"];
            if (jtok != null)
            {
                var dess = lbb.FindNode("td", "data-metric-css", "stats-metric-subscribers");
                string[] tempsplit = dess.InnerText.Trim().Split('\n');
                YoutubeInsightChart res = ParseYoutubeStatGraph(jtok, jdays, tempsplit[0], tempsplit[1], "Subscribers");
                ret.Add(res);
            }

            return ret;
        }

        /// <summary>
        /// Pairs Days[i] with values[i] for both the daily and the cumulative series, stopping at
        /// the shorter array, so extra timestamps or values are dropped. Timestamps go through
        /// DateTimeAjax.JavaTimeStampToDateTime. Values are cast to long, which truncates any
        /// fraction: 12.7 becomes 12.
        /// </summary>
        private static YoutubeInsightChart ParseYoutubeStatGraph(JToken ViewsDaily1, JArray Days, string ChartTitle, string Description, string SeriesName)
        {
            JArray values = (JArray)ViewsDaily1["daily"]["data"];
            YoutubeInsightChart ret = new YoutubeInsightChart();
            ret.Title = ChartTitle.Trim();
            ret.Description = Description.Trim();
            ret.Daily = new YoutubeInsightGraphModel();
            ret.Daily.SeriesName = "Daily " + SeriesName;
            ret.Daily.ChartName = "Daily " + SeriesName;
            for (int i = 0; i < Days.Count && i < values.Count; i++)
            {
                double ts = (double)Days[i];
                DateTime time = DateTimeAjax.JavaTimeStampToDateTime(ts);
                double val = (double)values[i];
                var item = new KeyValuePair<DateTime, long>(time, (long)val);
                ret.Daily.Add(item);
            }
            values = (JArray)ViewsDaily1["cumulative"]["data"];
            ret.Cumulative = new YoutubeInsightGraphModel();
            ret.Cumulative.SeriesName = "Cumulative " + SeriesName;
            ret.Cumulative.ChartName = "Cumulative " + SeriesName;
            for (int i = 0; i < Days.Count && i < values.Count; i++)
            {
                double ts = (double)Days[i];
                DateTime time = DateTimeAjax.JavaTimeStampToDateTime(ts);
                double val = (double)values[i];
                var item = new KeyValuePair<DateTime, long>(time, (long)val);
                ret.Cumulative.Add(item);
            }
            return ret;
        }

        /// <summary>
        /// Loads the video page and sets it as the browser's DocumentText before passing that
        /// browser to YouTubeUtility.CreateAjaxlbb. That call yields a second browser and a
        /// session_token, which is sent with the insight_ajax statistics request for the video ID.
        /// Any failure returns the fixed text "Couldn't load data" instead of throwing, so callers
        /// get a string in every case.
        /// </summary>
        public static string GetYoutubeStatGraph(string url)
        {
            try
            {
                string vid = GetVideoIDFromUrl(url);
                LineBasedBrowser lbb = new LineBasedBrowser();
                string html = lbb.DownloadString(url, 1);
                if (html == "")
                {
                    throw new Exception("Error in loading page");
                }
                lbb.DocumentText = html;
                string session_token;
                LineBasedBrowser lbb2 = YouTubeUtility.CreateAjaxlbb(lbb, "insight_ajax", out session_token);
                html = lbb2.DownloadString(string.Format("http://www.youtube.com/insight_ajax?v={0}&action_get_statistics_and_data=1", vid),
                                                          "session_token=" + session_token, "");
                return html;

            }
            catch
            {
            }

            return "Couldn't load data";
        }
	}
}
