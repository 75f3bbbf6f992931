namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Handles processing of custom in-app purchases.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase. Implementors should handle
        /// resolution of the purchase, and call the RecordResolution
        /// method in order to provide the Google Mobile Ads SDK with
        /// the resolution.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
