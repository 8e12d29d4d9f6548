using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // Client API for showing a Native Express ad.
    public interface INativeExpressAdClient
    {
        // An Ad is loaded.
        event EventHandler<System.EventArgs> OnAdLoaded;

        // An Ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // An Ad is opening an overlay.
        event EventHandler<EventArgs> OnAdOpening;

        // An Ad Overlay is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when an Ad is leaving the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a Native Express ad view with the given adspace, adsize.
        void CreateNativeExpressAdView(
                string adUnitId, AdSize adSize, AdPosition position);

        // Creates a NativeExpressAdView with the given ad unit ID, custom ad size
        // position.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads a new instance of native express ad.
        void LoadAd(AdRequest request);

        // Shows the ad.
        void ShowNativeExpressAdView();

        // Hides the ad.
        void HideNativeExpressAdView();

        // Destroys the ad.
        void DestroyNativeExpressAdView();
    }
}
