// Stand-in of iOS's StoreKit.SKError (host): the App Store's error codes.
namespace StoreKit
{
	/// <summary>
	/// Why a payment failed.
	/// </summary>
	public enum SKError
	{
		Unknown,
		ClientInvalid,
		PaymentCancelled,
		PaymentInvalid,
		PaymentNotAllowed
	}
}
