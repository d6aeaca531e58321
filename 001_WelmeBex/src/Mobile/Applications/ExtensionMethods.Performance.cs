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
		/// An angle in degrees in radians.
		/// </summary>
		internal static double DegreesToRadians(this float degrees)
		{
			return degrees * Math.PI / 180;
		}

		/// <summary>
		/// Does the action with each item, in order.
		/// </summary>
		internal static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
				action(item);
		}

		/// <summary>
		/// Puts each gauge back to the start of its scale (<see cref="DashboardItem.OnReset"/>).
		/// </summary>
		internal static void Reset(this System.Collections.Generic.IEnumerable<DashboardItem> gauges)
		{
			foreach (DashboardItem gauge in gauges)
				gauge.OnReset();
		}

		/// <summary>
		/// The image of the view as it is drawn.
		/// </summary>
		internal static UIImage ToImage(this UIView view)
		{
			UIGraphics.BeginImageContextWithOptions(view.Bounds.Size, false, 0);
			view.Layer.RenderInContext(UIGraphics.GetCurrentContext());
			UIImage image = UIGraphics.GetImageFromCurrentImageContext();
			UIGraphics.EndImageContext();
			return image;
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
