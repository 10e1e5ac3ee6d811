/*
 * Banner ad view callbacks. Public ones take no arguments or an error string, and internal ones
 * add an int uniqueId for the ad.
 */
namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();

    public delegate void FBAdViewBridgeErrorCallback(string error);

    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
}
