// Stand-in of iOS's MessageUI.MFMailComposeViewController (host): the mail composer; a sent mail is kept as a file under ~/.welmebex-ios/Mail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Foundation;
using UIKit;

namespace MessageUI
{
	/// <summary>
	/// The mail composer: a screen with the mail's recipients, subject, body and attachments, and its
	/// Cancel and Send buttons. Send keeps the mail as a text file (recipients, subject, attachment names
	/// and sizes, then the body) in the Mail folder of the app's home, with each attachment beside it;
	/// both buttons raise <see cref="Finished"/>, whose handler dismisses the composer.
	/// </summary>
	public class MFMailComposeViewController : UINavigationController
	{
		readonly List<string> recipients = new List<string>();
		readonly List<Tuple<string, byte[]>> attachments = new List<Tuple<string, byte[]>>();
		readonly UILabel recipientsLabel = new UILabel();
		readonly UILabel subjectLabel = new UILabel();
		readonly UILabel bodyLabel = new UILabel();
		readonly UILabel attachmentsLabel = new UILabel();
		string subject;
		string body;

		/// <summary>
		/// Creates an empty composer.
		/// </summary>
		public MFMailComposeViewController() : base(new UIViewController())
		{
			UIViewController compose = TopViewController;
			compose.Title = "New Message";
			compose.NavigationItem.LeftBarButtonItem = new UIBarButtonItem("Cancel", UIBarButtonItemStyle.Plain, (sender, e) => finish(MFMailComposeResult.Cancelled));
			compose.NavigationItem.RightBarButtonItem = new UIBarButtonItem("Send", UIBarButtonItemStyle.Done, (sender, e) => send());
			compose.View.AddSubviews(new UIView[] { recipientsLabel, subjectLabel, attachmentsLabel, bodyLabel });
			update();
		}

		/// <summary>
		/// Whether mail can be sent: always, as the stand-in keeps each mail sent in a folder.
		/// </summary>
		public static bool CanSendMail
		{
			get { return true; }
		}

		/// <summary>
		/// The folder sent mails are kept in.
		/// </summary>
		public static string SentMailFolder
		{
			get { return Path.Combine(HomeFolder.Root, "Mail"); }
		}

		/// <summary>
		/// Raised when the user sends the mail or cancels it.
		/// </summary>
		public event EventHandler<MFComposeResultEventArgs> Finished;

		/// <summary>
		/// Sets the recipients.
		/// </summary>
		public void SetToRecipients(string[] recipients)
		{
			this.recipients.Clear();
			this.recipients.AddRange(recipients ?? new string[0]);
			update();
		}

		/// <summary>
		/// Sets the subject.
		/// </summary>
		public void SetSubject(string subject)
		{
			this.subject = subject;
			update();
		}

		/// <summary>
		/// Sets the body (HTML or plain text).
		/// </summary>
		public void SetMessageBody(string body, bool isHtml)
		{
			this.body = body;
			update();
		}

		/// <summary>
		/// Attaches the data under the file name.
		/// </summary>
		public void AddAttachmentData(byte[] attachment, string mimeType, string fileName)
		{
			attachments.Add(Tuple.Create(fileName, attachment));
			update();
		}

		void update()
		{
			recipientsLabel.Text = "To: " + string.Join(", ", recipients);
			subjectLabel.Text = "Subject: " + subject;
			attachmentsLabel.Text = attachments.Count == 0 ? null : "Attachments: " + string.Join(", ", attachments.Select(a => a.Item1 + " (" + a.Item2.Length + " bytes)"));
			bodyLabel.Text = body;
		}

		void send()
		{
			string stamp = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture);
			string folder = Path.Combine(SentMailFolder, stamp);
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "mail.txt"), recipientsLabel.Text + Environment.NewLine + subjectLabel.Text + Environment.NewLine + attachmentsLabel.Text + Environment.NewLine + Environment.NewLine + body);
			foreach (Tuple<string, byte[]> attachment in attachments)
			{
				File.WriteAllBytes(Path.Combine(folder, string.Join("_", attachment.Item1.Split(Path.GetInvalidFileNameChars()))), attachment.Item2);
			}
			finish(MFMailComposeResult.Sent);
		}

		void finish(MFMailComposeResult result)
		{
			EventHandler<MFComposeResultEventArgs> handler = Finished;
			if (handler != null)
			{
				handler(this, new MFComposeResultEventArgs(result) { Controller = this });
			}
		}
	}

	/// <summary>
	/// How the user left the mail composer.
	/// </summary>
	public enum MFMailComposeResult
	{
		Cancelled,
		Saved,
		Sent,
		Failed
	}

	/// <summary>
	/// How the user left the composer.
	/// </summary>
	public class MFComposeResultEventArgs : EventArgs
	{
		/// <summary>
		/// The result.
		/// </summary>
		public MFComposeResultEventArgs(MFMailComposeResult result)
		{
			Result = result;
		}

		/// <summary>
		/// How the user left it.
		/// </summary>
		public MFMailComposeResult Result { get; private set; }

		/// <summary>
		/// The composer the user left.
		/// </summary>
		public MFMailComposeViewController Controller { get; internal set; }
	}
}
