using System;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The notifications screen of the iPad menu, in its plainest form: the app schedules no notifications,
	/// so it says there are none.
	/// </summary>
	public class NotificationsView : BaseDialogViewController
	{
		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Title = "Notifications";
			Root = new RootElement("Notifications")
			{
				new Section()
				{
					new StyledStringElement("No notifications"),
				},
			};
		}

		#endregion
	}
}
