/*
 * Stand-in for the helper library's controls: a text box that tells whether it holds text, and the
 * status of one queued item (a plain class with change notification, so that it also runs where
 * WPF does not).
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace GlobalHelper.Controls
{
    public class TextBoxEx : TextBox
    {
        public bool HasText
        {
            get { return !string.IsNullOrEmpty(this.Text); }
        }
    }

    public class StatusNotificationControl : INotifyPropertyChanged
    {
        private string _StatusText = "";
        public string StatusText
        {
            get { return _StatusText; }
            set { _StatusText = value; OnPropertyChanged("StatusText"); }
        }

        private bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { _IsBusy = value; OnPropertyChanged("IsBusy"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string Property)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(Property));
        }
    }
}
