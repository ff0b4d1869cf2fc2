using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum containing possible positions of an ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is the first member, so it is the default value of this enum.
        /// </summary>
        Top,
        Bottom
    };
}
