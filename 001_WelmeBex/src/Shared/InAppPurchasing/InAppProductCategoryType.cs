namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The kinds of products the app sells.
	/// </summary>
	internal enum InAppProductCategoryType
	{
		/// <summary>
		/// Add-ons of the adapter: enhanced networks, each with its definitions to download.
		/// </summary>
		AddOn,

		/// <summary>
		/// The pro (paid) version: pro logging.
		/// </summary>
		ProLogging,

		/// <summary>
		/// Diagnostic reports as PDF.
		/// </summary>
		PDFReport,

		/// <summary>
		/// A tip to the makers.
		/// </summary>
		Tip
	}
}
