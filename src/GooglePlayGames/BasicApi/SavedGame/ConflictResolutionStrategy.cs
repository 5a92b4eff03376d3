namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// How a conflict between saved game versions is resolved automatically.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// UseLongestPlaytime is 0 and is therefore the default strategy value.
        /// </summary>
        UseLongestPlaytime = 0,
        UseOriginal = 1,
        UseUnmerged = 2,
        UseManual = 3,
        UseLastKnownGood = 4,
        UseMostRecentlySaved = 5
    }
}
