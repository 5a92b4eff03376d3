// Stand-in for the Google Mobile Ads SDK's types that the game's SDK interface files name; no ad is ever loaded here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
