/*
 * Fixed-capacity cache that evicts the least recently used entry. A dictionary maps each key to
 * its node in a linked list ordered from least recent at the front to most recent at the back. get
 * moves a hit to the back, add appends new entries there, and eviction takes the front node and
 * reports it through OnRemoveAction. get and add are marked Synchronized, so calls on one instance
 * take a lock on it and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Scripts.Utility
{
    public class LruCache<K, V>
    {
        private int capacity;
        private Dictionary<K, LinkedListNode<LRUCacheItem<K, V>>> cacheMap = new Dictionary<K, LinkedListNode<LRUCacheItem<K, V>>>();
        private LinkedList<LRUCacheItem<K, V>> lruList = new LinkedList<LRUCacheItem<K, V>>();

        /// <summary>
        /// Invoked with the key and value of each entry evicted by add.
        /// </summary>
        public Action<K, V> OnRemoveAction;

        /// <summary>
        /// Capacity must be at least 1, since a full check at 0 would make add evict from an empty
        /// list.
        /// </summary>
        public LruCache(int capacity)
        {
            this.capacity = capacity;
        }

        /// <summary>
        /// Relinks the existing node at the back instead of allocating one. A miss returns
        /// default(V), the same as a stored default value.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public V get(K key)
        {
            LinkedListNode<LRUCacheItem<K, V>> node;
            if (cacheMap.TryGetValue(key, out node))
            {
                V value = node.Value.value;
                lruList.Remove(node);
                lruList.AddLast(node);
                return value;
            }
            return default(V);
        }

        /// <summary>
        /// Evicts before inserting once the count reaches capacity. Example: capacity 2 holding A
        /// and B, after get(A), add(C) evicts B. A key already present makes Dictionary.Add throw,
        /// after any eviction has run.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void add(K key, V val)
        {
            if (cacheMap.Count >= capacity)
            {
                RemoveFirst();
            }

            LRUCacheItem<K, V> cacheItem = new LRUCacheItem<K, V>(key, val);
            LinkedListNode<LRUCacheItem<K, V>> node = new LinkedListNode<LRUCacheItem<K, V>>(cacheItem);
            lruList.AddLast(node);
            cacheMap.Add(key, node);
        }

        /// <summary>
        /// The callback runs after the entry has left both the list and the map.
        /// </summary>
        private void RemoveFirst()
        {
            // Remove from LRUPriority
            LinkedListNode<LRUCacheItem<K, V>> node = lruList.First;
            lruList.RemoveFirst();

            // Remove from cache
            cacheMap.Remove(node.Value.key);

            if (OnRemoveAction != null)
            {
                OnRemoveAction(node.Value.key, node.Value.value);
            }
        }
    }
}
