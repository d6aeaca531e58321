// Stand-in of watchOS's WatchKit.WKInterfaceMap (host): a map with pins.
using System.Collections.Generic;
using System.Globalization;
using CoreLocation;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// A map showing pins. The host prints it as "map" and its pins, e.g. "map: red pin 48.10100,11.50150".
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
			((MapView)View).Pins.Add(pinColor.ToString().ToLowerInvariant() + " pin " + location.Latitude.ToString("0.00000", CultureInfo.InvariantCulture) + "," + location.Longitude.ToString("0.00000", CultureInfo.InvariantCulture));
		}

		sealed class MapView : UIView
		{
			internal List<string> Pins { get; } = new List<string>();

			protected internal override string HostText
			{
				get { return Pins.Count == 0 ? "map" : "map: " + string.Join("; ", Pins); }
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
