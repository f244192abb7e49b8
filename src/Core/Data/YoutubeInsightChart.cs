/*
 * A bindable chart pairing a daily series with a cumulative series, under a title, a description
 * and a visibility. Setting any property raises PropertyChanged with that property's name.
 * Handlers on a WPF dispatcher other than the current thread receive the change asynchronously at
 * DataBind priority, and all others are called at once.
 */
using System;
using System.Windows;
using System.ComponentModel;
using GlobalHelper.Collection;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeInsightChart : INotifyPropertyChanged
    {
        private string _Title;

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                this.OnPropertyChanged("Title");
            }
        }
        
        private string _Description;

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                this.OnPropertyChanged("Description");
            }
        }

        private Visibility _Visible;

        public Visibility Visible
        {
            get { return _Visible; }
            set
            {
                _Visible = value;
                this.OnPropertyChanged("Visible");
            }
        }
        
        /// <summary>
        /// Replacing the whole series raises a change for Daily; changes to the points inside it
        /// are reported by that series itself.
        /// </summary>
        private YoutubeInsightGraphModel _Daily;

        public YoutubeInsightGraphModel Daily
        {
            get { return _Daily; }
            set
            {
                _Daily = value;
                this.OnPropertyChanged("Daily");
            }
        }

        /// <summary>
        /// Same rule as Daily, for the running-total series.
        /// </summary>
        private YoutubeInsightGraphModel _Cumulative;

        public YoutubeInsightGraphModel Cumulative
        {
            get { return _Cumulative; }
            set
            {
                _Cumulative = value;
                this.OnPropertyChanged("Cumulative");
            }
        }
				/// <summary>
				/// Not serialized, so deserialized charts start with no subscribers.
				/// </summary>
				[field: NonSerialized]
				public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string Property)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(Property));
		}
		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler ev = this.PropertyChanged;
			if (ev != null)
			{
				// Handlers are checked one at a time, because each may be bound to a different
				// thread.
				var delegates = ev.GetInvocationList();
				foreach (PropertyChangedEventHandler Singlecast in delegates)
				{
					System.Windows.Threading.DispatcherObject dispatcherObject = Singlecast.Target as System.Windows.Threading.DispatcherObject;
					// CheckAccess is false when the handler's dispatcher belongs to another
					// thread, so the call is marshalled rather than made directly.
					if ((dispatcherObject != null) && !dispatcherObject.CheckAccess())
						dispatcherObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, Singlecast, this, new[] { e });
					else
						Singlecast(this, e);
				}
			}
		}

    }
}
