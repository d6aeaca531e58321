namespace InAppReceiptVerification.Entities.Apple.Enum
{
    /// <summary>
    /// Checks a receipt passes through, in the order listed; Sha1HashValid is the last.
    /// </summary>
    public enum InAppPurchaseReceiptStatus
    {
        Unknown,
        ReceiptExists,
        SignatureValid,
        BundleIdentifierValid,
        BundleVersionValid,
        Sha1HashValid,
        /// <summary>
        /// Not checked yet.
        /// </summary>
        NotInitialized,
        /// <summary>
        /// The verifier found the receipt valid.
        /// </summary>
        Valid,
        /// <summary>
        /// The app took the receipt as valid and read its purchases.
        /// </summary>
        Verified
    }
}
