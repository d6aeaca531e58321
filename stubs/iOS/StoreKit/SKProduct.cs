// Stand-in of iOS's StoreKit.SKProduct (host): a product the App Store sells, with the stand-in's price.
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// A product as the App Store describes it. The stand-in names each product after the last part of its
	/// identifier and sells every one at <see cref="SKProductsRequest.Price"/> in US dollars.
	/// </summary>
	public class SKProduct : NSObject
	{
		internal SKProduct(string productIdentifier)
		{
			ProductIdentifier = productIdentifier;
			int dot = productIdentifier.LastIndexOf('.');
			LocalizedTitle = dot < 0 ? productIdentifier : productIdentifier.Substring(dot + 1);
			LocalizedDescription = productIdentifier;
			Price = new NSDecimalNumber(SKProductsRequest.Price);
			PriceLocale = new NSLocale("en_US");
		}

		/// <summary>
		/// The identifier the app asked for.
		/// </summary>
		public string ProductIdentifier { get; private set; }

		/// <summary>
		/// The product's name.
		/// </summary>
		public string LocalizedTitle { get; private set; }

		/// <summary>
		/// What the product is.
		/// </summary>
		public string LocalizedDescription { get; private set; }

		/// <summary>
		/// The price, in the currency of <see cref="PriceLocale"/>.
		/// </summary>
		public NSDecimalNumber Price { get; private set; }

		/// <summary>
		/// The locale whose currency the price is in.
		/// </summary>
		public NSLocale PriceLocale { get; private set; }
	}
}
