using System;
using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	internal static partial class ExtensionMethods
	{
		/// <summary>
		/// Disposes the object, if there is one.
		/// </summary>
		internal static void SafeDispose(this NSObject value)
		{
			if (value != null)
				value.Dispose();
		}

		/// <summary>
		/// The colour of a title on a background of the colour while it is touched: halfway to white.
		/// </summary>
		internal static UIColor HighlightColorFromColor(this UIColor color)
		{
			nfloat red, green, blue, alpha;
			color.GetRGBA(out red, out green, out blue, out alpha);
			return UIColor.FromRGBA((red + 1) / 2, (green + 1) / 2, (blue + 1) / 2, alpha);
		}
	}
}
