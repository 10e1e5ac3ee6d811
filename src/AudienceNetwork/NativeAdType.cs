/*
 * Audience Network native ad kinds: a full native ad is 0 and a native banner ad is 1.
 */
namespace AudienceNetwork
{
    internal enum NativeAdType
    {
        NativeAd,
        NativeBannerAd,

    }
}
