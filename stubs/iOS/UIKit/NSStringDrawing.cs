// Stand-in of iOS's UIKit string drawing (NSString.DrawString, GetSizeUsingAttributes) (host): nothing is drawn; sizes are estimated.
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Drawing and measuring of strings. The host has no fonts: a character is taken as 0.6 of the
	/// font size wide and a line as the font's line height high.
	/// </summary>
	public static class NSStringDrawing
	{
		/// <summary>
		/// Draws the string at point (does nothing).
		/// </summary>
		public static void DrawString(this NSString text, CGPoint point, UIStringAttributes attributes)
		{
		}

		/// <summary>
		/// Draws the text in rect (does nothing).
		/// </summary>
		public static void DrawString(this string text, CGRect rect, UIStringAttributes attributes)
		{
		}

		/// <summary>
		/// The estimated size of the string in the attributes' font.
		/// </summary>
		public static CGSize GetSizeUsingAttributes(this NSString text, UIStringAttributes attributes)
		{
			return new CGSize(text.ToString().Length * attributes.Font.PointSize * 0.6f, attributes.Font.LineHeight);
		}

		/// <summary>
		/// The estimated size of the text in the font.
		/// </summary>
		public static CGSize StringSize(this string text, UIFont font)
		{
			return new CGSize(text.Length * font.PointSize * 0.6f, font.LineHeight);
		}
	}
}
