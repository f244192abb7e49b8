/*
 * A single chart series: an observable list of date-to-count points with bindable series name,
 * chart name and visibility. Each property change is delivered to every subscriber separately. A
 * subscriber that is a WPF DispatcherObject on another thread gets its call posted to its own
 * dispatcher at DataBind priority, and all other subscribers are called directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using GlobalHelper.Collection;

namespace QuaveTix.Core.Data
{
    [Serializable]
    public class YoutubeInsightGraphModel : MTObservableCollection<KeyValuePair<DateTime, long>>, INotifyPropertyChanged
    {
        private string _SeriesName;

        public string SeriesName
        {
            get { return _SeriesName; }
            set
            {
                _SeriesName = value;
                this.OnPropertyChanged("SeriesName");
            }
        }

        private string _ChartName;

        public string ChartName
        {
            get { return _ChartName; }
            set
            {
                _ChartName = value;
                this.OnPropertyChanged("ChartName");
            }
        }

        private Visibility _Visibility;

        public Visibility Visibility
        {
            get { return _Visibility; }
            set
            {
                _Visibility = value;
                this.OnPropertyChanged("Visibility");
            }
        }

        	/// <summary>
        	/// The event's backing field is left out of serialization, so subscribers are not
        	/// serialized along with the points.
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
				// Each handler is handled on its own, because subscribers can belong to different
				// dispatchers.
				var delegates = ev.GetInvocationList();
				foreach (PropertyChangedEventHandler Singlecast in delegates)
				{
					System.Windows.Threading.DispatcherObject dispatcherObject = Singlecast.Target as System.Windows.Threading.DispatcherObject;
					// BeginInvoke only queues the call, so that handler runs after this method
					// returns; handlers called directly run before it returns.
					if ((dispatcherObject != null) && !dispatcherObject.CheckAccess())
						dispatcherObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, Singlecast, this, new[] { e });
					else
						Singlecast(this, e);
				}
			}
		}

    }
}
