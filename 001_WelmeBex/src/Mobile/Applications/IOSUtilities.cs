using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Small helpers of the app's screens.
	/// </summary>
	public static partial class IOSUtilities
	{
		/// <summary>
		/// Shows a message with an OK button over the screen; at once, or through the main thread's queue.
		/// </summary>
		public static void DisplayMessageBox(string title, string message, bool onMainThread)
		{
			UIAlertView alert = new UIAlertView(title, message, null, "OK", null);
			if (onMainThread)
				new NSObject().BeginInvokeOnMainThread(alert.Show);
			else
				alert.Show();
		}
	}
}
