using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Client API for showing a Native Template Format ad.
    public interface ICustomNativeTemplateClient
    {
        // Gets the template identifier.
        string GetTemplateId();

        // Gets the image assigned to the given asset name as a byte array.
        byte[] GetImageByteArray(string key);

        // Gets a list of available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the text for the given asset name.
        string GetText(string key);

        // Performs the click action for the given asset name.
        void PerformClick(string assetName);

        // Records an impression for the ad.
        void RecordImpression();
    }
}
