/*
 * Main watch screen: on awake it sends a wakeup request to the phone, and it passes replies to the
 * base handling unchanged.
 */
using WatchKit;
using Foundation;
using WelmeBex.Mobile.Applications.iOS.WatchKit;

namespace WatchExtension
{
	[Register ("InterfaceController")]
	public partial class InterfaceController : BaseWKInterfaceController
	{
		public override void Awake (NSObject context)
		{
			base.Awake (context);

			var request = new WatchKitRequest (WatchRequestCode.Wakeup);
			SendCommandToParent (request);
		}

		protected override void HandleParentResponse (NSDictionary<NSString, NSObject> replyInfo)
		{
			base.HandleParentResponse (replyInfo);
		}
	}
}
