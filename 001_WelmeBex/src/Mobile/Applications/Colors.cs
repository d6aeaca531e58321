using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The colours of the performance screens.
	/// </summary>
	internal static class Colors
	{
		/// <summary>
		/// The screens' background.
		/// </summary>
		internal static readonly UIColor MainBackground = UIColor.FromRGB(30, 30, 30);

		/// <summary>
		/// The background of grids.
		/// </summary>
		internal static readonly UIColor ThirdBackground = UIColor.FromRGB(60, 60, 60);

		/// <summary>
		/// Highlighted rows and the results button.
		/// </summary>
		internal static readonly UIColor YellowBackground = UIColor.FromRGB(230, 180, 20);

		/// <summary>
		/// Titles and the start button.
		/// </summary>
		internal static readonly UIColor BlueBackground = UIColor.FromRGB(5, 113, 176);

		/// <summary>
		/// Buttons that open another view.
		/// </summary>
		internal static readonly UIColor OrangeBackground = UIColor.FromRGB(230, 120, 20);

		/// <summary>
		/// Button borders.
		/// </summary>
		internal static readonly UIColor Border = UIColor.FromWhiteAlpha(0.5f, 1.0f);

		/// <summary>
		/// Text.
		/// </summary>
		internal static readonly UIColor White = UIColor.White;

		/// <summary>
		/// The veil over the performance screen while the connection is not up.
		/// </summary>
		internal static readonly UIColor ReconnectBackgroundOverlay = UIColor.FromRGBA(0, 0, 0, 180);
	}
}
