/*
 * Draws a value-coloured route on a MapKit map. DrawMapRect turns each kept point's coordinate
 * into a renderer point and pairs it with a colour that ColorOfValue picks from the point's value
 * and the overlay's range. DrawPointsOnMap then strokes the pairs. The base renderer reads a
 * PathOverlay and builds its palette from an HSB range. The subclass reads a PathOverlayFile,
 * samples its logged positions and uses the file's own colours.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using MapKit;
using UIKit;
using WelmeBex.Utilities.Locations;

namespace WelmeBex.Mobile.Applications
{
    public partial class PathOverlayRenderer : MKOverlayRenderer
    {
        public override void DrawMapRect(MKMapRect mapRect, nfloat zoomScale, CGContext context)
        {
            var path = (PathOverlay)Overlay;
            var colors = UIColor.Red.GetColorsFromHSBRange(path.MinValue, path.MaxValue, NumberOfColors, 0.67f, 0.0f);
            var plotValues = new List<Tuple<CGPoint, UIColor>>();

            for (var i = 0; i < path.Points.Count; i++)
            {
                plotValues.Add(Tuple.Create(PointForMapPoint(MKMapPoint.FromCoordinate(path.Points[i].Coordinate)),
                    ColorOfValue(colors, path.ValueAtIndex(i), path.MinValue, path.MaxValue)));
            }

            // Dividing by zoomScale keeps the on-screen thickness the same at every zoom; for
            // example, width 4 at zoomScale 0.5 becomes 8 map points.
            context.SetLineWidth(path.LineWidth / zoomScale);
            DrawPointsOnMap(context, plotValues);
        }

        /// <summary>
        /// With fewer than two points nothing is drawn; each segment gets its own stroke so its
        /// colour can differ from the last.
        /// </summary>
        protected void DrawPointsOnMap(CGContext context, List<Tuple<CGPoint, UIColor>> plotValues)
        {
            // Each line runs from the previous point in the colour of the point it reaches.
            for (var i = 1; i < plotValues.Count; i++)
            {
                context.SetStrokeColor(plotValues[i].Item2.CGColor);
                context.MoveTo(plotValues[i - 1].Item1.X, plotValues[i - 1].Item1.Y);
                context.AddLineToPoint(plotValues[i].Item1.X, plotValues[i].Item1.Y);
                context.StrokePath();
            }
        }
    }

    public partial class PathOverlayRendererFile : PathOverlayRenderer
    {
        /// <summary>
        /// Method for drawing each overlay (in map rect space).
        /// </summary>
        /// <param name="mapRect">Map rect.</param>
        /// <param name="zoomScale">Zoom scale.</param>
        /// <param name="context">Context.</param>
        public override void DrawMapRect(MKMapRect mapRect, nfloat zoomScale, CGContext context)
        {
            var file = (PathOverlayFile)Overlay;
            var plotValues = new List<Tuple<CGPoint, UIColor>>();

            // Every PlotIncrement-th logged position, without those at 0,0 (no GPS fix).
            for (float i = 0; i < file.GeoPoints.Count; i += file.PlotIncrement)
            {
                // The counter is a float so a fractional PlotIncrement works: with 1.5 it reads
                // indices 0, 1, 3, 4, and the value uses the same truncated index.
                LocationPoint point = file.GeoPoints[(int)i];
                if (point.Latitude + point.Longitude == 0.0)
                    continue;
                plotValues.Add(Tuple.Create(PointForMapPoint(MKMapPoint.FromCoordinate(new CoreLocation.CLLocationCoordinate2D(point.Latitude, point.Longitude))),
                    ColorOfValue(file.DataItemColors, file.ValueAtIndex((int)i), file.MinValue, file.MaxValue)));
            }

            // Width comes from the renderer's LineWidth, not from the overlay.
            context.SetLineWidth(LineWidth / zoomScale);
            DrawPointsOnMap(context, plotValues);
        }
    }
}
