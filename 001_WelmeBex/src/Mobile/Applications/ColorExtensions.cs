using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Colours derived from others.
	/// </summary>
	internal static class ColorExtensions
	{
		/// <summary>
		/// The colour's inverse (each component from 1), with its alpha; a missing colour counts as black.
		/// </summary>
		internal static UIColor Inversed(UIColor color)
		{
			nfloat red = 0, green = 0, blue = 0, alpha = 1;
			if (color != null)
				color.GetRGBA(out red, out green, out blue, out alpha);
			return UIColor.FromRGBA(1 - red, 1 - green, 1 - blue, alpha);
		}
	}
}
