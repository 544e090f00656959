/*
 * Lets many items be added with one change notification instead of one per item. AddRange raises a
 * flag that the overridden OnCollectionChanged checks to drop the per-item events, then clears it
 * and raises a single Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Core
{
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        private bool suppressOnCollectionChanged;

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // Empty input returns without raising any event.
            if (!items.Any()) 
                return;
            
            try
            {
                suppressOnCollectionChanged = true;

                foreach (T item in items)
                {
                    base.Add(item);
                }
            }
            finally
            {
                // In finally, so if enumeration throws partway, the flag is still cleared and
                // listeners get a Reset covering the items already added.
                suppressOnCollectionChanged = false;

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!suppressOnCollectionChanged)
                base.OnCollectionChanged(e);
        }
    }
}
