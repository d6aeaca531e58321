using System;

using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The look of the connect button: its size and the image it shows while connected.
	/// </summary>
	public class ObdButton
	{
		/// <summary>
		/// The image of the button while the adapter is connected.
		/// </summary>
		public UIImage ConnectedMusicSocialImage
		{
			get
			{
				return UIImage.FromBundle("images/connection_connected.png");
			}
		}

		/// <summary>
		/// The button's width in points: a standard bar button.
		/// </summary>
		public nfloat Width
		{
			get
			{
				return 44;
			}
		}

		/// <summary>
		/// The button's height in points: a standard bar button.
		/// </summary>
		public nfloat Height
		{
			get
			{
				return 44;
			}
		}
	}
}
