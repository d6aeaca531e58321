// Stand-in of iOS's UIKit.UIGraphics (host): there is never a drawing pass, so no current context.
using System;
using System.Collections.Generic;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// Drawing helpers.
	/// </summary>
	public static class UIGraphics
	{
		/// <summary>
		/// The context of the drawing pass under way: none, since the stand-in never draws.
		/// </summary>
		public static CGContext GetCurrentContext()
		{
			return null;
		}

		[ThreadStatic]
		static List<string> imageContext;

		/// <summary>
		/// Starts an image of the given size that the following draw calls go into.
		/// </summary>
		public static void BeginImageContextWithOptions(CGSize size, bool opaque, nfloat scale)
		{
			imageContext = new List<string>();
		}

		/// <summary>
		/// The image drawn so far: a blank placeholder named after the images drawn into it, joined by '+'.
		/// </summary>
		public static UIImage GetImageFromCurrentImageContext()
		{
			return imageContext == null ? null : UIImage.FromBundle(string.Join("+", imageContext));
		}

		/// <summary>
		/// Ends the image started by <see cref="BeginImageContextWithOptions"/>.
		/// </summary>
		public static void EndImageContext()
		{
			imageContext = null;
		}

		internal static void DrawImage(UIImage image)
		{
			if (imageContext != null)
			{
				imageContext.Add(image.ToString());
			}
		}
	}
}
