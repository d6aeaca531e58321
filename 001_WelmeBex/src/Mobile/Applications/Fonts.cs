using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The fonts of the performance screens, and how they scale with the size of the screen.
	/// </summary>
	internal static class Fonts
	{
		/// <summary>
		/// The buttons of the timer panels.
		/// </summary>
		internal static readonly UIFont MainFeatureCurrent = UIFont.SystemFontOfSize(18);

		/// <summary>
		/// The rows of the timer panels.
		/// </summary>
		internal static readonly UIFont MainFeatureRow = UIFont.SystemFontOfSize(16);

		/// <summary>
		/// The date of the results page.
		/// </summary>
		internal static readonly UIFont MainFeatureResultsDateLabel = UIFont.BoldSystemFontOfSize(18);

		/// <summary>
		/// The titles of the results page.
		/// </summary>
		internal static readonly UIFont MainFeatureResultsTitle = UIFont.BoldSystemFontOfSize(16);

		/// <summary>
		/// The distances of the results page.
		/// </summary>
		internal static readonly UIFont MainFeatureResultsDistances = UIFont.SystemFontOfSize(16);

		/// <summary>
		/// The message of the performance screen while the connection is not up.
		/// </summary>
		internal static readonly UIFont MainFeaturePerformanceReconnect = UIFont.BoldSystemFontOfSize(20);

		/// <summary>
		/// The button of the performance screen while the connection is not up.
		/// </summary>
		internal static readonly UIFont MainFeaturePerformanceReconnectButton = UIFont.BoldSystemFontOfSize(18);

		/// <summary>
		/// How much a button's font grows with the panel (times the scale given).
		/// </summary>
		internal static readonly float MainFeatureScaleFactor = 10;

		/// <summary>
		/// How much a row's font grows with the panel (times the scale given).
		/// </summary>
		internal static readonly float MainFeatureRowScaleFactor = 10;

		/// <summary>
		/// The function that gives the font at a scale (bold or not): its size grows by the scale times the factor,
		/// so a scale of 0 gives the font itself.
		/// </summary>
		internal static Func<float, bool, UIFont> UIFontScaleFunction(this float scaleFactor, UIFont font)
		{
			return (scale, bold) =>
			{
				nfloat size = font.PointSize + scaleFactor * scale;
				return bold ? UIFont.BoldSystemFontOfSize(size) : font.WithSize(size);
			};
		}
	}
}
