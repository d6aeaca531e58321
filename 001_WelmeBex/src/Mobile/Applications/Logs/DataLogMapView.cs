using System.Collections.Generic;
using System.Linq;
using CoreLocation;
using MapKit;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.Locations;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The route of a data log on a map: the path through its logged positions (without those at 0,0 or
	/// missing), with the map fitted to it; a log without positions says so.
	/// </summary>
	public class DataLogMapView : UIViewController
	{
		private readonly string csvFilePath;

		/// <summary>
		/// The route of the log at csvFilePath.
		/// </summary>
		public DataLogMapView(string csvFilePath)
		{
			this.csvFilePath = csvFilePath;
		}

		/// <summary>
		/// Reads the log's positions and draws them.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.Title = "Route";
			MKMapView mapView = new MKMapView(this.View.Bounds);
			this.View.AddSubview(mapView);

			CSVLog log = new CSVLog(CSVLogFile.FromPath(this.csvFilePath));
			log.ParseFile();
			PathOverlay path = new PathOverlay(mapView, new List<MKPointAnnotation>()) { LineWidth = 2.0f, CalculateBounds = true };
			foreach (LocationPoint point in log.GeoPoints.Where(p => p.Latitude + p.Longitude != 0.0))
				path.AddCoordinate(new MKPointAnnotation() { Coordinate = new CLLocationCoordinate2D(point.Latitude, point.Longitude) }, float.NaN);

			if (path.Points.Count > 0)
				mapView.AddOverlay(path);
			else
				this.View.AddSubview(new UILabel() { Text = "No GPS coordinates in this log" });
		}
	}
}
