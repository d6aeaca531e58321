using System;
using Foundation;
using UIKit;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Utilities.InAppPurchasing
{
	/// <summary>
	/// The downloads' circuit breakers (which stop a download that failed too often) and what the user is told
	/// of them.
	/// </summary>
	public static class CircuitBreakerChecker
	{
		static UIAlertView shownAlert;

		/// <summary>
		/// Tries the downloads their circuit breakers stopped again.
		/// </summary>
		public static void TryCheckCircuitBreakers()
		{
			AppWide.InAppPurchaseHelper.RetryDownloadsStoppedByCircuitBreakers();
		}

		/// <summary>
		/// Shows the message with OK and the button, unless such an alert is on the screen already; the handler
		/// hears the button tapped.
		/// </summary>
		public static void ShowAlertIfNotShown(EventHandler<UIButtonEventArgs> clicked, string message, string buttonTitle)
		{
			new NSObject().InvokeOnMainThread(() =>
			{
				if (shownAlert != null)
					return;
				shownAlert = new UIAlertView("Downloads", message, null, "OK", buttonTitle);
				shownAlert.Clicked += clicked;
				shownAlert.Dismissed += (sender, e) => shownAlert = null;
				shownAlert.Show();
			});
		}

		/// <summary>
		/// Tells how to give the device a network the downloads may use.
		/// </summary>
		public static void ShowHowToCheckForConnectivityAlert()
		{
			IOSUtilities.DisplayMessageBox("Check For Connectivity", "Connect to a Wi-Fi network with internet access, then open the store again: the download resumes.", true);
		}
	}
}
