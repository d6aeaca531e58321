using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// What the debug log records of the user interface.
	/// </summary>
	internal static class AdvancedUI
	{
		#region Internal methods

		/// <summary>
		/// Writes the device's idiom and screen size and the screen on top to the debug log (on the main thread).
		/// </summary>
		internal static void ProvideExtraInformation()
		{
			Global.StatusDisplay.AddDebugMessage(string.Format("User interface: {0}, screen {1}, showing {2}",
				UIDevice.CurrentDevice.UserInterfaceIdiom, UIScreen.MainScreen.Bounds.Width + "x" + UIScreen.MainScreen.Bounds.Height, AIUtilities.VisibleViewController.GetType().Name));
		}

		#endregion
	}
}
