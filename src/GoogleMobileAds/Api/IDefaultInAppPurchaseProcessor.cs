namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default purchase processor. In contrast to ICustomInAppPurchaseProcessor,
    /// the SDK handles the verification of purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Called when a purchase has been completed.
        /// </summary>
        /// <param name="result">Result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether a purchase is valid and should be processed.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid purchase; otherwise, the purchase will not be processed</returns>
        /// <param name="sku">Product SKU.</param>
        bool IsValidPurchase(string sku);
		
        /// <summary>
        /// Gets the android public key.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }
    }
}
