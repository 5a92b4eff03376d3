/*
 * Ad helper that reports no ad as available or playing, and answers ShowAd with a promise already
 * resolved as failed.
 */
namespace core.ads
{
    using RSG;

    public class DummyHelper : IAdHelper
    {
        public bool IsAvailable()
        {
            return false;
        }

        public bool IsAdPlaying()
        {
            return false;
        }

        public IPromise<ShowResult> ShowAd()
        {
            return Promise<ShowResult>.Resolved(ShowResult.Failed);
        }
    }
}
