using System;
using MapKit;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public partial class PathOverlayRenderer
	{
		/// <summary>
		/// The number of colours of the scale, from blue (the lowest value) to red (the highest).
		/// </summary>
		protected const int NumberOfColors = 512;

		/// <summary>
		/// The width of the line of a log's route, in screen points.
		/// </summary>
		protected const float LineWidth = 2.0f;

		/// <summary>
		/// The renderer of the path.
		/// </summary>
		public PathOverlayRenderer(PathOverlayBase overlay)
			: base(overlay)
		{
		}

		/// <summary>
		/// The colour of a value on the scale from min to max; grey for a point without a value.
		/// </summary>
		protected static UIColor ColorOfValue(UIColor[] colors, float value, float min, float max)
		{
			if (float.IsNaN(value))
				return UIColor.Gray;
			float position = max == min ? 0 : (value - min) / (max - min);
			return colors[(int)Math.Round(Math.Max(0, Math.Min(1, position)) * (colors.Length - 1))];
		}
	}

	public partial class PathOverlayRendererFile
	{
		/// <summary>
		/// The renderer of a log's route.
		/// </summary>
		public PathOverlayRendererFile(PathOverlayFile overlay)
			: base(overlay)
		{
		}
	}
}
