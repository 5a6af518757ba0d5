namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Describes the source for data access.  Used in the loadXXX API calls.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache (if available) else from network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read from network only.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
