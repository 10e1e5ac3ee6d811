/*
 * Interstitial ad callbacks in two forms: public ones with no arguments or an error message, and
 * internal ones that also take the ad's int uniqueId.
 */
namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();

    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
}
