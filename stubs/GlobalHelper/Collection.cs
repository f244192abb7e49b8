/*
 * Stand-in for the helper library's thread-aware observable collection: items may be added from
 * worker threads, and each CollectionChanged handler that belongs to a UI object is called on that
 * object's own dispatcher, the way the project's data classes raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;

namespace GlobalHelper.Collection
{
    [Serializable]
    public class MTObservableCollection<T> : ObservableCollection<T>
    {
        [field: NonSerialized]
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// A handler on another dispatcher is called through Invoke, not BeginInvoke, so that it
        /// sees the list as it was when the change was made.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handlers = this.CollectionChanged;
            if (handlers == null)
                return;
            using (BlockReentrancy())
            {
                foreach (NotifyCollectionChangedEventHandler handler in handlers.GetInvocationList())
                {
                    var dispatcherObject = handler.Target as DispatcherObject;
                    if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                        dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                    else
                        handler(this, e);
                }
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                this.Add(item);
            }
        }

        protected void OnPropertyChanged(string Property)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(Property));
        }
    }
}
