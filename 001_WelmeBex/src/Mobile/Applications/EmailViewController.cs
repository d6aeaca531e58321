using System;
using UIKit;
using Foundation;
using ObjCRuntime;
using CoreGraphics;

using MessageUI;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Mail compose controller that is configured, then shown over the screen on top, and dismisses
	/// itself when the user sends or cancels the mail.
	/// </summary>
	public class EmailViewController : MFMailComposeViewController
	{
		public EmailViewController()
		{
			this.Finished += this.handleFinished;
		}

		/// <summary>
		/// Raised once the composer is dismissed, with how the user left it.
		/// </summary>
		public event EventHandler<MFComposeResultEventArgs> SendResult;

		/// <summary>
		/// The mail's body, as plain text.
		/// </summary>
		public string MessageBody
		{
			set { this.SetMessageBody(value, false); }
		}

		/// <summary>
		/// Fills in the mail (recipients, subject, body, attachments) through configure.
		/// </summary>
		public void Configure(Action<EmailViewController> configure)
		{
			configure(this);
		}

		/// <summary>
		/// Shows the filled-in composer over the screen on top.
		/// </summary>
		public void EndConfigure()
		{
			AIUtilities.VisibleViewController.PresentViewController(this, true, null);
		}

		private void handleFinished(object sender, MFComposeResultEventArgs e)
		{
			this.DismissViewController(true, null);

			EventHandler<MFComposeResultEventArgs> handler = this.SendResult;
			if (handler != null)
				handler(this, e);
		}
	}
}
