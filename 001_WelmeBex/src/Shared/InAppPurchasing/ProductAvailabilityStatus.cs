namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Whether a product can be bought, and was.
	/// </summary>
	internal enum ProductAvailabilityStatus
	{
		/// <summary>
		/// For sale, not bought.
		/// </summary>
		NotPurchased,

		/// <summary>
		/// Bought.
		/// </summary>
		Purchased,

		/// <summary>
		/// The App Store does not sell it to this app.
		/// </summary>
		Unavailable
	}
}
