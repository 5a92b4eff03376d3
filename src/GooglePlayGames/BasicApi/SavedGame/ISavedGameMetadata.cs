using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Saved game consists of meta data and binary data.  This interface represents
    /// the metadata, consisting of the filename, a description, some other
    /// items.
    /// 
    /// Saved game metadata is a snapshot of the underlying saved game, so is a
    /// value, and can be serialized or deserialized for persistence should it be
    /// necessary.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Returns if the saved game is currently open; Only meaningful within an open
        /// callback.
        /// </summary>
        /// <returns><c>true</c> if is open; otherwise, <c>false</c>.</returns>
        bool IsOpen { get; }
        
        /// <summary>
        /// Gets the filename.
        /// </summary>
        /// <value>The filename.</value>
        string Filename { get; }

        /// <summary>
        /// Gets the user-specified description of this game.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the cover image URL. If empty, there is no cover image.  This
        /// is a URL for the image to be referenced on the network.
        /// </summary>
        /// <value>The cover image URL.</value>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the total amount of time played in this save game.
        /// </summary>
        /// <value>The total time played.</value>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modified.  As time can be arbitrary between devices, this
        /// is indicative of when the game was played last based on the time reported
        /// on the device.
        /// </summary>
        /// <value>The last modified.</value>
        DateTime LastModifiedTimestamp { get; }
    }
}
