using UIKit;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A message with an OK button (and Cancel, when asked).
	/// </summary>
	public class MessageDialog
	{
		private readonly string message;
		private readonly string title;
		private readonly bool hasCancelButton;

		/// <summary>
		/// The dialog showing message.
		/// </summary>
		public MessageDialog(string message)
		{
			this.message = message;
		}

		/// <summary>
		/// The dialog for parent under the title (none when null) showing the message format filled in with the
		/// arguments, with a Cancel button besides OK when asked.
		/// </summary>
		public MessageDialog(string messageFormat, UIViewController parent, string title, bool hasCancelButton, params object[] args)
			: this(string.Format(messageFormat, args))
		{
			this.title = title;
			this.hasCancelButton = hasCancelButton;
		}

		/// <summary>
		/// Shows the message over parent.
		/// </summary>
		public void Show(UIViewController parent)
		{
			UIAlertController alert = UIAlertController.Create(this.title, this.message, UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create(RS.Generic_OK, this.hasCancelButton ? UIAlertActionStyle.Default : UIAlertActionStyle.Cancel, null));
			if (this.hasCancelButton)
				alert.AddAction(UIAlertAction.Create(RS.Generic_Cancel, UIAlertActionStyle.Cancel, null));
			parent.PresentViewController(alert, true, null);
		}
	}
}
