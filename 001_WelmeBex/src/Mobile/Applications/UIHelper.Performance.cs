using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public static partial class UIHelper
	{
		/// <summary>
		/// Pixels per point of the main screen.
		/// </summary>
		public static float ScreenScale
		{
			get { return (float)UIScreen.MainScreen.Scale; }
		}

		/// <summary>
		/// Shows the network activity indicator of the status bar, or hides it.
		/// </summary>
		public static void SetNetworkActivityIndicatorVisibleOrHidden(bool visible)
		{
			UIApplication.SharedApplication.NetworkActivityIndicatorVisible = visible;
		}

		/// <summary>
		/// Gives the view a soft shadow on every side, or takes it away.
		/// </summary>
		public static void SetAllShadows(UIView view, bool on)
		{
			view.Layer.ShadowColor = UIColor.Black.CGColor;
			view.Layer.ShadowOffset = CGSize.Empty;
			view.Layer.ShadowRadius = on ? 4 : 0;
			view.Layer.ShadowOpacity = on ? 0.8f : 0;
		}

		/// <summary>
		/// The size of the text in the font.
		/// </summary>
		public static CGSize NSStringSize(string text, UIFont font)
		{
			return text.StringSize(font);
		}

		/// <summary>
		/// The image drawn at the given size; an empty size keeps the image's own.
		/// </summary>
		public static UIImage ScaleImage(UIImage image, CGSize size)
		{
			if (size.Width == 0 || size.Height == 0)
				return image;
			UIGraphics.BeginImageContextWithOptions(size, false, 0);
			image.Draw(new CGRect(CGPoint.Empty, size));
			UIImage scaled = UIGraphics.GetImageFromCurrentImageContext();
			UIGraphics.EndImageContext();
			return scaled;
		}
	}
}
