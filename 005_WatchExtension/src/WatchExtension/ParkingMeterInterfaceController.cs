using System;

using Foundation;
using WatchKit;
using UIKit;
using WelmeBex.Mobile.Applications.iOS.WatchKit;

namespace WatchExtension
{
    partial class ParkingMeterInterfaceController :BaseWKInterfaceController
    {
        /// <summary>
        /// The title last set on resetMeterButton (a WatchKit button gives no title back).
        /// </summary>
        string resetMeterTitle;

        public override void Awake(NSObject context)
        {
            base.Awake(context);
        }

        public override void WillActivate()
        {
            // This method is called when watch view controller is about to be visible to user
            base.WillActivate();
        }

        public override void DidDeactivate()
        {
            // This method is called when watch view controller is no longer visible
            base.DidDeactivate();
        }

        protected override void HandleParentResponse(NSDictionary<NSString, NSObject> replyInfo)
        {
            var status = replyInfo[kWatchKitMessageStatus].ToString();
            var message = replyInfo[kWatchKitMessageMessage].ToString();

            switch(message)
            {
                case kMessageParkingMeterInitial:
                    // The reply value is parsed as a number, and -1 marks a meter that is not
                    // running. A non-numeric value makes double.Parse throw.
                    var isActive = double.Parse(replyInfo[kWatchKitMessageParkingMeterIsActive].ToString());

                    if(isActive == -1)
                    {
                        resetMeterButton.SetAttributedTitle(new NSAttributedString(resetMeterTitle = "Zurücksetzen"));
                        timer.SetHidden(true);
                    }
                    else
                    {
                        resetMeterButton.SetAttributedTitle(new NSAttributedString(resetMeterTitle = "Nachfüllen"));
                        timer.SetHidden(false);

                        // This converts the reply value into seconds left from now. For example, a
                        // value of 1800 at minute 10 gives 1800 - 600 + 1 = 1201 seconds.
                        isActive = (isActive - (DateTime.Now.Minute * 60)) + 1;

                        timer.SetAlpha((nfloat)1);
                        // The timer counts down to that many seconds after the reply arrives.
                        timer.SetDate(NSDate.FromTimeIntervalSinceNow(isActive));
                        timer.Start();
                    }
                break;
            }
        }

        /// <summary>
        /// The title "Parkuhr" marks these reminders: clearNotifications relies on it to find them.
        /// The body is the alert shown.
        /// </summary>
        private void scheduleLocalNotification(double secondsFromNow)
        {
            var notification = new UILocalNotification();

            // set the fire date to be the number of seconds from now that was passed in
            notification.FireDate = NSDate.FromTimeIntervalSinceNow(secondsFromNow * 1);

            // set notification properties
            notification.AlertTitle = "Parkuhr";
            notification.AlertBody = "Die Parkzeit ist abgelaufen.";

            notification.ApplicationIconBadgeNumber = 0;
            // finally schedule the notification
            UIApplication.SharedApplication.ScheduleLocalNotification(notification);
        }

        /// <summary>
        /// This cancels only reminders titled "Parkuhr" and leaves other scheduled notifications
        /// alone. The null check comes before Equals so that untitled notifications are skipped.
        /// </summary>
        private void clearNotifications()
        {
            foreach(var n in UIApplication.SharedApplication.ScheduledLocalNotifications)
            {
                if(n.AlertTitle != null)
                {
                    if(n.AlertTitle.Equals("Parkuhr"))
                    {
                        UIApplication.SharedApplication.CancelLocalNotification(n);
                    }
                }
            }
        }
        partial void resetMeterButton_Activated(WKInterfaceButton sender)
        {
            var dictionary = new NSMutableDictionary<NSString, NSObject>();

            dictionary.Add(new NSString(kWatchKitMessageMessage), new NSString(kMessageSpoofOBDII));
            dictionary.Add(new NSString(kWatchKitMessageSpoofType), new NSString(kSpoofTypeParkingMeter));

            // The SpoofID sent to the phone depends on the button's title being
            // "Zurücksetzen".
            if(resetMeterTitle == "Zurücksetzen")
            {
                dictionary.Add(new NSString("SpoofID"), new NSString("FILLPARKINGMETER"));
            }
            else
            {
                dictionary.Add(new NSString("SpoofID"), new NSString("RESETPARKINGMETER"));
                // This branch also schedules a reminder 20 * 60 = 1200 seconds (20 minutes) from
                // now.
                scheduleLocalNotification(20 * 60);
            }

            // The phone's reply comes back through HandleParentResponse, which updates the button
            // title and timer.
            SendCommandToParent(new WatchKitRequest(kCommandSendMessage, dictionary));
        }

        partial void setTimeButton_Activated(WKInterfaceButton sender)
        {
            // The time entry screen is pushed without a context, so it starts with an empty entry.
            PushController(nameof(TimeEntryInterfaceController), null);
        }
    }
}
