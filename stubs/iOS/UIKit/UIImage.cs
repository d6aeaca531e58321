// Stand-in of iOS's UIKit.UIImage (host): a blank placeholder image for any name.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// An image. The stand-in has no pixels: every name gives a blank image that remembers it.
	/// </summary>
	public class UIImage : NSObject
	{
		/// <summary>
		/// The image in the given file (a blank placeholder).
		/// </summary>
		public UIImage(string name)
		{
			Name = name;
		}

		/// <summary>
		/// The image of the given data (a blank placeholder, also without data).
		/// </summary>
		public UIImage(NSData data) : this("data")
		{
		}

		/// <summary>
		/// The name or file the image was asked for.
		/// </summary>
		internal string Name { get; private set; }

		/// <summary>
		/// The image with the given name in the app bundle (a blank placeholder).
		/// </summary>
		public static UIImage FromBundle(string name)
		{
			return new UIImage(name);
		}

		/// <summary>
		/// The image in the given file, not cached (a blank placeholder).
		/// </summary>
		public static UIImage FromFileUncached(string filename)
		{
			return new UIImage(filename);
		}

		/// <summary>
		/// The image stretched between the given insets when resized (the same blank placeholder).
		/// </summary>
		public UIImage CreateResizableImage(UIEdgeInsets capInsets)
		{
			return new UIImage(Name);
		}

		/// <summary>
		/// The image's size in points: none, since the placeholder has no pixels.
		/// </summary>
		public CoreGraphics.CGSize Size
		{
			get { return CoreGraphics.CGSize.Empty; }
		}

		/// <summary>
		/// Draws the image at point into the image being drawn (see <see cref="UIGraphics.BeginImageContextWithOptions"/>).
		/// </summary>
		public void Draw(CoreGraphics.CGPoint point)
		{
			UIGraphics.DrawImage(this);
		}

		/// <summary>
		/// Draws the image into the rectangle of the image being drawn.
		/// </summary>
		public void Draw(CoreGraphics.CGRect rect)
		{
			UIGraphics.DrawImage(this);
		}

		/// <summary>
		/// The name the image was asked for.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
