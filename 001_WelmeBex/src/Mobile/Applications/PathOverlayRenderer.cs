using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using MapKit;
using UIKit;
using WelmeBex.Mobile.Utilities.Diagnostics;
using WelmeBex.Mobile.Utilities;
using WelmeBex.WebServices;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Draws a driven route as an overlay; drawing uses map rect coordinates scaled by zoomScale.
    /// </summary>
    public class PathOverlayRenderer : MKOverlayRenderer
    {
        public override void DrawMapRect(MKMapRect mapRect, nfloat zoomScale, CGContext context)
        {
        }

        /// <summary>
        /// Each tuple pairs a point in renderer coordinates with the color to draw there.
        /// </summary>
        protected void DrawPointsOnMap(CGContext context, List<Tuple<CGPoint, UIColor>> plotValues)
        {
        }
    }

    /// <summary>
    /// Variant that draws a route for the file case; it replaces the base DrawMapRect entirely.
    /// </summary>
    public class PathOverlayRendererFile : PathOverlayRenderer
    {
        /// <summary>
        /// Method for drawing each overlay (in map rect space).
        /// </summary>
        /// <param name="mapRect">Map rect.</param>
        /// <param name="zoomScale">Zoom scale.</param>
        /// <param name="context">Context.</param>
        public override void DrawMapRect(MKMapRect mapRect, nfloat zoomScale, CGContext context)
        {
        }
    }
}
