/*
 * Shows every stored log event as a row in a plain table, ending with a row that exports the log
 * by email. Tapping an event copies its text to the clipboard and confirms with an alert. Its
 * remove action deletes the event from the log and rebuilds the list. The list is rebuilt on load
 * and on pull-to-refresh, which is subscribed in ViewDidAppear and unsubscribed in
 * ViewWillDisappear. Export first asks for a problem description, then opens a mail composer only
 * if mail can be sent and the description is not empty.
 */
using System;
using System.Collections.Generic;
using System.Text;

using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities;

using UIKit;
using MonoTouch.Dialog;

using MessageUI;

namespace WelmeBex.Mobile.Applications.Logs
{
    public class MessageLogView : BaseDialogViewController
    {
		#region BaseDialogViewController implementation
		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();
			Style = UITableViewStyle.Plain;

			AddMenuButton ();

            Title = GetTranslation("message_log_title", "Message Log");
			Root = new RootElement(Title);

			RefreshData();
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear (animated);

			this.SubscribePullToRefresh();
		}

		public override void ViewWillDisappear(bool animated)
		{
			WelmeBex.Mobile.Applications.DataRefreshManager.Unsubscribe (this);

			base.ViewWillDisappear (animated);
		}
		#endregion

		private void RefreshData()
		{
			// Clearing first keeps repeated refreshes from stacking duplicate sections.
			Root.Clear ();

            Section logSection = new Section(GetTranslation("message_log_title", "Message Log"));

            List<WelmeBex.Utilities.Logging.LogEvent> debugEvents = WelmeBex.Utilities.Logging.Log.Instance.FetchAllLogEvents();

            foreach (WelmeBex.Utilities.Logging.LogEvent evt in debugEvents)
			{
                // Row text is the category, then the message, then the detail only when it is
                // non-empty, each ending with a line break.
                StringBuilder eventBuilder = new StringBuilder();
                eventBuilder.AppendLine(evt.LogCategory);
                eventBuilder.AppendLine(evt.Message);
                if (evt.Detail != null && evt.Detail.Length > 0)
                {
                    eventBuilder.AppendLine(evt.Detail);
                }

                MultilinedRemovableCaptionedActionStyledStringElement element = new MultilinedRemovableCaptionedActionStyledStringElement(evt.Method, eventBuilder.ToString(), delegate
                {
                    // The clipboard gets the same text that the row shows.
                    UIPasteboard.General.String = eventBuilder.ToString();
                    UIAlertView alert = new UIAlertView(GetTranslation("message_copied_title", "Copied"),
                        GetTranslation("message_copied_message", "The event has been copied to the device's clipboard"),
                        null,
                        null,
                        "OK");
                    alert.Show();
                },
                delegate()
                {
                    WelmeBex.Utilities.Logging.Log.Instance.DeleteLogEvent(evt);
                    // After a deletion the whole list is rebuilt, which also brings back the
                    // placeholder if the last event was removed.
                    RefreshData();
                }, 
                UITableViewCellStyle.Default);

                // DEBUG events use the message colour and FATAL events the exception colour; other
                // levels keep the default.
                if (evt.Type == WelmeBex.Utilities.Logging.LogEvent.Level.DEBUG)
                {
                    element.TextColor = TableViewUtilities.GetMessageColor();
                }
                else if (evt.Type == WelmeBex.Utilities.Logging.LogEvent.Level.FATAL)
                {
                    element.TextColor = TableViewUtilities.GetExceptionColor();
                }

                logSection.Add(element);
			}

			// This check comes before the export row is added, so a count of zero means there are
			// no events.
			if (logSection.Count == 0)
			{
				logSection.Add (new StyledStringElement ("No log events"){ BackgroundColor = TableViewUtilities.EmptyListColor, TextAlignment = UITextAlignment.Center, Alignment = UITextAlignment.Center });
			}

			StyledStringElement sectionExportElement = new StyledStringElement (GetTranslation("message_log_export", "Export Log"));
			sectionExportElement.Tapped += delegate {
				promptAndSendDebugInformation();
			};
            logSection.Add(sectionExportElement);

            Root.Add(logSection);
        }

		private void promptAndSendDebugInformation()
		{
			UIAlertView alert = new UIAlertView (GetTranslation("message_log_describe_title", "Describe Problem"), 
                GetTranslation("message_log_describe_message", "We value your input and feedback.\n Please describe your problem so we can better serve you."), 
				null, 
				GetTranslation("message_cancel", "Cancel"), 
				"OK");
			alert.AlertViewStyle = UIAlertViewStyle.PlainTextInput;
			alert.Dismissed += delegate(object sender, UIButtonEventArgs e) {
				// Index 0 is Cancel, so 1 is "OK". Any other index skips sending.
				if (e.ButtonIndex == 1)
				{
                    string problemDescription = alert.GetTextField(0).Text;
                    // A null or empty description sends nothing.
                    if (problemDescription != null && problemDescription.Length > 0)
                    {
                        sendDebugInformation(
                            problemDescription);
                    }
				} 
				// The alert is disposed after any button, including Cancel.
				alert.Dispose();
			};
			alert.Show ();
		}

		private void sendDebugInformation(string problemDescription)
		{
			// Without a mail account the user gets an explanation and no composer is created.
			if (! MFMailComposeViewController.CanSendMail) {
                new UIAlertView(GetTranslation("message_log_sendmail_title", "Can't send debug info"),
                    GetTranslation("message_log_sendmail_message", "We're having problems sending debug information. Please make sure you've setup an email account on your device."), 
					null, 
					null, 
					"OK").Show();
				return;
			} else {
				MFMailComposeViewController mailer = new MFMailComposeViewController ();
			
				// The body is the user's text, a separator line, then the log's DebugInfoString,
				// as plain text rather than HTML.
				mailer.SetMessageBody (problemDescription + "\r\n\r\n---------------\r\nDebug Info:\r\n" + WelmeBex.Utilities.Logging.Log.Instance.DebugInfoString, false);
				mailer.SetSubject (WelmeBex.Utilities.Logging.Log.Instance.DebugEmailSubjectString);
				mailer.SetToRecipients (new string[]{WelmeBex.Utilities.Logging.Log.Instance.DebugRecipientEmailString});

				mailer.Finished += (object sender, MFComposeResultEventArgs e) => {
					switch(e.Result) {
						case  MFMailComposeResult.Cancelled:
							break;
						case  MFMailComposeResult.Saved:
							new UIAlertView("Saved", "The mail has been saved", null, null, "OK").Show();
							break;
						case  MFMailComposeResult.Sent:
							new UIAlertView("Sent", "The mail has been sent", null, null, "OK").Show();
							break;
						case  MFMailComposeResult.Failed:
							new UIAlertView("Error", "There was an error. The mail failed to send", null, null, "OK").Show();
							break;
					}
					// The composer is dismissed for every result. Cancelled is the only case that
					// shows no alert.
					e.Controller.DismissViewController(true, null);
				};

                PresentModalViewController(mailer, true);
			}
		}

		#region ICanPullToRefresh implementation

		protected void SubscribePullToRefresh ()
		{
			WelmeBex.Mobile.Applications.DataRefreshManager.Subscribe (delegate {
				this.RefreshData ();
			}, this);
		}
		#endregion

		#region AnimatedViewController implementation
		#endregion

		private void HandleMenuButtonClicked(object sender, EventArgs e)
		{
		}
	}
}
