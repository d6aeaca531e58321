// Stand-in of iOS's UIKit.UIImageView (host): a view holding an image.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A view that shows an image.
	/// </summary>
	public class UIImageView : UIView
	{
		/// <summary>
		/// Creates the view with an empty frame.
		/// </summary>
		public UIImageView()
		{
		}

		/// <summary>
		/// Creates the view with its frame.
		/// </summary>
		public UIImageView(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// Creates the view showing the image.
		/// </summary>
		public UIImageView(UIImage image)
		{
			Image = image;
		}

		/// <summary>
		/// The image shown.
		/// </summary>
		public UIImage Image { get; set; }
	}
}
