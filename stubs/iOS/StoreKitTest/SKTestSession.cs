// Stand-in of iOS's StoreKitTest.SKTestSession (host): what a test does in the buyer's place.
namespace StoreKitTest
{
	/// <summary>
	/// The buyer's side of the App Store, for tests: the app itself never calls it.
	/// </summary>
	public class SKTestSession
	{
		/// <summary>
		/// Completes the purchase of the product as the buyer would: the payment the app queued for it (else a
		/// purchase made outside the app) becomes purchased, and the app's queue observers hear it.
		/// </summary>
		public void BuyProduct(string productIdentifier)
		{
			StoreKit.SKPaymentQueue.DefaultQueue.Complete(productIdentifier);
		}
	}
}
