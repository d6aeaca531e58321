using UIKit;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the app's helpers share: the screen on top and the Dropbox account.
	/// </summary>
	internal static class Globals
	{
		#region Internal properties

		/// <summary>
		/// The screen the user sees: the key window's top presented screen.
		/// </summary>
		internal static UIViewController CurrentController
		{
			get { return AIUtilities.VisibleViewController; }
		}

		/// <summary>
		/// The app's Dropbox account.
		/// </summary>
		internal static DropboxHelper DropboxManager
		{
			get { return DropboxHelper.Instance; }
		}

		#endregion
	}
}
