namespace WelmeBex.Utilities.InAppPurchasing
{
	/// <summary>
	/// Where the in-app purchases keep what they generate on the device.
	/// </summary>
	public static class IOSInAppPurchaseManager
	{
		/// <summary>
		/// The user defaults key of the receipt generated for the product's purchase.
		/// </summary>
		public static string GetGeneratedReceiptKeyForProductIdentifier(string productIdentifier)
		{
			return "GeneratedReceipt." + productIdentifier;
		}
	}
}
