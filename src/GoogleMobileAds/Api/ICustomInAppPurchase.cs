namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A custom in-app purchase allows the publisher to implement
    /// arbitrary logic for determining the outcome of an IAP, and
    /// provide that resolution to the Google Mobile Ads SDK.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Returns the product ID.
        /// </summary>
        /// <value>product ID.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the purchase with the Google
        /// Mobile Ads SDK.
        /// </summary>
        /// <param name="resolution">Resolution type.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
