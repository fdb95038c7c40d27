// Stand-in for DLToolkit.Forms.Controls.FlowListView: an ObservableCollection that adds many items with one notification.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DLToolkit.Forms.Controls
{
    public class FlowObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>Adds the items in order and raises a single Reset.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
