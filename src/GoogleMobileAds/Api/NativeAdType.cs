namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad template types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Google-provided ad template that contains basic declarative assets.
        /// </summary>
        CustomTemplate,
    }
}
