using OxyPlot;

namespace WelmeBex.Graphing
{
	/// <summary>
	/// Colours as the graphs draw them.
	/// </summary>
	public static class OxyColorExtensions
	{
		/// <summary>
		/// The colour a line is drawn in: the palette colour, fully opaque.
		/// </summary>
		public static OxyColor ToColor(this OxyColor color)
		{
			return OxyColor.FromRgb(color.R, color.G, color.B);
		}
	}
}
