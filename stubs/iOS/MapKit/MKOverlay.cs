// Stand-in of iOS's MapKit overlays (host): IMKOverlay, MKOverlay, map points and rectangles, and MKOverlayRenderer; the host draws nothing.
using System;
using Foundation;

namespace MapKit
{
	/// <summary>
	/// Something drawn over an area of a map.
	/// </summary>
	public interface IMKOverlay
	{
	}

	/// <summary>
	/// Base of the app's overlays.
	/// </summary>
	public abstract class MKOverlay : NSObject, IMKOverlay
	{
	}

	/// <summary>
	/// A point of the flat (Mercator) map of the earth, whose width and height are 2^28 points.
	/// </summary>
	public struct MKMapPoint
	{
		/// <summary>
		/// The map's width and height in points.
		/// </summary>
		internal const double WorldSize = 268435456;

		/// <summary>
		/// Points from the left (the 180th meridian).
		/// </summary>
		public double X;

		/// <summary>
		/// Points from the top.
		/// </summary>
		public double Y;

		/// <summary>
		/// The map point of a coordinate.
		/// </summary>
		public static MKMapPoint FromCoordinate(CoreLocation.CLLocationCoordinate2D coordinate)
		{
			double sin = System.Math.Sin(coordinate.Latitude * System.Math.PI / 180);
			return new MKMapPoint
			{
				X = (coordinate.Longitude + 180) / 360 * WorldSize,
				Y = (0.5 - System.Math.Log((1 + sin) / (1 - sin)) / (4 * System.Math.PI)) * WorldSize
			};
		}
	}

	/// <summary>
	/// A rectangle of the flat map.
	/// </summary>
	public struct MKMapRect
	{
		/// <summary>
		/// The whole map.
		/// </summary>
		public static readonly MKMapRect World = new MKMapRect { Size = new MKMapSize { Width = MKMapPoint.WorldSize, Height = MKMapPoint.WorldSize } };

		/// <summary>
		/// The top left corner.
		/// </summary>
		public MKMapPoint Origin;

		/// <summary>
		/// The size.
		/// </summary>
		public MKMapSize Size;
	}

	/// <summary>
	/// A size on the flat map, in map points.
	/// </summary>
	public struct MKMapSize
	{
		/// <summary>
		/// The width.
		/// </summary>
		public double Width;

		/// <summary>
		/// The height.
		/// </summary>
		public double Height;
	}

	/// <summary>
	/// Gives the renderer of an overlay of the map.
	/// </summary>
	public delegate MKOverlayRenderer MKRendererForOverlayDelegate(MKMapView mapView, IMKOverlay overlay);

	/// <summary>
	/// Draws an overlay. The host's drawing context draws nothing; it counts the lines stroked.
	/// </summary>
	public class MKOverlayRenderer : NSObject
	{
		/// <summary>
		/// The renderer of the overlay.
		/// </summary>
		public MKOverlayRenderer(IMKOverlay overlay)
		{
			Overlay = overlay;
		}

		/// <summary>
		/// The overlay drawn.
		/// </summary>
		public IMKOverlay Overlay { get; private set; }

		/// <summary>
		/// Draws the part of the overlay in the map rectangle at the zoom scale (screen points per map point).
		/// </summary>
		public virtual void DrawMapRect(MKMapRect mapRect, nfloat zoomScale, CoreGraphics.CGContext context)
		{
		}

		/// <summary>
		/// The point of the renderer's drawing of a map point (the renderer draws the whole map at its scale).
		/// </summary>
		public CoreGraphics.CGPoint PointForMapPoint(MKMapPoint mapPoint)
		{
			return new CoreGraphics.CGPoint((nfloat)mapPoint.X, (nfloat)mapPoint.Y);
		}
	}
}
