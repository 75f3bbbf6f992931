namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates how a purchase was resolved.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// The purchase failed.
        /// </summary>
        Failure = 0,
        /// <summary>
        /// The purchase succeeded.
        /// </summary>
        Success = 1,
        /// <summary>
        /// The purchase was cancelled.
        /// </summary>
        Cancelled = 2,
        /// <summary>
        /// The product ID was invalid.
        /// </summary>
        InvalidProduct = 3,
    }
}
