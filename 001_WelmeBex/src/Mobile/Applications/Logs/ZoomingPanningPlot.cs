using OxyPlot;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// A plot whose axes can be zoomed and panned, when zooming is enabled.
	/// </summary>
	class ZoomingPanningPlot : PlotModel
	{
		/// <summary>
		/// Whether the axes can be zoomed and panned; applies to the axes the plot has.
		/// </summary>
		internal bool ZoomingEnabled
		{
			set
			{
				foreach (var axis in this.Axes)
				{
					axis.IsZoomEnabled = value;
					axis.IsPanEnabled = value;
				}
			}
		}
	}
}
