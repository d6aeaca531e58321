using System;

namespace WelmeBex.Shared.SensorDashboard
{
	/// <summary>
	/// The look of a dial gauge: the values it shows, its labels, its band of optimal values and the angle its scale
	/// sweeps.
	/// </summary>
	internal sealed class DialDashboardProperties
	{
		/// <summary>
		/// The values the dial shows, from the start to the end of the range.
		/// </summary>
		internal Range Range { get; set; }

		/// <summary>
		/// How many labelled ticks divide the scale.
		/// </summary>
		internal int LabelDivisions { get; set; }

		/// <summary>
		/// The multiple the labels are rounded to.
		/// </summary>
		internal double LabelRounding { get; set; }

		/// <summary>
		/// The decimals of the labels and the value.
		/// </summary>
		internal int LabelPrecision { get; set; }

		/// <summary>
		/// The start of the band of optimal values.
		/// </summary>
		internal double OptimalMin { get; set; }

		/// <summary>
		/// The end of the band of optimal values.
		/// </summary>
		internal double OptimalMax { get; set; }

		/// <summary>
		/// The angle (degrees) the scale sweeps.
		/// </summary>
		internal double SweepAngle { get; set; }
	}
}
