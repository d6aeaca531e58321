using Foundation;
using StoreKit;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The App Store's products as the store shows them.
	/// </summary>
	internal static class SKProductExtensions
	{
		/// <summary>
		/// The price in the App Store's currency for the product, as its locale writes it (e.g. "$4.99").
		/// </summary>
		internal static string LocalizedPrice(this SKProduct product)
		{
			var formatter = new NSNumberFormatter();
			formatter.NumberStyle = NSNumberFormatterStyle.Currency;
			formatter.Locale = product.PriceLocale;
			return formatter.StringFromNumber(product.Price);
		}
	}
}
