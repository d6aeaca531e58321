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
			WatchSessionManager.Instance.Session.SendMessage (request.CommandDictionary, HandleParentResponse, HandleError);
		}

		protected override void HandleParentResponse (NSDictionary<NSString, NSObject> replyInfo)
		{
			// Replies are sent to HandleParentResponse, which says so when the phone reports no
			// data.
			var data = LastParkedWatchKitResponse.Parse (replyInfo);
			if (data.IsAvailable) {
				// The "f" format gives the full date with short time in the current culture.
				timeLabel.SetText (data.Time.ToString ("f"));
				vehicleNameLabel.SetText (data.VehicleName);

				DisplayMap (data);
			} else {
				timeLabel.SetText ("No data available");
			}
		}

		void DisplayMap (LastParkedWatchKitResponse data)
		{
			mapView.AddAnnotation (new CLLocationCoordinate2D (data.Latitude, data.Longitude), WKInterfaceMapPinColor.Red);
		}
		partial void zoomInButton_Activated (WKInterfaceButton sender)
		{
		}

		partial void zoomOutButton_Activated (WKInterfaceButton sender)
		{
		}
	}
}
