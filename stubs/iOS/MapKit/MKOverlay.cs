// Stand-in of iOS's MapKit overlays (host): IMKOverlay, MKOverlay and MKOverlayRenderer; the host draws nothing.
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
	/// Draws an overlay (drawing does nothing on the host).
	/// </summary>
	public class MKOverlayRenderer : NSObject
	{
	}
}
