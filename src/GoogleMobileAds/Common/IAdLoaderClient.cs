/*
 * Ad loader contract. LoadAd returns nothing, so the caller must subscribe to
 * OnCustomNativeTemplateAdLoaded and OnAdFailedToLoad before calling it, because outcomes arrive
 * only through those events.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        // Callbacks triggered when an ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Call to load an ad.
        void LoadAd(AdRequest request);

        // Callbacks triggered when a custom native ad assets is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}
