using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Interface to an object to provide access to saved games.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens the saved game with automatic conflict resolution.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <param name="source">Source.</param>
        /// <param name="resolutionStrategy">Resolution strategy.</param>
        /// <param name="callback">Callback.</param>
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens the saved game with manual conflict resolution.
        /// </summary>
        /// <param name="filename">Filename of the saved game.</param>
        /// <param name="source">Source of where to retrieve the data.</param>
        /// <param name="prefetchDataOnConflict">If set to <c>true</c> prefetch data
        /// on conflict.</param>
        /// <param name="conflictCallback">Conflict callback.</param>
        /// <param name="completedCallback">Callback occurring after the game
        /// is opened, or there was an error.</param>
        void OpenWithManualConflictResolution(string filename, DataSource source,
            bool prefetchDataOnConflict,
            ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads all bytes of the saved game.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        /// <param name="completedCallback">Callback when all the bytes are read (or error).</param>
        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the select saved game UI.
        /// </summary>
        /// <param name="uiTitle">User interface title.</param>
        /// <param name="maxDisplayedSavedGames">Max displayed saved games.</param>
        /// <param name="showCreateSaveUI">If set to <c>true</c> show create save user interface.</param>
        /// <param name="showDeleteSaveUI">If set to <c>true</c> show delete save user interface.</param>
        /// <param name="callback">Callback when an action is taken.</param>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames,
            bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Commits all the changes to the cloud.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        /// <param name="updateForMetadata">Update for metadata.</param>
        /// <param name="updatedBinaryData">Updated binary data.</param>
        /// <param name="callback">Callback when complete.</param>
        void CommitUpdate(ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetches the saved games from the server.
        /// </summary>
        /// <param name="source">Device or cache.</param>
        /// <param name="callback">Callback on completion.</param>
        void FetchAllSavedGames(DataSource source,
            Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes this specific saved game.
        /// </summary>
        /// <param name="metadata">Metadata to delete.</param>
        void Delete(ISavedGameMetadata metadata);
    }
}
