using System;
using System.IO;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Shares a file by e-mail: the mail composer, with the subject, text and file set, shown over the screen.
	/// </summary>
	internal sealed class EmailShareDialog
	{
		private readonly UIViewController parent;
		private string subject;
		private string messageText;
		private string filePath;
		private string mimeType;
		private Action prepareFile;

		/// <summary>
		/// The dialog of the screen.
		/// </summary>
		internal EmailShareDialog(UIViewController parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Sets the mail's subject.
		/// </summary>
		internal void SetSubject(string subject)
		{
			this.subject = subject;
		}

		/// <summary>
		/// Sets the mail's text.
		/// </summary>
		internal void SetMesageText(string messageText)
		{
			this.messageText = messageText;
		}

		/// <summary>
		/// Sets the file attached (of the media type); prepareFile, when given, makes it as the mail is shown.
		/// </summary>
		internal void ShareFile(string filePath, string mimeType, Action prepareFile = null)
		{
			this.filePath = filePath;
			this.mimeType = mimeType;
			this.prepareFile = prepareFile;
		}

		/// <summary>
		/// Shows the mail composer over the screen, with the file attached when it exists.
		/// </summary>
		internal void Show()
		{
			this.prepareFile?.Invoke();
			EmailViewController mail = new EmailViewController();
			mail.Configure(composer =>
			{
				composer.SetSubject(this.subject);
				composer.MessageBody = this.messageText;
				if (this.filePath != null && File.Exists(this.filePath))
					composer.AddAttachmentData(File.ReadAllBytes(this.filePath), this.mimeType, Path.GetFileName(this.filePath));
			});
			this.parent.PresentViewController(mail, true, null);
		}
	}
}
