/*
 * Each name carries its height (50, 90 or 250), while the numeric values are only 0 to 2.
 */
namespace AudienceNetwork
{
    /// Ad sizes available - https://developers.facebook.com/docs/audience-network/overview/banner#sizes.
    public enum AdSize
    {
        BANNER_HEIGHT_50 = 0,

        BANNER_HEIGHT_90 = 1,

        RECTANGLE_HEIGHT_250 = 2,
    }
}
