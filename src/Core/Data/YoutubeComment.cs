/*
 * Models a queued comment and a list of them for WPF binding. Each item carries the comment text,
 * a target video, username and password fields, a status and an owning account, and derives its
 * row colour from the status text. Setting Status also raises BackgroundColor, so bound rows
 * recolour without a separate notification. The list reads and writes CSV line by line in its own
 * column layout, and can return one random item. Change notifications send each handler to its
 * owning dispatcher, the same way as in the keyword class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using GlobalHelper;
using GlobalHelper.Collection;
using GlobalHelper.Converters;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class CommentItem:INotifyPropertyChanged,ICheckable
    {
        
        private string _Comment;

        public string Comment
        {
            get { return _Comment; }
            set
            {
                _Comment = value; OnPropertyChanged("Comment");
            }
        }

        private string _CommentID;

        public string CommentID
        {
            get { return _CommentID; }
            set
            {
                _CommentID = value; OnPropertyChanged("CommentID");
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

        

        private string _YoutubeVideo;
        /// <summary>
        /// Full Url Required
        /// </summary>
        public string YoutubeVideo
        {
            get
            {
                return _YoutubeVideo;
            }
            set
            {
                _YoutubeVideo = value;
                this.OnPropertyChanged("YoutubeVideo");
            }
        }

        private bool _AddedAuto;

        public bool AddedAuto
        {
            get { return _AddedAuto; }
            set
            {
                _AddedAuto = value;
                OnPropertyChanged("AddedAuto");
            }
        }



        /// <summary>
        /// The getter turns null into an empty string, so the Contains checks in BackgroundColor
        /// never receive null.
        /// </summary>
        private string _Status = "";
        public string Status
        {
            get
            {
                
                if (_Status == null)
                {
                    _Status = "";
                }
                return _Status;
                
            }
            set
            {
                _Status = value;
                OnPropertyChanged("Status");
                OnPropertyChanged("BackgroundColor");
            }
        }
        private string _Username;

        public string Username
        {
            get { return _Username; }
            set { _Username = value; OnPropertyChanged("Username"); }
        }

        private string _Password;

        public string Password
        {
            get { return _Password; }
            set { _Password = value; OnPropertyChanged("Password"); }
        }

        /// <summary>
        /// Starts at 1 for a new item.
        /// </summary>
        private int _RatingCount=1;
        public int RatingCount
        {
            get
            {
                return this._RatingCount;
            }
            set
            {
                _RatingCount = value; OnPropertyChanged("RatingCount");
            }
        }

        private YoutubeAccount _Account;
        public YoutubeAccount Account
        {
            get
            {
                return _Account;
            }
            set
            {
                _Account = value; OnPropertyChanged("Account");
            }
        }

        private string _ChannelName;

        public string ChannelName
        {
            get { return _ChannelName; }
            set { _ChannelName = value; OnPropertyChanged("ChannelName"); }
        }


        /// <summary>
        /// The tests run in order as case-sensitive substring checks, so a status containing both
        /// "Failed" and "Success" is salmon. A status such as "Enqueued 3" is grey, and any status
        /// that matches none of the tests is transparent.
        /// </summary>
        public Brush BackgroundColor
        {
            get
            {
                if (this.Status.Contains("Failed"))
                {
                    return Brushes.LightSalmon;
                }
                else if (this.Status.Contains("Success"))
                {
                    return Brushes.LightGreen;
				}
				else if (this.Status.Contains("Enqueued")) {
					return Brushes.LightGray;
				}
                else
                {
                    return Brushes.Transparent;
                }
            }
        }




        /// <summary>
        /// The event is kept out of serialization so that subscribers are not serialized with the
        /// item.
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
                foreach (PropertyChangedEventHandler eventHandler in PropertyChanged.GetInvocationList())
                {
                    var dispatcherObject = eventHandler.Target as System.Windows.Threading.DispatcherObject;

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

        /// <summary>
        /// Makes a shallow copy: the clone shares the same Account object and the same event
        /// subscribers as the original.
        /// </summary>
        public CommentItem Clone()
        {
            return (CommentItem)this.MemberwiseClone();
        }
    }

    [Serializable]
    public class CommentItems:MTObservableCollection<CommentItem>, IExportAndImportable
    {
        /// <summary>
        /// Only the comment text has its quotes doubled; the other fields are written inside quotes
        /// unchanged. The third column holds YoutubeVideo under the header "Channel Url", in the
        /// column order that ImportCSV reads.
        /// </summary>
        public void ExportCSV(string filename,bool Selected=false)
        {
            using (StreamWriter sw = new StreamWriter(filename))
            {
                sw.WriteLine("Comment,CommentID,Channel Url,Username,Password,Status");

                IEnumerable<CommentItem> comments = this;
                if (Selected)
                {
                    comments = this.Where(s => s.IsChecked);
                }

                foreach (var item in comments)
                {
                    sw.WriteLine("\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\"",
                        item.Comment.Replace("\"", "\"\""),item.CommentID,item.YoutubeVideo,item.Username,item.Password,item.Status);
                }

                sw.Close();
            }
        }
        /// <summary>
        /// The first line is always skipped as a header. A later line with fewer than five fields
        /// is dropped silently, and a sixth field becomes Status when present. Fields are read in
        /// this order: comment, CommentID, video, username, password.
        /// </summary>
        public void ImportCSV(string filename)
        {
            string[] lines = File.ReadAllLines(filename);
            this.Clear();
            bool first = true;
            foreach (var line in lines)
            {
                if (first)
                {
                    first = false;
                    continue;
                }
                string[] ss = CSVHelper.SplitCSV(line);

                if (ss.Length >= 5)
                {
                    CommentItem ci = new CommentItem();
                    ci.Comment = ss[0].Trim();
                    ci.CommentID = ss[1].Trim();
                    ci.YoutubeVideo = ss[2].Trim();
                    ci.Username = ss[3].Trim();
                    ci.Password = ss[4].Trim();
                    if (ss.Length > 5)
                    {
                        ci.Status = ss[5].Trim();
                    }
                    this.Add(ci);
                }
            }
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so n falls between 0 and Count-1. The method
        /// returns null for an empty list, and also when any exception is thrown, for example if
        /// the list shrinks between the count check and the index.
        /// </summary>
        public CommentItem GetRandomComment()
        {
			try {


				if (this.Count == 0) {
					return null;
				}

				Random r = new Random();
				int n = r.Next(0, this.Count);

				if (n == this.Count)
					n--;

				return this[n];
			} catch {
				

			}
			return null;
        }
    }
}
