/*
 * Shows a loading animation while asking the phone for vehicle health, then opens the page
 * controller with the returned diagnostic results, or shows the phone's error text. WillActivate
 * starts a 0.1-second repeating timer that cycles six images and sends the request, and
 * DidDeactivate stops that timer. The reply arrives in HandleParentResponse. Once DTCResults is
 * set, later replies change nothing.
 */
using Foundation;
using WatchKit;
using UIKit;
using WelmeBex.Mobile.BusinessObjects.DTC;
using System.Linq;
using WelmeBex.Mobile.Applications.iOS.WatchKit;

namespace WatchExtension
{
    partial class VehicleHealthInterfaceController :BaseWKInterfaceController
    {
        /// <summary>
        /// Kept so a later WillActivate can invalidate the previous timer before scheduling a new
        /// one, and DidDeactivate can stop it; without it, a new timer would pile up each time the
        /// screen appears.
        /// </summary>
        private NSTimer loadingTimer;
        public override void Awake(NSObject context)
        {
            base.Awake(context);
        }

        public override void WillActivate()
        {
            base.WillActivate();

            var loadingImageNames = new string[]{"one", "two", "three", "four", "five", "six"};

            loadingTimer?.Invalidate();
            // Each tick shows the image at loadingImageCount. Counts 0 to 5 show "one" to "six";
            // at 6 the count is set to -1 and then incremented to 0. That tick changes nothing and
            // the next shows "one" again, giving a seven-tick loop of 0.7 s.
            loadingTimer = NSTimer.CreateScheduledTimer(0.1, true, (t) =>
            {
               if(loadingImageCount < loadingImageNames.Length)
               {
                   loadingImage.SetImageNamed(loadingImageNames[loadingImageCount]);
                }
                else
                {
                    loadingImageCount = -1;
                }

                loadingImageCount++;
            });

            // The request is sent again on every activation, not only the first.
            SendCommandToParent(new WatchKitRequest(kCommandSendMessage, VehicleHealthDictionary));
        }

        public override void DidDeactivate()
        {
            // Setting the field to null after invalidating lets the null-conditional call in
            // WillActivate skip the stale timer next time.
            loadingTimer?.Invalidate();
            loadingTimer = null;
            base.DidDeactivate();
        }

        protected override void HandleParentResponse(NSDictionary<NSString, NSObject> replyInfo)
        {
            var status = replyInfo[kWatchKitMessageStatus].ToString();
            var message = replyInfo[kWatchKitMessageMessage].ToString();

            switch(message)
            {
                case kMessageVehicleHealth:
                    // DTCResults doubles as a done flag: after one successful reply is decoded and
                    // the page pushed, further vehicle-health replies are ignored.
                    if(DTCResults == null)
                    {
                        var success = replyInfo[kWatchKitMessageVehicleHealthSuccess].ToString().ToBool();

                        if(success)
                        {
                            var bigBytes = replyInfo[kWatchKitMessageDTCResults] as NSData;
                            DTCResults = new DTCResults(UnArchive(bigBytes));
                            var dtcSummaryCollection = DTCResults.DTCSummaries.ToList<DTCSummary>().OrderByDescending(d=>d.Level).ToList();

                            var viewControllerDictionary = new NSMutableDictionary<NSString, NSObject>();

                            PushController(nameof(VehicleHealthPageInterfaceController), viewControllerDictionary, new DTCModule[]{DTCResults});
                        }
                        else
                        {
                            // On failure the label changes only when the error flag is true;
                            // otherwise the animation keeps running with no message.
                            var error = replyInfo[kWatchKitMessageError].ToString().ToBool();

                            if(error)
                            {
                                var errorMessage = replyInfo[kWatchKitMessageErrorMessage].ToString();
                                loadingLabel.SetText(errorMessage);
                            }
                        }
                    }
                break;
            }
        }

        private void pollVehicleHealth()
        {
            if(DTCResults == null)
            {
                NSTimer.CreateRepeatingScheduledTimer(1, (t) =>
                {
                    InvokeOnMainThread(delegate
                    {
                        var success = replyInfo["VehicleHealthResult"].ToString().ToBool();

                        if(success)
                        {
                            var dtcResult = replyInfo["DTCResults"] as NSData;
                            DTCResults = new DTCResults(UnArchive(dtcResult));

                            var dtcSummary = DTCResults.DTCSummaries.ToList<DTCSummary>().OrderByDescending(d=>d.Level).ToList();

                            var viewControllerDictionary = new NSMutableDictionary<NSString, NSObject>();

                            PushController("VehicleHealthPageInterfaceController", viewControllerDictionary, new DTCModule[]{DTCResults});

                            t.Dispose();
                        }
                        else
                        {
                            var error = replyInfo["Error"].ToString().ToBool();

                            if(error)
                            {
                                var errorMessage = replyInfo["ErrorMessage"].ToString();

                                loadingLabel.SetText(errorMessage);

                                t.Dispose();
                            }
                        }
                    });
                });
            }
        }
    }
}
