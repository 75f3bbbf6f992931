namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Result of a purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Returns the product ID of the purchase.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Finish the purchase.
        /// </summary>
        void FinishPurchase();
    }
}
