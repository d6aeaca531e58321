using UIKit;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Shows the app's simple messages over the screen on top.
	/// </summary>
	internal sealed class DialogHelper
	{
		#region Internal properties

		/// <summary>
		/// The app's dialog helper.
		/// </summary>
		internal static DialogHelper Instance { get; } = new DialogHelper();

		#endregion

		#region Internal methods

		/// <summary>
		/// Shows the message under the title, with one button that closes it.
		/// </summary>
		internal void ShowNotification(string title, string message, string buttonTitle)
		{
			UIAlertController alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create(buttonTitle, UIAlertActionStyle.Default, null));
			AIUtilities.VisibleViewController.PresentViewController(alert, true, null);
		}

		#endregion
	}
}
