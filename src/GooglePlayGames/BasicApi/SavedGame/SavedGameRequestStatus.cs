namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status of saved game requests.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// A timeout occurred accessing the saved game service.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// An internal error occurred.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// There was a problem with reading or writing data.
        /// </summary>
        BadInputError = -4,

        /// <summary>
        /// There was a problem with authorization.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The response was successful.
        /// </summary>
        Success = 1
    }
}
