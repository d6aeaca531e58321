namespace WelmeBex.Shared.Utilities.Built
{
	/// <summary>
	/// Choices made when the app is built.
	/// </summary>
	internal static class CompileOptions
	{
		/// <summary>
		/// Whether the content of an add-on bought in full comes with its purchase from the App Store, rather than
		/// from the vendor's content service. This build downloads it from the content service.
		/// </summary>
		internal const bool DownloadFullyPurchasedAddOnsFromPurchaseProcess = false;
	}
}
