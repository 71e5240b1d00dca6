using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DrataRo.Revit.WPFStyles.Collections
{
    /// <summary>
    /// An observable collection that also reports property changes of its items through
    /// ItemPropertyChanged (the sender is the item).
    /// </summary>
    public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property of any item in the collection changed.
        /// </summary>
        public event PropertyChangedEventHandler ItemPropertyChanged;

        /// <summary>
        /// An empty collection.
        /// </summary>
        public TrulyObservableCollection()
        {
        }

        /// <summary>
        /// A collection holding the given items, each watched.
        /// </summary>
        public TrulyObservableCollection(IEnumerable<T> items) : base(items)
        {
            foreach (var item in this)
            {
                Attach(item);
            }
        }

        /// <summary>
        /// Watches added items and stops watching removed ones.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    Detach(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    Attach(item);
                }
            }
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Stops watching every item before the collection is emptied.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Detach(item);
            }
            base.ClearItems();
        }

        private void Attach(T item)
        {
            if (item != null)
            {
                item.PropertyChanged -= Item_PropertyChanged;
                item.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Detach(T item)
        {
            if (item != null)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
