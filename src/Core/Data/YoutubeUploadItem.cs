/*
 * One video to upload: the file, its title, description and category name (a key of
 * YoutubeCategories.Categories), the account the uploader assigns, and the item's status and new
 * video url. Status and VideoUrl raise PropertyChanged the way CommentItem does, since a list
 * shows them.
 */
using System.ComponentModel;
using GlobalHelper.Controls;

namespace QuaveTix.Core.Data
{
    public class YoutubeUploadItem : INotifyPropertyChanged
    {
        public YoutubeAccount Account { get; set; }
        public StatusNotificationControl StatusNotification { get; set; }
        public string Category { get; set; }
        public string VideoFile { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        private string _Status = "";
        public string Status
        {
            get { return _Status; }
            set { _Status = value; OnPropertyChanged("Status"); }
        }

        private string _VideoUrl = "";
        public string VideoUrl
        {
            get { return _VideoUrl; }
            set { _VideoUrl = value; OnPropertyChanged("VideoUrl"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string Property)
        {
            if (PropertyChanged == null)
                return;
            var e = new PropertyChangedEventArgs(Property);
            foreach (PropertyChangedEventHandler eventHandler in PropertyChanged.GetInvocationList())
            {
                var dispatcherObject = eventHandler.Target as System.Windows.Threading.DispatcherObject;
                if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                    dispatcherObject.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, eventHandler, this, new object[] { e });
                else
                    eventHandler(this, e);
            }
        }
    }
}
