namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// <summary>
    /// Load results arrive only through the two events, so subscribe before LoadAd or an early
    /// result is missed.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when the ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when the Custom Native Template Ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad using the retained AdLoader instance.
        void LoadAd(AdRequest request);
    }
}
