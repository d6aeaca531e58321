using System.Collections.Generic;
using CoreLocation;
using MapKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.Locations;

namespace WelmeBex.Mobile.Applications
{
	public partial class MapsOverlayView
	{
		/// <summary>
		/// Plots the logged positions of the active log on the map, coloured by the values of the
		/// item the colour bar names, thinned as the file overlay says; positions at 0,0 (no GPS fix)
		/// are left out.
		/// </summary>
		void addMapPOINTSToMap()
		{
			string itemName = this.colorBarOverlay.MiddleValueText;
			this.pathOverlayFromFile = new PathOverlayFile(this.activeCSVLog, itemName);
			if (!this.pathOverlayFromFile.HasData)
				return;

			CSVLogDataItem item = this.activeCSVLog.GetDataItemWithName(itemName);
			this.mapView.RemoveOverlay(this.pathOverlay);
			for (float i = 0; i < this.pathOverlayFromFile.GeoPoints.Count; i += this.pathOverlayFromFile.PlotIncrement)
			{
				LocationPoint point = this.pathOverlayFromFile.GeoPoints[(int)i];
				if (point.Latitude + point.Longitude == 0.0)
					continue;
				this.pathOverlay.AddCoordinate(new PointAnnotation(new CLLocationCoordinate2D(point.Latitude, point.Longitude)), item.Values[(int)i]);
			}
			this.mapView.AddOverlay(this.pathOverlay);
		}

		/// <summary>
		/// The renderer of an overlay of the map: a log's route, or the path (which is kept as the path's renderer).
		/// </summary>
		MKOverlayRenderer rendererForOverlay(MKMapView map, IMKOverlay overlay)
		{
			PathOverlayFile file = overlay as PathOverlayFile;
			if (file != null)
				return new PathOverlayRendererFile(file);
			this.pathOverlayRenderer = new PathOverlayRenderer((PathOverlay)overlay);
			return this.pathOverlayRenderer;
		}

		/// <summary>
		/// Ends the live trip: the path and its colour bar leave the map.
		/// </summary>
		void closeTrip()
		{
			this.mapView.RemoveOverlay(this.pathOverlay);
			this.pathOverlay.Points = new List<MKPointAnnotation>();
			this.lastLocation = null;
			if (this.colorBarOverlay != null)
			{
				this.colorBarOverlay.RemoveFromSuperview();
				this.colorBarOverlay = null;
			}
		}
	}
}
