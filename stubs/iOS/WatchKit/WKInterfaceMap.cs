// Stand-in of watchOS's WatchKit.WKInterfaceMap (host): a map with pins and the region it shows.
using System.Collections.Generic;
using System.Globalization;
using CoreLocation;
using MapKit;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// A map showing pins. The host prints it as "map", its pins and the region set, e.g.
	/// "map: red pin 48.10100,11.50150, region 48.10100,11.50150 span 0.01000x0.01000".
	/// </summary>
	public class WKInterfaceMap : WKInterfaceObject
	{
		internal WKInterfaceMap() : base(new MapView())
		{
		}

		/// <summary>
		/// Puts a pin of the colour at the place.
		/// </summary>
		public void AddAnnotation(CLLocationCoordinate2D location, WKInterfaceMapPinColor pinColor)
		{
			((MapView)View).Pins.Add(pinColor.ToString().ToLowerInvariant() + " pin " + Degrees(location.Latitude) + "," + Degrees(location.Longitude));
		}

		/// <summary>
		/// Shows the region: its centre and span.
		/// </summary>
		public void SetRegion(MKCoordinateRegion coordinateRegion)
		{
			((MapView)View).Region = Degrees(coordinateRegion.Center.Latitude) + "," + Degrees(coordinateRegion.Center.Longitude)
				+ " span " + Degrees(coordinateRegion.Span.LatitudeDelta) + "x" + Degrees(coordinateRegion.Span.LongitudeDelta);
		}

		static string Degrees(double degrees)
		{
			return degrees.ToString("0.00000", CultureInfo.InvariantCulture);
		}

		sealed class MapView : UIView
		{
			internal List<string> Pins { get; } = new List<string>();

			internal string Region { get; set; }

			protected internal override string HostText
			{
				get { return (Pins.Count == 0 ? "map" : "map: " + string.Join("; ", Pins)) + (Region == null ? "" : ", region " + Region); }
			}
		}
	}

	/// <summary>
	/// The colour of a map pin.
	/// </summary>
	public enum WKInterfaceMapPinColor
	{
		Red,
		Green,
		Purple
	}
}
