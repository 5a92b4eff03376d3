namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// Assets are read by string key, and images come back as raw bytes that the caller must
    /// decode.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the ID of the Custom Native Template.
        string GetTemplateId();

        // Returns an image for the given key as a byte[].
        byte[] GetImageByteArray(string key);

        // Returns the names of all available image assets.
        List<string> GetAvailableAssetNames();

        // Returns the text value associated with the given key.
        string GetText(string key);

        // Performs a click action on the given assetName.
        void PerformClick(string assetName);

        /// <summary>
        /// The caller reports impressions here, separately from clicks.
        /// </summary>
        void RecordImpression();
    }
}
