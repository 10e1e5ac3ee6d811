/*
 * Reads and drives one loaded custom native ad. GetAvailableAssetNames lists the asset keys, and
 * GetText or GetImageByteArray look those keys up. PerformClick and RecordImpression report a
 * click on an asset and the ad's display back to the ad.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        // Returns the template id for this ad.
        string GetTemplateId();

        // Returns the image for this asset as a byte array.
        byte[] GetImageByteArray(string key);

        // Returns a list of the custom native template ads assets.
        List<string> GetAvailableAssetNames();

        // Returns the string value for this asset.
        string GetText(string key);

        // Performs a click for the specified asset.
        void PerformClick(string assetName);

        // Records custom native template ad impression.
        void RecordImpression();
    }
}
