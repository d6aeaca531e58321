using System.Runtime.CompilerServices;
using Foundation;

namespace InAppReceiptVerification {
	/// <summary>
	/// Purchase item class.
	/// </summary>
	[Register ("InAppPurchaseReceiptItem", true)]
	public sealed partial class InAppPurchaseReceiptItem : NSObject {
	}
	
	/// <summary>
	/// Receipt class responsible for verification and obtaining purchases.
	/// </summary>
	[Register ("InAppReceiptVerifierAndParser", true)]
	public sealed partial class InAppReceiptVerifierAndParser : NSObject {
	}
}
