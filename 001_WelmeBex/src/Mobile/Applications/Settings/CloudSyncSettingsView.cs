using System;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

#if __UNIFIED__
using Foundation;
using UIKit;
#else
using MonoTouch.UIKit;
using MonoTouch.Foundation;
#endif

namespace WelmeBex.Mobile.Applications
{
	public class CloudSyncSettingsView : BaseDialogViewController
	{
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			Title = "Backup & Restore";
			Reload ();
		}

		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);
			DropboxHelper.Instance.UnlinkAccountStatusChanged += HandleDropboxAccountLinkStatusChanged;
		}

		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);
			cleanupButtons ();
		}

		public override void ViewDidDisappear (bool animated)
		{
			base.ViewDidDisappear (animated);

		}

		#region Helper Methods

		/// <summary>
		/// The rows: whether finished CSV logs go to iCloud; the Dropbox account (Link Dropbox, or Unlink Dropbox
		/// and whether they go to Dropbox).
		/// </summary>
		void Reload ()
		{
			StyledBooleanElement synciCloud = new StyledBooleanElement ("Sync CSV Logs", iCloudHelper.Instance.SyncCsvLogs);
			synciCloud.ValueChanged += HandleSyncCsvLogsiCloudValueChanged;
			Section dropbox = new Section ("Dropbox");
			if (DropboxHelper.Instance.IsAvailable) {
				StyledBooleanElement syncDropbox = new StyledBooleanElement ("Sync CSV Logs", DropboxHelper.Instance.SyncCsvLogs);
				syncDropbox.ValueChanged += HandleSyncCsvLogsDropboxValueChanged;
				dropbox.Add (new StyledStringElement ("Unlink Dropbox", () => HandleUnlinkDropboxButtonClicked (this, EventArgs.Empty)));
				dropbox.Add (syncDropbox);
			} else {
				dropbox.Add (new StyledStringElement ("Link Dropbox", () => HandleLinkDropboxButtonClicked (this, EventArgs.Empty)));
			}
			Root = new RootElement (Title) { new Section ("iCloud") { synciCloud }, dropbox };
		}

		void cleanupButtons ()
		{
			DropboxHelper.Instance.UnlinkAccountStatusChanged -= HandleDropboxAccountLinkStatusChanged;
		}

		void HandleDropboxAccountLinkStatusChanged (object sender, EventArgs e)
		{
			InvokeOnMainThread (() => 
				{
					Reload ();
					DialogHelper.Instance.ShowNotification ("Dropbox", "Your Dropbox account is unlinked.", "OK");
				});
		}

		void HandleSyncCsvLogsDropboxValueChanged(object sender, EventArgs e)
		{
			Preferences.Current.Dropbox.SyncCsvLogs = ((BooleanElement)sender).Value;
		}

		void HandleUnlinkDropboxButtonClicked(object sender, EventArgs e)
		{
			DropboxHelper.Instance.UnlinkDropboxAccount ();
		}

		void HandleLinkDropboxButtonClicked(object sender, EventArgs e)
		{
            DropboxHelper.Instance.LinkDropboxAccount();
			Reload ();
		}

		void HandleSyncCsvLogsiCloudValueChanged(object sender, EventArgs e)
		{
			BasePreferencesView.StorePreference (() => Preferences.Current.General.SyncCsvLogsToiCloud = ((BooleanElement)sender).Value);
		}

		#endregion
	}
}
