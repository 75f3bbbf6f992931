namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Determines where a BannerView should be placed on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions the BannerView at the top of its parent.
        /// </summary>
        Top,
        /// <summary>
        /// Positions the BannerView at the bottom of its parent.
        /// </summary>
        Bottom,
        /// <summary>
        /// Positions the BannerView at the top-left of its parent.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Positions the BannerView at the top-right of its parent.
        /// </summary>
        TopRight,
        /// <summary>
        /// Positions the BannerView at the bottom-left of it's parent.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Positions the BannerView at the bottom-right of it's parent.
        /// </summary>
        BottomRight
    }
}
