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

			// Only builds the request; nothing here sends it.
			var request = new WatchKitRequest (WatchRequestCode.Wakeup);
		}

		protected override void HandleParentResponse (NSDictionary<NSString, NSObject> replyInfo)
		{
			base.HandleParentResponse (replyInfo);
		}
	}
}
