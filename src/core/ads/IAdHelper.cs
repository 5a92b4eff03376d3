/*
 * Ad helper contract with availability and playing checks, and a ShowAd call that returns an RSG
 * promise of a ShowResult.
 */
using RSG;

namespace core.ads
{
    interface IAdHelper
    {
        bool IsAvailable();
        bool IsAdPlaying();

        IPromise<ShowResult> ShowAd();
    }
}
