using System;
using System.Linq;

using MonoTouch.Dialog;
using UIKit;
using UserNotifications;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The notifications screen of the iPad menu: the local notifications the app has posted (newest first), then
	/// those scheduled and not yet delivered, each with its title and text; it says there are none when there are
	/// none.
	/// </summary>
	public class NotificationsView : BaseDialogViewController
	{
		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Title = "Notifications";
			Root = new RootElement("Notifications");

			UNUserNotificationCenter.Current.GetDeliveredNotifications(delivered =>
				addSection("Delivered", delivered.OrderByDescending(n => n.Date).Select(n => n.Request).ToArray()));
			UNUserNotificationCenter.Current.GetPendingNotificationRequests(pending => addSection("Scheduled", pending));

			if (Root.Count == 0)
			{
				Root.Add(new Section()
				{
					new StyledStringElement("No notifications"),
				});
			}
		}

		#endregion

		#region Private methods

		private void addSection(string title, UNNotificationRequest[] requests)
		{
			if (requests.Length == 0)
				return;

			Section section = new Section(title);
			foreach (UNNotificationRequest request in requests)
				section.Add(new StyledStringElement(request.Content.Title, request.Content.Body, UITableViewCellStyle.Subtitle));
			Root.Add(section);
		}

		#endregion
	}
}
