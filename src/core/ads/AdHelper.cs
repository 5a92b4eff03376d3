/*
 * Static front for ad playback that forwards each call to a single helper instance. Init sets that
 * instance to the dummy helper and must run before any other call.
 */
namespace core.ads
{
    using RSG;

    public static class AdHelper
    {
        private static IAdHelper _helper;

        public static void Init()
        {
            _helper = new DummyHelper();
        }

        public static bool IsAvailable()
        {
            return _helper.IsAvailable();
        }

        public static bool IsAdPlaying()
        {
            return _helper.IsAdPlaying();
        }

        public static IPromise<ShowResult> ShowAd()
        {
            return _helper.ShowAd();
        }
    }
}
