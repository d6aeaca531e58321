using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Xamarin.iOS;
using UIKit;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// One graph of several logged items together: a line per item through its chosen values, in log
	/// order.
	/// </summary>
	public class AggregateGraphViewController : UIViewController
	{
		/// <summary>
		/// How many items one graph plots at most (as many as the graphing screen shows by default).
		/// </summary>
		public const int MaximumDimensionValues = 4;

		private readonly string title;
		private readonly List<CSVLogDisplayItem> items;

		/// <summary>
		/// The graph, titled title, of the items (at most <see cref="MaximumDimensionValues"/> are plotted).
		/// </summary>
		public AggregateGraphViewController(string title, IEnumerable<CSVLogDisplayItem> items)
		{
			this.title = title;
			this.items = items.Take(MaximumDimensionValues).ToList();
		}

		/// <summary>
		/// Builds the plot: a line per item, its chosen values that are numbers against their position.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.Title = this.title;
			PlotModel model = new PlotModel() { Title = this.title };
			foreach (CSVLogDisplayItem item in this.items)
			{
				LineSeries series = new LineSeries() { Title = item.Name };
				int index = 0;
				foreach (string value in item.SelectedCSVLogDisplayValue)
				{
					double number;
					if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
						series.Points.Add(new DataPoint(index, number));
					index++;
				}
				model.Series.Add(series);
			}
			this.View.AddSubview(new PlotView() { Model = model, Frame = this.View.Bounds });
		}
	}
}
