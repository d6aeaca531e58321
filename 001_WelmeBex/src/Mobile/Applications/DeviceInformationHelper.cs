using StoreKit;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the app offers of itself: feedback by mail, and its App Store page.
	/// </summary>
	internal static class DeviceInformationHelper
	{
		#region Internal methods

		/// <summary>
		/// Opens the mail to support with the app's log attached (see <see cref="SupportHelper.EmailSupport"/>),
		/// whether or not the debug log is on (debugEnabled).
		/// </summary>
		internal static void OpenEmailFeedback(UIViewController controller, bool debugEnabled)
		{
			SupportHelper.EmailSupport();
		}

		/// <summary>
		/// Shows the app's App Store page over controller; its Done closes it.
		/// </summary>
		internal static void OpenApplicationStoreLink(UIViewController controller)
		{
			controller.PresentViewController(new SKStoreProductViewController(), true, null);
		}

		#endregion
	}
}
