using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

/// <summary>
/// The constructor discards its Type argument, so the attribute only marks a method and carries no
/// data.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}

/// <summary>
/// Persists across scenes and alternates video and interstitial ads between Unity Ads and AdMob,
/// using unityAd to pick which network is tried first.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager _adsManager;
    BannerView bannerView;
    InterstitialAd interstitial;
    [HideInInspector]
    public RewardBasedVideoAd rewardBasedVideo;
    public string zoneId;
    [HideInInspector]
    public string videoType;
    public bool rewardPlayer;

    /// <summary>
    /// Flipped after every ShowRewardBasedVideo and ShowIntertitial call, even when neither network
    /// had an ad, so the next call starts from the other network.
    /// </summary>
    bool unityAd = true;
    void Awake() {
        DontDestroyOnLoad(this.gameObject);
        // Every instance that wakes replaces _adsManager; earlier instances are kept alive by
        // DontDestroyOnLoad.
        _adsManager = this;
    }
    void Start() {
        // RewardBasedVideoAd.Instance is a singleton, so these handlers are attached once here and
        // also serve every later load.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Both AdMob ads are requested up front so the readiness checks can see them as loaded.
        RequestRewardBasedVideo();
        RequestInterstitial();
    }
    #region UnityAds

    // Implement a function for showing a video ad:
    public void ShowAdPlacement()
    {
        // The "video" placement serves interstitials. It shares HandleShowResult with the rewarded
        // path, so a finished interstitial also sets rewardPlayer and adds 30 to adsTimer.
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show("video",options);
    }

    // Implement a function for showing a rewarded video ad:
    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show(zoneId, options);
    


    }

    /// <summary>
    /// Only Finished grants anything: the next AdMob rewarded video is requested, 30 is added to
    /// adsTimer, and rewardPlayer is set. Skipped and Failed are only logged.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. Offer a reward to the player.");
                RequestRewardBasedVideo();
                God._god.adsTimer += 30;
                rewardPlayer = true;
                break;

            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;

            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }
    #endregion
    public void RequestBanner()
    {
        string adUnitId = string.Empty;

        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Call the LoadAd method to create and download the image.
        bannerView.LoadAd(CreateAdRequest());
       
    }

    /// <summary>
    /// Each call replaces interstitial with a new object, dropping the previous one. Closing it
    /// requests the next.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(CreateAdRequest());
     

    }

    public void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();

       
        RewardBasedVideoAd.Instance.LoadAd(request, adUnitId);
     
          

    }





    /// <summary>
    /// The result is true if either network has a rewarded ad ready. unityAd only changes which
    /// network is checked first, not the answer.
    /// </summary>
    public bool VideoIsReady() {
        if (unityAd) {
            if (Advertisement.IsReady(zoneId)) {
                return Advertisement.IsReady(zoneId);
            }
            // If unity ads is not ready show adMobAd
            else if (rewardBasedVideo.IsLoaded()) {
                return true;
            }else {
                return false;
            }
        }
        else {
            if (rewardBasedVideo.IsLoaded()) {
                return true;
            }
            // If adMob is not ready show unity ads
            else if (Advertisement.IsReady(zoneId)) {
                return Advertisement.IsReady(zoneId);
            }
            return false;
        }
    }

    /// <summary>
    /// Same rule as VideoIsReady: true when either the "video" placement or the AdMob interstitial
    /// is ready.
    /// </summary>
    public bool InterticialIsReady() {
        if (unityAd) {
            if (Advertisement.IsReady("video")) {
                return true;
            }
            // If unity ads is not ready show adMobAd
            else if (interstitial.IsLoaded()) {
                return true;
            }
            else {
                return false;
            }
        }
        else {
            if (interstitial.IsLoaded()) {
                return true;
            }
            // If adMob is not ready show unity ads
            else if (Advertisement.IsReady("video")) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Shows from the preferred network and falls back to the other. If neither is ready, nothing
    /// is shown but the preference still flips.
    /// </summary>
    public void ShowRewardBasedVideo(){
        if (unityAd) {
            if (Advertisement.IsReady(zoneId)) {
               
                ShowRewardedVideo();
            }
            // If unity ads is not ready show adMobAd
            else if (rewardBasedVideo.IsLoaded()) {
                rewardBasedVideo.Show();
            }
        }
        else {
            if (rewardBasedVideo.IsLoaded()) {
                
                rewardBasedVideo.Show();
            }
            // If adMob is not ready show unity ads
            else if (Advertisement.IsReady(zoneId)) {
                
                ShowRewardedVideo();
            }
        }
        unityAd = !unityAd;
    }

    /// <summary>
    /// Same order and fallback as ShowRewardBasedVideo, using the "video" placement and the AdMob
    /// interstitial.
    /// </summary>
    public void ShowIntertitial() {
        if (unityAd) {
            if (Advertisement.IsReady("video")) {
                ShowAdPlacement();
            }
            // If unity ads is not ready show adMobAd. On the first start the loading screen can
            // ask before Start has made the interstitial.
            else if (interstitial != null && interstitial.IsLoaded()) {
                interstitial.Show();
            }
        }
        else {
            if (interstitial.IsLoaded()) {
                interstitial.Show();
            }
            // If adMob is not ready show unity ads
            else if (Advertisement.IsReady("video")) {
                ShowAdPlacement();
            }
        }
        unityAd = !unityAd;
    }

    /// <summary>
    /// Requires RequestBanner to have run first; bannerView is null until then.
    /// </summary>
    public void ShowBanner() {
        bannerView.Show();
    }

    public void HideBanner() {
        bannerView.Hide();
    }

    // Returns a default ad request.
    private AdRequest CreateAdRequest()
    {
        // Builds a fresh request with no targeting on each call.
        return new AdRequest.Builder().Build();
    }
 

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");

    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
      
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        RequestInterstitial();
      
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion
    #region RewardBasedVideo callback handlers
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        // A video closed before its reward gets no request from the reward handler, so one is
        // made here.
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Amount and Type are only logged; the grant is fixed, matching the Unity Ads Finished path:
    /// rewardPlayer, a new request, and 30 added to adsTimer.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for "
                    + amount.ToString() + " " + type);
        rewardPlayer = true;
        RequestRewardBasedVideo();
        God._god.adsTimer += 30;

    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }
    #endregion
}
