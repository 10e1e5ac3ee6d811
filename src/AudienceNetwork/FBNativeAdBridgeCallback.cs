/*
 * Native ad callbacks: public forms take nothing or an error string, and internal forms also take
 * the int uniqueId of the ad.
 */
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

}
