using System.IO;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the app as a whole shares: its in-app purchases, made as it starts, and the names of its notifications.
	/// </summary>
	internal static class AppWide
	{
		#region Notifications

		/// <summary>
		/// Posted when the gauges are to be loaded again (a gauges product was bought).
		/// </summary>
		internal const string ReloadGaugesNotificationIdentifier = "WelmeBex.ReloadGauges";

		/// <summary>
		/// Posted when a modified decode table was registered (an advanced error codes add-on was bought).
		/// </summary>
		internal const string ModifiedDecodeNotificationIdentifier = "WelmeBex.ModifiedDecode";

		#endregion

		#region In-app purchases

		/// <summary>
		/// The app's in-app purchases, with the catalogue's products: content is downloaded to InAppContent/Downloads
		/// in the app's caches folder and kept in InAppContent in its data folder.
		/// </summary>
		internal static InAppPurchaseHelper InAppPurchaseHelper { get; private set; }

		/// <summary>
		/// Makes the app's in-app purchases as the app starts: no feature is licensed until the App Store tells of its
		/// purchase, and the helper's manager hears the App Store's payment queue from now on.
		/// </summary>
		internal static void Initialize()
		{
			LicenseController.Reset();
			InAppPurchaseHelper = new InAppPurchaseHelper(Global.StatusDisplay,
				Path.Combine(ApplicationPaths.CachesPath, "InAppContent", "Downloads"),
				Path.Combine(ApplicationPaths.ApplicationDataPath, "InAppContent"));
			InAppPurchaseHelper.ProductCategories = InAppPurchaseManager.CatalogueProductCategories;
		}

		#endregion
	}
}
