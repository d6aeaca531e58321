// Stand-in of iOS's MapKit.MKMapView (host): a map view that holds its region, overlays and annotations; it draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CoreGraphics;
using CoreLocation;
using UIKit;

namespace MapKit
{
	/// <summary>
	/// The extent of a region in degrees.
	/// </summary>
	public struct MKCoordinateSpan
	{
		/// <summary>
		/// Creates the span.
		/// </summary>
		public MKCoordinateSpan(double latitudeDelta, double longitudeDelta)
		{
			LatitudeDelta = latitudeDelta;
			LongitudeDelta = longitudeDelta;
		}

		/// <summary>
		/// North-south extent.
		/// </summary>
		public double LatitudeDelta;

		/// <summary>
		/// East-west extent.
		/// </summary>
		public double LongitudeDelta;
	}

	/// <summary>
	/// The area a map shows: its centre and span.
	/// </summary>
	public struct MKCoordinateRegion
	{
		/// <summary>
		/// Creates the region.
		/// </summary>
		public MKCoordinateRegion(CLLocationCoordinate2D center, MKCoordinateSpan span)
		{
			Center = center;
			Span = span;
		}

		/// <summary>
		/// The centre.
		/// </summary>
		public CLLocationCoordinate2D Center;

		/// <summary>
		/// The extent.
		/// </summary>
		public MKCoordinateSpan Span;
	}

	/// <summary>
	/// A map. It keeps what is placed on it; the host prints it as one line.
	/// </summary>
	public class MKMapView : UIView
	{
		readonly List<IMKAnnotation> annotations = new List<IMKAnnotation>();
		readonly List<IMKOverlay> overlays = new List<IMKOverlay>();

		/// <summary>
		/// Creates the map with the given frame.
		/// </summary>
		public MKMapView(CGRect frame) : base(frame)
		{
			UserLocation = new MKUserLocation();
			SelectedAnnotations = new IMKAnnotation[0];
		}

		/// <summary>
		/// The area shown.
		/// </summary>
		public MKCoordinateRegion Region { get; set; }

		/// <summary>
		/// The user's own position (without location services it has no location).
		/// </summary>
		public MKUserLocation UserLocation { get; private set; }

		/// <summary>
		/// The annotations on the map.
		/// </summary>
		public IMKAnnotation[] Annotations { get { return annotations.ToArray(); } }

		/// <summary>
		/// The annotations whose callouts are open.
		/// </summary>
		public IMKAnnotation[] SelectedAnnotations { get; set; }

		/// <summary>
		/// The overlays on the map, bottom first.
		/// </summary>
		public IMKOverlay[] Overlays { get { return overlays.ToArray(); } }

		/// <summary>
		/// Gives the renderer of each overlay.
		/// </summary>
		public MKRendererForOverlayDelegate OverlayRenderer { get; set; }

		/// <summary>
		/// Raised when a callout's accessory is tapped.
		/// </summary>
		public event EventHandler<MKMapViewAccessoryTappedEventArgs> CalloutAccessoryControlTapped;

		/// <summary>
		/// Raised with the views made for annotations just added.
		/// </summary>
		public event EventHandler<MKMapViewAnnotationEventArgs> DidAddAnnotationViews;

		/// <summary>
		/// Raised when the user's location moves (never, without location services).
		/// </summary>
		public event EventHandler<MKUserLocationEventArgs> DidUpdateUserLocation;

		/// <summary>
		/// Places an annotation and raises <see cref="DidAddAnnotationViews"/> with its pin view.
		/// </summary>
		public void AddAnnotation(IMKAnnotation annotation)
		{
			annotations.Add(annotation);
			EventHandler<MKMapViewAnnotationEventArgs> handler = DidAddAnnotationViews;
			if (handler != null)
			{
				handler(this, new MKMapViewAnnotationEventArgs(new MKAnnotationView[] { new MKPinAnnotationView { Annotation = annotation } }));
			}
		}

		/// <summary>
		/// Takes an annotation off the map.
		/// </summary>
		public void RemoveAnnotation(IMKAnnotation annotation)
		{
			annotations.Remove(annotation);
		}

		/// <summary>
		/// Places an overlay on top.
		/// </summary>
		public void AddOverlay(IMKOverlay overlay)
		{
			overlays.Add(overlay);
		}

		/// <summary>
		/// Takes an overlay off the map.
		/// </summary>
		public void RemoveOverlay(IMKOverlay overlay)
		{
			overlays.Remove(overlay);
		}

		/// <summary>
		/// Takes the given overlays off the map.
		/// </summary>
		public void RemoveOverlays(IMKOverlay[] overlaysToRemove)
		{
			foreach (IMKOverlay overlay in overlaysToRemove)
			{
				overlays.Remove(overlay);
			}
		}

		/// <summary>
		/// The map as the host prints it: its region, how many overlays and annotations it holds, and how many lines in how many
		/// colours the overlays' renderers draw.
		/// </summary>
		public override string ToString()
		{
			string map = string.Format(CultureInfo.InvariantCulture, "map {0:0.0000},{1:0.0000} span {2:0.0000}x{3:0.0000}, {4} overlays, {5} annotations",
				Region.Center.Latitude, Region.Center.Longitude, Region.Span.LatitudeDelta, Region.Span.LongitudeDelta, overlays.Count, annotations.Count);
			if (OverlayRenderer == null || overlays.Count == 0)
			{
				return map;
			}
			CGContext context = new CGContext();
			foreach (IMKOverlay overlay in overlays)
			{
				OverlayRenderer(this, overlay).DrawMapRect(MKMapRect.World, 1, context);
			}
			return map + string.Format(CultureInfo.InvariantCulture, ", drawn: {0} lines in {1} colours", context.StrokedLines, context.StrokeColors);
		}
	}

	/// <summary>
	/// The callout accessory tapped.
	/// </summary>
	public class MKMapViewAccessoryTappedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// The views made for added annotations.
	/// </summary>
	public class MKMapViewAnnotationEventArgs : EventArgs
	{
		/// <summary>
		/// Creates the arguments.
		/// </summary>
		public MKMapViewAnnotationEventArgs(MKAnnotationView[] views)
		{
			Views = views;
		}

		/// <summary>
		/// The views.
		/// </summary>
		public MKAnnotationView[] Views { get; private set; }
	}

	/// <summary>
	/// The user's location moved.
	/// </summary>
	public class MKUserLocationEventArgs : EventArgs
	{
	}
}
