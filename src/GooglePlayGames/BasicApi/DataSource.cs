namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        /// <summary>
        /// Read from cache if possible, and retrieve data from the network
        /// if either:
        /// - the data is not cached
        /// - the cached data is deemed stale
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read from the network only. Only used for instant
        /// submission - testing app scenario.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
