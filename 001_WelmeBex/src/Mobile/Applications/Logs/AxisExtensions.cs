using OxyPlot;
using OxyPlot.Axes;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The room an axis takes beside the plot.
	/// </summary>
	static class AxisExtensions
	{
		extension(Axis axis)
		{
			/// <summary>
			/// The axis' width: the margin it wanted at the last layout, on its side of the plot; setting it sets
			/// the plot's margin on the axis' side (left or right; other sides stay automatic).
			/// </summary>
			internal double Width
			{
				get
				{
					OxyThickness margin = axis.DesiredMargin;
					return axis.Position == AxisPosition.Right ? margin.Right : margin.Left;
				}
				set
				{
					bool right = axis.Position == AxisPosition.Right;
					axis.PlotModel.PlotMargins = new OxyThickness(right ? double.NaN : value, double.NaN, right ? value : double.NaN, double.NaN);
				}
			}
		}
	}
}
