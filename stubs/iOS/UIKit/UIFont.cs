// Stand-in of iOS's UIKit.UIFont (host): a font, known by its size and weight.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// How heavy a font is.
	/// </summary>
	public enum UIFontWeight
	{
		Regular,
		Semibold,
		Bold
	}

	/// <summary>
	/// A font.
	/// </summary>
	public class UIFont : NSObject
	{
		UIFont(nfloat pointSize, bool bold)
		{
			PointSize = pointSize;
			IsBold = bold;
		}

		/// <summary>
		/// The standard size of label text.
		/// </summary>
		public static nfloat LabelFontSize
		{
			get { return 17; }
		}

		/// <summary>
		/// The size in points.
		/// </summary>
		public nfloat PointSize { get; private set; }

		/// <summary>
		/// The height of a line of text: 1.2 times the size.
		/// </summary>
		public nfloat LineHeight
		{
			get { return PointSize * 1.2f; }
		}

		/// <summary>
		/// Whether the font is bold.
		/// </summary>
		internal bool IsBold { get; private set; }

		/// <summary>
		/// The system font in the given size.
		/// </summary>
		public static UIFont SystemFontOfSize(nfloat size)
		{
			return new UIFont(size, false);
		}

		/// <summary>
		/// The bold system font in the given size.
		/// </summary>
		public static UIFont BoldSystemFontOfSize(nfloat size)
		{
			return new UIFont(size, true);
		}

		/// <summary>
		/// The system font in the given size and weight (bold from Semibold up).
		/// </summary>
		public static UIFont SystemFontOfSize(nfloat size, UIFontWeight weight)
		{
			return new UIFont(size, weight >= UIFontWeight.Semibold);
		}

		/// <summary>
		/// The same font in another size.
		/// </summary>
		public UIFont WithSize(nfloat size)
		{
			return new UIFont(size, IsBold);
		}

		/// <summary>
		/// The named font in the given size (every name gives the system font here).
		/// </summary>
		public static UIFont FromName(string name, nfloat size)
		{
			return new UIFont(size, false);
		}
	}
}
