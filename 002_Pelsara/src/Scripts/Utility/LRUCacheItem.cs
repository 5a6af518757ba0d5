namespace Scripts.Utility
{
    /// <summary>
    /// One entry of an <see cref="LruCache{K, V}"/>: the key is kept beside the value so an evicted
    /// node can be removed from the cache's map.
    /// </summary>
    public class LRUCacheItem<K, V>
    {
        public K key;
        public V value;

        public LRUCacheItem(K key, V value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
