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
		// The parked place the map shows (null until the phone tells it) and the span shown around it, in degrees.
		CLLocationCoordinate2D? parkedLocation;
		double span = 0.01;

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
			parkedLocation = new CLLocationCoordinate2D (data.Latitude, data.Longitude);
			mapView.AddAnnotation (parkedLocation.Value, WKInterfaceMapPinColor.Red);
			Zoom (1);
		}

		/// <summary>
		/// Shows the region around the parked pin with its span times the factor; nothing without a parked place.
		/// </summary>
		void Zoom (double factor)
		{
			if (parkedLocation == null)
				return;
			span *= factor;
			mapView.SetRegion (new MKCoordinateRegion (parkedLocation.Value, new MKCoordinateSpan (span, span)));
		}

		partial void zoomInButton_Activated (WKInterfaceButton sender)
		{
			Zoom (0.5);
		}

		partial void zoomOutButton_Activated (WKInterfaceButton sender)
		{
			Zoom (2);
		}
	}
}
