namespace GoogleMobileAds.Api
{
    // The NativeAdType specifies the ad format of the native advertisement that the app is
    // expecting to receive.
    public enum NativeAdType
    {
        /// <summary>
        /// The only declared format, matching the custom native template event on IAdLoaderClient.
        /// </summary>
        CustomTemplate = 0,
    }
}
