using UIKit;
using WatchKit;
using Foundation;
using System;
using CoreLocation;
using WelmeBex.Mobile.Applications.iOS.WatchKit;
using MapKit;

namespace WatchExtension
{
	[Register ("ParkedLocationInterfaceController")]
	internal partial class ParkedLocationInterfaceController : BaseWKInterfaceController
	{
		public override void Awake (NSObject context)
		{
			base.Awake (context);

			// StartSession must run before Session is read below; on a device without WCSession
			// support, Session is null and SendMessage fails.
			WatchSessionManager.Instance.StartSession ();

			var request = new WatchKitRequest (WatchRequestCode.GetLastParkedInformation);
			WatchSessionManager.Instance.Session.SendMessage (request.ToDictionary (), HandleParentResponse, HandleError);
		}

		protected override void HandleParentResponse (NSDictionary<NSString, NSObject> replyInfo)
		{
			// Replies are sent to HandleParentResponse, which throws when the phone reports no
			// data.
			var data = LastParkedWatchKitResponse.Parse (replyInfo);
			if (data.IsAvailable) {
				// The "f" format gives the full date with short time in the current culture.
				timeLabel.SetText (data.Time.ToString ("f"));
				vehicleNameLabel.SetText (data.VehicleName);

				DisplayMap ();
			} else {
				throw new Exception ("No data available");
			}
		}

		void DisplayMap ()
		{
			// The pin is placed at fixed coordinates, not at data.Latitude and data.Longitude.
			mapView.AddAnnotation (new CLLocationCoordinate2D (42.980790, -83.736046), WKInterfaceMapPinColor.Red);
		}
		partial void zoomInButton_Activated (WKInterfaceButton sender)
		{
		}

		partial void zoomOutButton_Activated (WKInterfaceButton sender)
		{
		}
	}
}
