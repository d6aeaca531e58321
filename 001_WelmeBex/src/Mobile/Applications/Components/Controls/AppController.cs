/*
 * Holds a fixed set of opaque UIKit colours, each built once from red, green and blue components
 * of 0 to 255 and shared as a static read-only field.
 */
using UIKit;

namespace WelmeBex.Mobile.Applications.Components.Controls
{
	/// <summary>
	/// The app's named colours.
	/// </summary>
	internal static class AppController
	{
		/// <summary>
		/// FromRGB scales each component by 1/255, so this colour is about 0.40 red, 0.70 green and
		/// 1.0 blue, with full alpha.
		/// </summary>
		internal static readonly UIColor LightBlue = UIColor.FromRGB(102, 178, 255);
		internal static readonly UIColor Lime = UIColor.FromRGB(191, 255, 0);
		internal static readonly UIColor LightGreen = UIColor.FromRGB(144, 238, 144);
		internal static readonly UIColor LightPurple = UIColor.FromRGB(190, 140, 255);
		internal static readonly UIColor Orange = UIColor.FromRGB(255, 165, 0);
		internal static readonly UIColor Gold = UIColor.FromRGB(255, 215, 0);
		internal static readonly UIColor Red = UIColor.FromRGB(255, 59, 48);
	}
}
