/*
 * Map overlay base whose subclasses report through HasData whether they have points to draw.
 */
using MapKit;

namespace WelmeBex.Mobile.Applications
{
	public abstract class PathOverlayBase : MKOverlay
	{
        internal abstract bool HasData { get; }

        public PathOverlayBase()
        {
        }
	}
}
