using WelmeBex.Shared.InAppPurchasing;

namespace WelmeBex.Utilities.InApp
{
	/// <summary>
	/// The paid (pro) version of the app.
	/// </summary>
	public static class PROVersionManagement
	{
		/// <summary>
		/// Whether the pro version was bought: its product (pro logging) is licensed.
		/// </summary>
		public static bool ProVersionEnabled
		{
			get { return LicenseController.Instance.IsFeatureLicensed(InAppPurchaseManager.ProLoggingProductIdentifier); }
		}
	}
}
