namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Callback to trigger manual conflict resolution.
    /// </summary>
    /// <example>
    /// This example attempts to open a file, and select metadata of the
    /// most recently saved data when resolving a conflict.
    /// <code>
    /// ((PlayGamesPlatform) Social.Active).SavedGame.OpenWithManualConflictResolution(
    ///     unmerged.Filename,
    ///     onOpenCallback: (status, original) =>  {
    ///         if (status == SavedGameRequestStatus.Success) {
    ///             var timeOriginal = original.LastModifiedTimestamp;
    ///             var timeUnmerged = unmerged.LastModifiedTimestamp;
    ///             if (timeOriginal &gt; timeUnmerged) {
    ///                 resolver.ChooseMetadata(original);
    ///             } else {
    ///                 resolver.ChooseMetadata(unmerged);
    ///             }
    ///         }
    ///     }
    /// )
    /// </code>
    /// </example>
    public interface IConflictResolver
    {
        /// <summary>
        /// Chooses to use this metadata for the conflicting saved game.
        /// </summary>
        /// <param name="chosenMetadata">The chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        /// <summary>
        /// Resolves the conflict using the specified metadata and data.
        /// </summary>
        /// <param name="chosenMetadata">The chosen metadata.</param>
        /// <param name="metadataUpdate">The metadata update to use
        /// on the resulting conflict.</param>
        /// <param name="updatedData">Saved game data to use on resulting
        /// conflict.</param>
        void ResolveConflict(ISavedGameMetadata chosenMetadata,
            SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
    }

    /// <summary>
    /// Conflict callback occurs when multiple devices update the same
    /// saved game.  The callback takes a instance of <see cref="IConflictResolver"/>,
    /// and two pieces of saved game data to choose between.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original,
        byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
}
