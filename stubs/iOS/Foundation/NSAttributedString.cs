// Stand-in of iOS's Foundation.NSAttributedString (host): text with attributes (the stand-in keeps the text and its font).
using CoreGraphics;
using UIKit;

namespace Foundation
{
	/// <summary>
	/// Text with attributes.
	/// </summary>
	public class NSAttributedString : NSObject
	{
		/// <summary>
		/// Plain text without attributes.
		/// </summary>
		public NSAttributedString(string str)
		{
			Value = str;
		}

		/// <summary>
		/// Text with the font and colour of the attributes.
		/// </summary>
		public NSAttributedString(string str, UIStringAttributes attributes) : this(str)
		{
			Attributes = attributes;
		}

		/// <summary>
		/// The text.
		/// </summary>
		public string Value { get; private set; }

		internal UIStringAttributes Attributes { get; private set; }

		/// <summary>
		/// The estimated size of the text in its font (see <see cref="NSStringDrawing"/>).
		/// </summary>
		public CGSize Size
		{
			get
			{
				UIFont font = Attributes == null || Attributes.Font == null ? UIFont.SystemFontOfSize(UIFont.LabelFontSize) : Attributes.Font;
				return new NSString(Value).GetSizeUsingAttributes(new UIStringAttributes { Font = font });
			}
		}

		/// <summary>
		/// Draws the text at a point (does nothing).
		/// </summary>
		public void DrawString(CGPoint point)
		{
		}

		/// <summary>
		/// Draws the text in a rectangle (does nothing).
		/// </summary>
		public void DrawString(CGRect rect)
		{
		}
	}
}
