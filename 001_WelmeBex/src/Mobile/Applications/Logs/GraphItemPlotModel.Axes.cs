using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The graph's Y axis, legend and refresh.
	/// </summary>
	partial class GraphItemPlotModel
	{
		Axis pendingYAxis;

		/// <summary>
		/// The graph's Y axis: the first vertical axis of the plot; before one is added, an axis held for the
		/// plot (so a title can be set first).
		/// </summary>
		internal Axis YAxis
		{
			get
			{
				foreach (var axis in this.Axes)
				{
					if (axis.IsVertical())
					{
						return axis;
					}
				}
				return this.pendingYAxis ?? (this.pendingYAxis = new LinearAxis { Position = AxisPosition.Left });
			}
		}

		/// <summary>
		/// Where the legend of the series stands.
		/// </summary>
		internal LegendPosition LegendPosition
		{
			set
			{
				if (this.Legends.Count == 0)
				{
					this.Legends.Add(new Legend());
				}
				this.Legends[0].LegendPosition = value;
			}
		}

		/// <summary>
		/// Redraws the plot, updating the axes and the series' data first when asked.
		/// </summary>
		internal void RefreshPlot(bool refreshAxesAndSeries)
		{
			this.InvalidatePlot(refreshAxesAndSeries);
		}
	}
}
