// Stand-in of iOS's StoreKit.SKProductsRequest, SKProductsRequestDelegate and SKProductsResponse (host): the App
// Store's answer to which products the app may sell.
using System.Linq;
using Foundation;

namespace StoreKit
{
	/// <summary>
	/// Asks the App Store about products by identifier. The stand-in knows every identifier asked for: each is a
	/// product at the stand-in's price.
	/// </summary>
	public class SKProductsRequest : SKRequest
	{
		/// <summary>
		/// The price of every product the stand-in sells, in US dollars.
		/// </summary>
		internal const decimal Price = 4.99m;

		readonly string[] productIdentifiers;

		/// <summary>
		/// A request about the products with these identifiers (strings).
		/// </summary>
		public SKProductsRequest(NSSet productIdentifiers)
		{
			this.productIdentifiers = productIdentifiers.ToArray<NSString>().Select(identifier => identifier.ToString()).ToArray();
		}

		internal override void Answer()
		{
			SKProductsRequestDelegate answered = Delegate as SKProductsRequestDelegate;
			if (answered != null)
			{
				answered.ReceivedResponse(this, new SKProductsResponse(productIdentifiers.Select(identifier => new SKProduct(identifier)).ToArray(), new string[0]));
			}
			if (Delegate != null)
			{
				Delegate.RequestFinished(this);
			}
		}
	}

	/// <summary>
	/// Hears the App Store's answer about products.
	/// </summary>
	public abstract class SKProductsRequestDelegate : SKRequestDelegate
	{
		/// <summary>
		/// The products the App Store sells, of those asked for, and the identifiers it does not know.
		/// </summary>
		public abstract void ReceivedResponse(SKProductsRequest request, SKProductsResponse response);
	}

	/// <summary>
	/// The App Store's answer about products.
	/// </summary>
	public class SKProductsResponse : NSObject
	{
		internal SKProductsResponse(SKProduct[] products, string[] invalidProductIdentifiers)
		{
			Products = products;
			InvalidProductIdentifiers = invalidProductIdentifiers;
		}

		/// <summary>
		/// The products the App Store sells.
		/// </summary>
		public SKProduct[] Products { get; private set; }

		/// <summary>
		/// The identifiers the App Store does not know.
		/// </summary>
		public string[] InvalidProductIdentifiers { get; private set; }

		/// <summary>
		/// The products (identifier, title and price) and the unknown identifiers, one a line.
		/// </summary>
		public override string ToString()
		{
			return string.Join("\n", Products.Select(product => product.ProductIdentifier + ": " + product.LocalizedTitle + ", " + product.Price).Concat(InvalidProductIdentifiers.Select(identifier => identifier + ": invalid")));
		}
	}
}
