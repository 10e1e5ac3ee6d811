/*
 * CustomTemplate is the only member, with value 0, so it is also the default.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad that implements your custom format.
        /// </summary>
        CustomTemplate,
    }
}
