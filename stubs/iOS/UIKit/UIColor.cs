// Stand-in of iOS's UIKit.UIColor (host): a colour as red, green, blue and alpha.
using System;
using System.Globalization;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A colour.
	/// </summary>
	public class UIColor : NSObject
	{
		readonly nfloat red;
		readonly nfloat green;
		readonly nfloat blue;
		readonly nfloat alpha;

		/// <summary>
		/// Creates the colour from components between 0 and 1.
		/// </summary>
		public UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
			this.alpha = alpha;
		}

		/// <summary>
		/// The same colour for CoreGraphics.
		/// </summary>
		public CGColor CGColor
		{
			get { return new CGColor(red, green, blue, alpha); }
		}

		#region Named colours

		/// <summary>
		/// Black.
		/// </summary>
		public static UIColor Black
		{
			get { return new UIColor(0, 0, 0, 1); }
		}

		/// <summary>
		/// White.
		/// </summary>
		public static UIColor White
		{
			get { return new UIColor(1, 1, 1, 1); }
		}

		/// <summary>
		/// Red.
		/// </summary>
		public static UIColor Red
		{
			get { return new UIColor(1, 0, 0, 1); }
		}

		/// <summary>
		/// Blue.
		/// </summary>
		public static UIColor Blue
		{
			get { return new UIColor(0, 0, 1, 1); }
		}

		/// <summary>
		/// Purple.
		/// </summary>
		public static UIColor Purple
		{
			get { return new UIColor(0.5f, 0, 0.5f, 1); }
		}

		/// <summary>
		/// Fully transparent.
		/// </summary>
		public static UIColor Clear
		{
			get { return new UIColor(0, 0, 0, 0); }
		}

		/// <summary>
		/// Dark grey.
		/// </summary>
		public static UIColor DarkGray
		{
			get { return new UIColor(1f / 3, 1f / 3, 1f / 3, 1); }
		}

		/// <summary>
		/// Grey.
		/// </summary>
		public static UIColor Gray
		{
			get { return new UIColor(0.5f, 0.5f, 0.5f, 1); }
		}

		/// <summary>
		/// Light grey.
		/// </summary>
		public static UIColor LightGray
		{
			get { return new UIColor(2f / 3, 2f / 3, 2f / 3, 1); }
		}

		/// <summary>
		/// Orange.
		/// </summary>
		public static UIColor Orange
		{
			get { return new UIColor(1, 0.5f, 0, 1); }
		}

		/// <summary>
		/// Yellow.
		/// </summary>
		public static UIColor Yellow
		{
			get { return new UIColor(1, 1, 0, 1); }
		}

		/// <summary>
		/// Brown.
		/// </summary>
		public static UIColor Brown
		{
			get { return new UIColor(0.6f, 0.4f, 0.2f, 1); }
		}

		/// <summary>
		/// Green.
		/// </summary>
		public static UIColor Green
		{
			get { return new UIColor(0, 1, 0, 1); }
		}

		#endregion

		/// <summary>
		/// An opaque colour from components between 0 and 1.
		/// </summary>
		public static UIColor FromRGB(nfloat red, nfloat green, nfloat blue)
		{
			return new UIColor(red, green, blue, 1);
		}

		/// <summary>
		/// An opaque colour from components between 0 and 255.
		/// </summary>
		public static UIColor FromRGB(int red, int green, int blue)
		{
			return new UIColor(red / 255f, green / 255f, blue / 255f, 1);
		}

		/// <summary>
		/// A colour from components between 0 and 1.
		/// </summary>
		public static UIColor FromRGBA(nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			return new UIColor(red, green, blue, alpha);
		}

		/// <summary>
		/// The colour of a CoreGraphics colour.
		/// </summary>
		public static UIColor FromCGColor(CGColor color)
		{
			return new UIColor(color.Components[0], color.Components[1], color.Components[2], color.Components[3]);
		}

		/// <summary>
		/// A colour from components between 0 and 255.
		/// </summary>
		public static UIColor FromRGBA(int red, int green, int blue, int alpha)
		{
			return new UIColor(red / 255f, green / 255f, blue / 255f, alpha / 255f);
		}

		/// <summary>
		/// A grey of the given whiteness and opacity.
		/// </summary>
		public static UIColor FromWhiteAlpha(nfloat white, nfloat alpha)
		{
			return new UIColor(white, white, white, alpha);
		}

		/// <summary>
		/// Gives the red, green, blue and alpha components, each between 0 and 1.
		/// </summary>
		public bool GetRGBA(out nfloat red, out nfloat green, out nfloat blue, out nfloat alpha)
		{
			red = this.red;
			green = this.green;
			blue = this.blue;
			alpha = this.alpha;
			return true;
		}

		/// <summary>
		/// The components as text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "UIColor({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", red.Value, green.Value, blue.Value, alpha.Value);
		}
	}
}
