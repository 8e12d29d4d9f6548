using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // Client API for showing an Interstitial ad.
    public interface IInterstitialClient
    {
        // When an Ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // An ad is opening an overlay.
        event EventHandler<EventArgs> OnAdOpening;

        // An ad overlay is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // An ad is leaving the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates an interstitial ad with the specified AdMob ad unit ID.
        void CreateInterstitialAd(string adUnitId);

        // Loads a new interstitial ad.
        void LoadAd(AdRequest request);

        // Checks if the interstitial ad is loaded.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
