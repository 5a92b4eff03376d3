/*
 * Native ad kinds, where CustomTemplate, at 0, is the only member and the default.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
