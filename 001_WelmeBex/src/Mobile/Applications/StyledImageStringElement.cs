using System;

using UIKit;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A menu row: a caption with an image beside it that runs an action when tapped.
	/// </summary>
	public class StyledImageStringElement : StyledStringElement
	{
		/// <summary>
		/// A row showing the bundled image of the given name.
		/// </summary>
		public StyledImageStringElement(string caption, string imageName, Action tapped)
			: this(caption, UIImage.FromBundle(imageName), tapped)
		{
		}

		/// <summary>
		/// A row showing the given image.
		/// </summary>
		public StyledImageStringElement(string caption, UIImage image, Action tapped)
			: base(caption, tapped)
		{
			this.Image = image;
		}

		/// <summary>
		/// The image shown beside the caption.
		/// </summary>
		public UIImage Image { get; set; }

		/// <summary>
		/// The background colour of the row's cell.
		/// </summary>
		public UIColor CellBackgroundColor
		{
			get
			{
				return this.BackgroundColor;
			}
			set
			{
				this.BackgroundColor = value;
			}
		}
	}
}
