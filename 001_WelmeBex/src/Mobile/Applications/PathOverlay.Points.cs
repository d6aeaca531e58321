using System;
using System.Collections.Generic;
using System.Linq;
using CoreLocation;
using MapKit;
using WelmeBex.Utilities.Locations;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The path the map view plots: its points, each with the value of the plotted item there.
	/// </summary>
	public partial class PathOverlay
	{
		private const double EarthRadiusMeters = 6371000.0;

		private readonly MKMapView mapView;
		private List<MKPointAnnotation> points;
		private List<float> values = new List<float>();

		/// <summary>
		/// The path of points on mapView.
		/// </summary>
		public PathOverlay(MKMapView mapView, List<MKPointAnnotation> points)
		{
			this.mapView = mapView;
			this.Points = points;
		}

		/// <summary>
		/// The width of the drawn line.
		/// </summary>
		public float LineWidth { get; set; }

		/// <summary>
		/// Whether the map is kept on the bounds of the path as points are added.
		/// </summary>
		public bool CalculateBounds { get; set; }

		/// <summary>
		/// Whether the path is to be drawn again at once (its colour changed).
		/// </summary>
		public bool ForceRedraw { get; set; }

		/// <summary>
		/// The value drawn in the colour of the scale's low end.
		/// </summary>
		public float MinValue { get; set; }

		/// <summary>
		/// The value drawn in the colour of the scale's high end.
		/// </summary>
		public float MaxValue { get; set; }

		/// <summary>
		/// The points of the path; setting them starts a new path.
		/// </summary>
		public List<MKPointAnnotation> Points
		{
			get { return this.points; }
			set
			{
				this.points = value;
				this.values = new List<float>();
				this.lastLocation = null;
			}
		}

		/// <summary>
		/// The value at the point of the given index; NaN for a point added without one.
		/// </summary>
		public float ValueAtIndex(int index)
		{
			return index >= 0 && index < this.values.Count ? this.values[index] : float.NaN;
		}

		/// <summary>
		/// Adds point with its value, unless it lies less than MinimumDeltaMeters from the last point
		/// added; with CalculateBounds the map then shows the whole path.
		/// </summary>
		public void AddCoordinate(MKPointAnnotation point, float value)
		{
			if (this.lastLocation != null && distanceMeters(this.lastLocation, point.Coordinate) < MinimumDeltaMeters)
				return;

			while (this.values.Count < this.points.Count)
				this.values.Add(float.NaN);
			this.points.Add(point);
			this.values.Add(value);
			this.lastLocation = new Location();
			this.lastLocation.SetCoordinates(point.Coordinate.Latitude, point.Coordinate.Longitude);

			if (this.CalculateBounds)
			{
				this.minX = this.points.Min(p => p.Coordinate.Longitude);
				this.maxX = this.points.Max(p => p.Coordinate.Longitude);
				this.minY = this.points.Min(p => p.Coordinate.Latitude);
				this.maxY = this.points.Max(p => p.Coordinate.Latitude);
				this.mapView.Region = new MKCoordinateRegion(new CLLocationCoordinate2D((this.minY + this.maxY) / 2, (this.minX + this.maxX) / 2),
					new MKCoordinateSpan(this.maxY - this.minY, this.maxX - this.minX));
			}
		}

		private static double distanceMeters(Location from, CLLocationCoordinate2D to)
		{
			double lat1 = from.Latitude * Math.PI / 180, lat2 = to.Latitude * Math.PI / 180;
			double dLat = lat2 - lat1, dLon = (to.Longitude - from.Longitude) * Math.PI / 180;
			double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
			return 2 * EarthRadiusMeters * Math.Asin(Math.Sqrt(a));
		}
	}
}
