namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client for global mobile ads settings.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google mobile ads client with an app ID.
        /// </summary>
        void Initialize(string appId);

        /// <summary>
        /// Sets the applications volume relative to other sounds. The volume
        /// is a value between 0.0f and 1.0f where 0.0f is silent and 
        /// 1.0f is max volume.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Sets whether or not the app's sound is muted.
        /// </summary>
        void SetApplicationMuted(bool muted);
    }
}
