/*
 * Map overlay built from a CSV log and one named item in it. The constructor finds the item's
 * lowest and highest values and spreads 512 colours across that range. It also sets a step so that
 * no more than about 500 points are plotted. HasData needs geo points and a found item.
 */
using System.Collections.Generic;
using CoreGraphics;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Locations;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class PathOverlayFile : PathOverlayBase
    {
		private const int MaxPointsToPlot = 500;

		private CSVLog csvLog;
		private CSVLogDataItem dataItem;
		private UIColor[] dataItemColors;

		private float plotIncrement;

		internal float PlotIncrement { get { return plotIncrement; } private set { plotIncrement = value; } }

		internal IList<LocationPoint> GeoPoints => csvLog.GeoPoints;

		internal UIColor[] DataItemColors => dataItemColors;

		/// <summary>
		/// The lowest value of the item (the first colour).
		/// </summary>
		internal float MinValue { get; private set; }

		/// <summary>
		/// The highest value of the item (the last colour).
		/// </summary>
		internal float MaxValue { get; private set; }

		/// <summary>
		/// The item's value at the row of the given position.
		/// </summary>
		internal float ValueAtIndex(int index) => dataItem.Values[index];

		internal override bool HasData => GeoPoints != null && GeoPoints.Count > 0 && dataItem != null;

		/// <summary>
		/// If the named item is missing, dataItem is null and the loop is skipped. Min then stays
		/// float.MaxValue and max stays float.MinValue.
		/// </summary>
		internal PathOverlayFile(CSVLog csvLog, string itemToPlot)
            : base()
        {
			this.csvLog = csvLog;
			dataItem = csvLog.GetDataItemWithName(itemToPlot);
			var dataCount = csvLog.DataCount;

            var min = float.MaxValue;
            var max = float.MinValue;

            for (var i = 0; dataItem != null && i < dataCount; i++) {
                var datum = dataItem.Values[i];
                if (datum < min)
                    min = datum;
                if (datum > max)
                    max = datum;
            }

            MinValue = min;
            MaxValue = max;
            var numColors = 512;
			dataItemColors = UIColor.Red.GetColorsFromHSBRange(min, max, numColors, 0.67f, 0.0f);

            // Up to 500 rows plots every row. For 1200 rows the step is 1200 / 500 = 2.4.
            PlotIncrement = dataCount <= MaxPointsToPlot ? 1.0f : dataCount / (float)MaxPointsToPlot;
        }
    }
}
