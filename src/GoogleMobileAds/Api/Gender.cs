namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender used for targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is not known. This is the default value.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Gender is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Gender is female.
        /// </summary>
        Female = 2,
    }
}
