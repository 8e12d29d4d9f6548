namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a user's gender for purposes of demographic-based ad targeting.
    /// </summary>
    /// <remarks>
    /// Most publishers can control ad targeting themselves. However, in certain contexts, the
    /// third-party SDKs that power ads serving may control ad targeting. This lets publishers
    /// describe a user's gender so ad networks can target ads properly.
    /// </remarks>
    public enum Gender
    {
        /// <summary>
        /// A default gender state that has no specific designation. Semantically similar to null,
        /// but without the ability to be unset.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The user is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// The user is female.
        /// </summary>
        Female = 2
    }
}
