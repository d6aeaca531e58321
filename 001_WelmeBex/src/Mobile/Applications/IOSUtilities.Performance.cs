using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public static partial class IOSUtilities
	{
		private static readonly string currentUUID = Guid.NewGuid().ToString();

		/// <summary>
		/// The identifier of this run of the app (one for all it records while it runs).
		/// </summary>
		public static string CurrentUUID
		{
			get { return currentUUID; }
		}

		/// <summary>
		/// The app's usual font at the size.
		/// </summary>
		public static UIFont GetDefaultFontWithSize(float size)
		{
			return UIFont.SystemFontOfSize(size);
		}

		/// <summary>
		/// A font size for the screen: half as big again on the iPad's larger screen.
		/// </summary>
		public static float AdjustFontSizeForResolution(float size)
		{
			return UIHelper.UserInterfaceIdiomIsPad ? size * 1.5f : size;
		}
	}
}
