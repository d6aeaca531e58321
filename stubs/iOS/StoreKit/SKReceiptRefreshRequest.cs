// Stand-in of iOS's StoreKit.SKReceiptRefreshRequest (host): asks for a new App Store receipt. The stand-in issues none.
namespace StoreKit
{
	/// <summary>
	/// Asks the App Store for a new receipt. The stand-in sells nothing, so it has no receipt to give: the request
	/// finishes and the app still has none.
	/// </summary>
	public class SKReceiptRefreshRequest : SKRequest
	{
		internal override void Answer()
		{
			if (Delegate != null)
			{
				Delegate.RequestFinished(this);
			}
		}
	}
}
