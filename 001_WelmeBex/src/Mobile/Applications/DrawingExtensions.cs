using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Measuring text and making colour scales for drawing.
	/// </summary>
	public static class DrawingExtensions
	{
		/// <summary>
		/// The UIKit colour of a CoreGraphics colour.
		/// </summary>
		public static UIColor ToUIColor(this CGColor color)
		{
			return UIColor.FromCGColor(color);
		}

		/// <summary>
		/// The image with overlay's image drawn over it at overlay's place (a badge at its top left corner).
		/// </summary>
		public static UIImage AddImage(this UIImage image, UIImageView overlay)
		{
			UIGraphics.BeginImageContextWithOptions(image.Size, false, 0);
			try
			{
				image.Draw(CGPoint.Empty);
				overlay.Image.Draw(overlay.Frame.Location);
				return UIGraphics.GetImageFromCurrentImageContext();
			}
			finally
			{
				UIGraphics.EndImageContext();
			}
		}

		/// <summary>
		/// The frame text takes in font, at the origin.
		/// </summary>
		public static CGRect StringFrameForFont(this string text, UIFont font)
		{
			return new CGRect(CGPoint.Empty, new NSString(text).GetSizeUsingAttributes(new UIStringAttributes { Font = font }));
		}

		/// <summary>
		/// The width text takes in font.
		/// </summary>
		public static nfloat StringWidthForFont(this string text, UIFont font)
		{
			return text.StringFrameForFont(font).Width;
		}

		/// <summary>
		/// numColors fully saturated colours whose hue runs evenly from startHue to endHue (0 to 1),
		/// for values from min to max; when max is below min the colours run the other way.
		/// </summary>
		public static UIColor[] GetColorsFromHSBRange(this UIColor color, float min, float max, int numColors, float startHue, float endHue)
		{
			UIColor[] colors = Enumerable.Range(0, numColors)
				.Select(i => fromHue(startHue + (endHue - startHue) * i / Math.Max(numColors - 1, 1))).ToArray();
			return max < min ? colors.Reverse().ToArray() : colors;
		}

		static UIColor fromHue(float hue)
		{
			float h = hue * 6f;
			float x = 1f - Math.Abs(h % 2f - 1f);
			switch ((int)h % 6)
			{
				case 0: return UIColor.FromRGB(1f, x, 0f);
				case 1: return UIColor.FromRGB(x, 1f, 0f);
				case 2: return UIColor.FromRGB(0f, 1f, x);
				case 3: return UIColor.FromRGB(0f, x, 1f);
				case 4: return UIColor.FromRGB(x, 0f, 1f);
				default: return UIColor.FromRGB(1f, 0f, x);
			}
		}
	}
}
