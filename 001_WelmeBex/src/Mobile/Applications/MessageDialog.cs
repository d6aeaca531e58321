using UIKit;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A message with an OK button.
	/// </summary>
	public class MessageDialog
	{
		private readonly string message;

		/// <summary>
		/// The dialog showing message.
		/// </summary>
		public MessageDialog(string message)
		{
			this.message = message;
		}

		/// <summary>
		/// Shows the message over parent.
		/// </summary>
		public void Show(UIViewController parent)
		{
			UIAlertController alert = UIAlertController.Create(null, this.message, UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create(RS.Generic_OK, UIAlertActionStyle.Cancel, null));
			parent.PresentViewController(alert, true, null);
		}
	}
}
