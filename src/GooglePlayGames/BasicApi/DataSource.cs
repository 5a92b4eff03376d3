namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where data should be read from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// This is zero, so the default source reads the cache before the network.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
