using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace WelmeBex.Shared.Utilities.Beta
{
	/// <summary>
	/// A beta tester's extra products: only in a beta build (one whose App Store receipt is a sandbox receipt), as
	/// listed (comma-separated) in the user defaults BetaTester.PremiumProducts,
	/// BetaTester.DeviceManagementPremiumProducts and BetaTester.VerifiedProducts. They are only asked of the
	/// App Store; buying them is as for any product.
	/// </summary>
	internal class BetaTester
	{
		#region Internal properties

		/// <summary>
		/// Whether this is a beta build: its App Store receipt is a sandbox receipt.
		/// </summary>
		internal static bool Enabled
		{
			get { return NSBundle.MainBundle.AppStoreReceiptUrl.LastPathComponent == "sandboxReceipt"; }
		}

		/// <summary>
		/// The premium products to ask the App Store about.
		/// </summary>
		internal IEnumerable<string> PremiumProducts
		{
			get { return products("BetaTester.PremiumProducts"); }
		}

		/// <summary>
		/// The device-management premium products (each the manufacturer's prefix and ".device.management.premium").
		/// </summary>
		internal IEnumerable<string> DeviceManagementPremiumProducts
		{
			get { return products("BetaTester.DeviceManagementPremiumProducts"); }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The products the App Store has verified for beta testing before, not asked about again.
		/// </summary>
		internal IEnumerable<string> ProductsAlreadyVerifiedForBetaTesting()
		{
			return products("BetaTester.VerifiedProducts");
		}

		#endregion

		#region Private methods

		private static IEnumerable<string> products(string key)
		{
			string list = Enabled ? NSUserDefaults.StandardUserDefaults.StringForKey(key) : null;
			return string.IsNullOrEmpty(list) ? Enumerable.Empty<string>() : list.Split(',').Select(product => product.Trim()).Where(product => product.Length > 0).ToList();
		}

		#endregion
	}
}
