namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Whether a purchase still gives its product.
	/// </summary>
	public enum InAppProductExpirationPeriod
	{
		/// <summary>
		/// It gives the product.
		/// </summary>
		Active,

		/// <summary>
		/// It no longer does (cancelled).
		/// </summary>
		Expired
	}
}
