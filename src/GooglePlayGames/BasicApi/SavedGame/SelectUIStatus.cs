namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status of the select saved game UI.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// Only SavedGameSelected and UserClosedUI are positive; every error value is negative.
        /// </summary>
        SavedGameSelected = 1,
        TimeoutError = -2,
        InternalError = -1,
        UserClosedUI = 2,
        BadInputError = -4,
        AuthenticationError = -3
    }
}
