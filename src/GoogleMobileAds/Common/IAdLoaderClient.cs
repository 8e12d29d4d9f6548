using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // Client API for showing an AdLoader ad.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        /// <summary>
        /// The outcome arrives through the events above, not as a return value.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
