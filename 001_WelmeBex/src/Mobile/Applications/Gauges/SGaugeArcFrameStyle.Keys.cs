namespace WelmeBex.Mobile.Applications.Gauges
{
	partial class SGaugeArcFrameStyle
	{
		/// <summary>
		/// The names of the arc frame's own elements, beside the frame elements of the base style.
		/// </summary>
		const string Key_AngleStart = "angle_start";
		const string Key_AngleEnd = "angle_end";
		const string Key_ArcRadiusMultipler = "arc_radius_multiplier";
		const string Key_LineLength = "line_length";
		const string Key_ValueVisible = "value_visible";

		/// <summary>
		/// Where the ticks sit on the arc.
		/// </summary>
		internal TickLocation TickLocation { get; set; }

		/// <summary>
		/// Where the pointer points.
		/// </summary>
		internal PointerLocation PointerLocation { get; set; }

		/// <summary>
		/// The shape of the pointer's end.
		/// </summary>
		internal PointerEndType PointerEndType { get; set; }
	}
}
