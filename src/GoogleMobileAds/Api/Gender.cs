namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the gender of the targeted user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is the first member, so it is the default value of this enum.
        /// </summary>
        Unknown, // Targeted gender is unknown.
        Male,    // Targeted gender is male.
        Female,  // Targeted gender is female.
    }
}
