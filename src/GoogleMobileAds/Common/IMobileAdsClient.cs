namespace GoogleMobileAds.Common
{
    // The Client API for loading ads.
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Takes an app ID, unlike the ad creation calls that take ad unit IDs.
        /// </summary>
        void Initialize(string appId);
    }
}
