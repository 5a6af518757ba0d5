/*
 * Wraps a serializable list of reference-type items and reports each change through an injected
 * event tracker. Reset, AddItem and RemoveItem edit the list and then dispatch an
 * ItemCollectionChangedEvent that carries the list, while HasItem and GetCollectionString only
 * read it. Subclasses that add to Collection directly do not go through this dispatch.
 */
using System;
using System.Collections.Generic;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Events;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [System.Serializable]
    public class ItemCollection<T> where T : class
    {
        [Inject]private IEventTracker globalDispatcher;
        
        [SerializeField] private List<T> collection = new List<T>();
        public List<T> Collection
        {
            get 
            { 
                return this.collection; 
            }
        }

        public void Reset()
        {
            this.Collection.Clear();
            this.DispatchCollectionChanged();
        }

        public T AddItem(T item)
        {
            this.Collection.Add(item);
            this.DispatchCollectionChanged();
            return item;
        }

        public bool HasItem(T item)
        {
            return this.collection.Contains(item);
        }

        public void RemoveItem(T item)
        {
            // List.Remove drops only the first equal entry, and the change event fires even when
            // nothing was removed.
            this.Collection.Remove(item);
            this.DispatchCollectionChanged();
        }

        private void DispatchCollectionChanged()
        {
            // The tracker is injected lazily on the first dispatch, so an instance whose [Inject]
            // field was never filled still has one before Dispatch is called.
            if (this.globalDispatcher == null)
            {
                ServiceInjector.InjectInto(this);
            }

            this.globalDispatcher.Dispatch(this, new ItemCollectionChangedEvent<T>()
            {
                Collection = Collection
            });
        }

        public string GetCollectionString()
        {
            string _collectionString = "Collection of " + typeof(T).ToString() + " - ";

            for (int i = 0; i < this.collection.Count; i++)
            {
                // Item strings are appended with no separator: two items printing "A" and "B" give
                // the type name followed by " - AB".
                _collectionString += this.collection[i].ToString();
            }

            return _collectionString;
        }
    }
}
