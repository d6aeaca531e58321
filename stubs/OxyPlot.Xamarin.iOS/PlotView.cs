// Stand-in of OxyPlot.Xamarin.iOS.PlotView: the iOS view that shows a plot model.
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Series;
using UIKit;

namespace OxyPlot.Xamarin.iOS
{
	/// <summary>
	/// A view that shows its plot model. Nothing is drawn: the host prints it as one line, the model's title
	/// and each series' title with its last point's value.
	/// </summary>
	public class PlotView : UIView
	{
		/// <summary>
		/// The plot shown.
		/// </summary>
		public PlotModel Model { get; set; }

		/// <summary>
		/// The model's title and, for each series, its title and last value ("no data" before the first).
		/// </summary>
		protected override string HostText
		{
			get
			{
				if (this.Model == null)
				{
					return null;
				}
				var series = this.Model.Series.Select(s =>
				{
					DataPointSeries dataSeries = s as DataPointSeries;
					var points = dataSeries == null ? new List<DataPoint>() : dataSeries.ItemsSource != null ? dataSeries.ItemsSource.OfType<DataPoint>().ToList() : dataSeries.Points.ToList();
					string value = points.Count == 0 ? "no data" : points[points.Count - 1].Y.ToString("0.##") + " (" + points.Count + " points)";
					return s.Title + ": " + value;
				});
				return string.Join(" | ", new[] { this.Model.Title }.Concat(series).Where(t => !string.IsNullOrEmpty(t)));
			}
		}
	}
}
