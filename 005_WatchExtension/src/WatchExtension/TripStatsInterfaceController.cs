/*
 * Shows trip statistics on the watch. On Awake it starts a GPS request whose results are handed to
 * updateTripStats, and only then runs the base Awake.
 */
using Foundation;
using WatchKit;
using WelmeBex.Mobile.Applications.iOS.WatchKit;
using WelmeBex.Mobile.Applications.iOS.Location;

namespace WatchExtension
{
    partial class TripStatsInterfaceController : BaseWKInterfaceController
    {
        public override void Awake(NSObject context)
        {
            // Configure interface objects here.

            SendGpsRequest(new TripStatsGpsRequest(updateTripStats));
            base.Awake(context);
        }

        protected override void HandleParentResponse(NSDictionary<NSString, NSObject> replyInfo)
        {
            var status = replyInfo[kWatchKitMessageStatus].ToString();
            var message = replyInfo[kWatchKitMessageMessage].ToString();
        }
    }
}
