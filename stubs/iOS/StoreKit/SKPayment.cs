// Stand-in of iOS's StoreKit.SKPayment (host): a request to buy a product.
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// A request to buy one product.
	/// </summary>
	public class SKPayment : NSObject
	{
		SKPayment(string productIdentifier)
		{
			ProductIdentifier = productIdentifier;
		}

		/// <summary>
		/// A request to buy the product.
		/// </summary>
		public static SKPayment CreateFrom(SKProduct product)
		{
			return new SKPayment(product.ProductIdentifier);
		}

		/// <summary>
		/// The product to buy.
		/// </summary>
		public string ProductIdentifier { get; private set; }

		/// <summary>
		/// The app's name of the buyer's account (none here).
		/// </summary>
		public string ApplicationUsername { get; private set; }
	}
}
