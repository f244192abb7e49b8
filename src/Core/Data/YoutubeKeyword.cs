/*
 * Holds one researched keyword for binding in WPF lists: its text, word and character counts,
 * three monthly search volumes and a first-page video flag. The Name shown to callers is built on
 * every read from an optional prefix and suffix around the stored keyword, so Characters and the
 * CSV line use that combined form. Every setter raises PropertyChanged, and raising it sends each
 * handler to its own dispatcher when that handler belongs to a UI object on another thread.
 * GetHeaderLine and GetCSVLine produce matching seven-column rows for export.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using GlobalHelper;
using GlobalHelper.Collection;
using GlobalHelper.Converters;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeKeyword : INotifyPropertyChanged,ICheckable
    {
        /// <summary>
        /// A Brush cannot be binary-serialized, so it is excluded. Binary deserialization runs no
        /// field initializers, so a restored instance has this field null rather than Transparent.
        /// </summary>
        [NonSerialized]
        private Brush _BackgroundColor = Brushes.Transparent;
        public Brush BackgroundColor
        {
            get { return _BackgroundColor; }
            set
            {
                _BackgroundColor = value; OnPropertyChanged("BackgroundColor");
            }
        }
        
        /// <summary>
        /// The column order here must match the argument order in GetCSVLine, because export writes
        /// this line and then one data row per keyword under it.
        /// </summary>
        public static string GetHeaderLine()
        {
            return "Keywords,Words,Characters,Broad Monthly Searches,Phrase Monthly Searches,Exact Monthly Searches,Video on Google's First Page";
        }

        /// <summary>
        /// Volumes pass through ValueFormatter, which the list's ImportCSV reverses with
        /// ConvertBack. The first-page flag becomes Yes/No text through BooleanToYesNoConverter.
        /// Quotes in the keyword are doubled, so the row reads back as written.
        /// </summary>
        public string GetCSVLine()
        {
            ValueFormatter vf = new ValueFormatter();
            BooleanToYesNoConverter btyn = new BooleanToYesNoConverter();

            string line = string.Format("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\"",
                Name.Replace("\"", "\"\""), Words, Characters,vf.Convert(BroadMonthlySearches),vf.Convert(PhraseMonthlySearches),
                vf.Convert(ExactMonthlySearches),btyn.Convert(VideoOnFirstPage,typeof(bool),null,null));
            
            return line;
        }


        /// <summary>
        /// Holds three states: null until a value is assigned, then true or false.
        /// </summary>
        private bool? _VideoOnFirstPage = null;
        public bool? VideoOnFirstPage
        {
            get
            {
                return _VideoOnFirstPage;
            }
            set
            {
                _VideoOnFirstPage = value;
                this.OnPropertyChanged("VideoOnFirstPage");
            }
        }

        private bool _IsChecked;
        public bool IsChecked
        {
            get
            {
               return _IsChecked;
            }
            set
            {
               _IsChecked = value;
               this.OnPropertyChanged("IsChecked");
            }
        }


        private string _Name;
        private YoutubeSearchResults _YoutubeResults = new YoutubeSearchResults();
        public string Name
        {
            get
            {
                // Trim removes only the outer spaces left by an empty prefix or suffix. For
                // example, prefix "best", stored "running shoes" and suffix "" give "best running
                // shoes ", which trims to "best running shoes".
                return (this._AddToBeginningText + " " + _Name + " " + this._AddToEndText).Trim();
            }
            set
            {
                _Name = value;
                OnCombinedNameChanged();
            }
        }

        /// <summary>
        /// Called whenever the stored keyword, the prefix or the suffix changes: raises Name and
        /// Characters, and recounts Words from the combined Name, so a prefix already set is counted.
        /// </summary>
        private void OnCombinedNameChanged()
        {
            OnPropertyChanged("Name");
            OnPropertyChanged("Characters");
            Words = WordCounting.CountWords(Name);
        }

        private int _Words;

        public int Words
        {
            get { return _Words; }
            set { _Words = value; OnPropertyChanged("Words"); }
        }

        public YoutubeSearchResults YoutubeResults
        {
            get
            {
                return _YoutubeResults;
            }
            set
            {
                _YoutubeResults = value;
                OnPropertyChanged("YoutubeResults");
            }
        }

        
        private long? _BroadMonthlySearches;

        public long? BroadMonthlySearches
        {
            get { return _BroadMonthlySearches; }
            set { _BroadMonthlySearches = value; OnPropertyChanged("BroadMonthlySearches"); }
        }

        private long? _PhraseMonthlySearches;

        public long? PhraseMonthlySearches
        {
            get { return _PhraseMonthlySearches; }
            set { _PhraseMonthlySearches = value; OnPropertyChanged("PhraseMonthlySearches"); }
        }

        private long? _ExactMonthlySearches;

        public long? ExactMonthlySearches
        {
            get { return _ExactMonthlySearches; }
            set { _ExactMonthlySearches = value; OnPropertyChanged("ExactMonthlySearches"); }
        }
            
        private string _Parent;

        public string Parent
        {
            get { return _Parent; }
            set { _Parent = value; OnPropertyChanged("Parent"); }
        }

        public int Characters
        {
            get
            {
                // Computed from Name on each read, so it includes the prefix, the suffix and their
                // joining spaces. OnCombinedNameChanged raises its change notification.
                return Name.Length;
            }
        }

        private string _AddToEndText = "";

        public string AddToEndText
        {
            get { return _AddToEndText; }
            // Raising Name makes bound views re-read the combined text that this value is part of.
            set { _AddToEndText = value; OnPropertyChanged("AddToEndText"); OnCombinedNameChanged(); }
        }


        private string _AddToBeginningText = "";

        public string AddToBeginningText
        {
            get { return _AddToBeginningText; }
            set { _AddToBeginningText = value; OnPropertyChanged("AddToBeginningText"); OnCombinedNameChanged(); }
        }

        /// <summary>
        /// The event is kept out of serialization so that subscribers, such as windows, are not
        /// serialized with the keyword.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string Property)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(Property));
        }
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                // Handlers are invoked one by one, so each can be sent to the thread that owns it.
                foreach (PropertyChangedEventHandler eventHandler in PropertyChanged.GetInvocationList())
                {
                    var dispatcherObject = eventHandler.Target as System.Windows.Threading.DispatcherObject;

                    // A handler whose target is a DispatcherObject on another thread is queued
                    // asynchronously at DataBind priority. Every other handler runs synchronously
                    // on the caller's thread, including one with no target such as a static
                    // method.
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    {
                        dispatcherObject.Dispatcher.BeginInvoke(
                            System.Windows.Threading.DispatcherPriority.DataBind,
                            eventHandler,
                            this,
                            new object[] { e });
                    }
                    else
                    {
                        eventHandler(this, e);
                    }
                }
            }
        }
        
    }


}
