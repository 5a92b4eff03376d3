/*
 * Two-valued readiness state of an ads adapter: NotReady is 0 and Ready is 1.
 */
namespace GoogleMobileAds.Api
{
    public enum AdapterState
    {
        NotReady = 0,
        Ready = 1
    }
}
