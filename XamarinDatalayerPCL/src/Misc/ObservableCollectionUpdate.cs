/*
 * Turns a property change on any item into a Reset notification for the whole collection. It does
 * this by attaching a handler to each item's PropertyChanged event and detaching it when the item
 * leaves. Add, insert, remove and replace are tracked through the collection's own
 * CollectionChanged event, and Clear is covered by the ClearItems override.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace XamarinDatalayerPCL.Misc
{
    public class ObservableCollectionUpdate<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public ObservableCollectionUpdate()
        {
            this.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>
        /// The base constructor copies the items without raising CollectionChanged, so they are
        /// subscribed here by hand.
        /// </summary>
        public ObservableCollectionUpdate(IEnumerable<T> collection) : base(collection)
        {
            this.CollectionChanged += OnCollectionChanged;
            foreach (var item in collection)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
        }

        /// <summary>
        /// A Replace both detaches the old items and attaches the new ones. An item added twice is
        /// subscribed twice and raises two Resets per change.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.PropertyChanged -= Item_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Clear raises a Reset that carries no OldItems, so the handlers must be detached here
        /// first.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
            base.ClearItems();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This calls the base one-argument overload, which raises CollectionChanged. The
            // private handler also receives that Reset, but both item lists are null, so it
            // changes no subscriptions.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
