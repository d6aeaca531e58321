using System;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications.Settings;
using WelmeBex.Mobile.Backup;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Shared.Localization;

#if __UNIFIED__
using Foundation;
using UIKit;
#else
using MonoTouch.UIKit;
using MonoTouch.Foundation;
#endif

namespace WelmeBex.Mobile.Applications.Settings
{
	public class CloudSyncSettingsView : BaseDialogViewController
	{
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			Title = "Backup & Restore";
		}

		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);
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

		void cleanupButtons ()
		{
			ViewModel.VehicleLogsManager.UnlinkAccountStatusChanged -= HandleDropboxAccountLinkStatusChanged;
		}

		void HandleDropboxAccountLinkStatusChanged (object sender, EventArgs e)
		{
			InvokeOnMainThread (() => 
				{
					ViewModel.AppModel.ExecuteOnMainThread (() => {
						ViewModel.ShowConfirmationDialog (StringLocalizer.DropboxSignoutTitle, StringLocalizer.DropboxSignoutMessage, Reload);});
				});
		}

		void HandleSyncCsvLogsDropboxValueChanged(object sender, EventArgs e)
		{
			ViewModel.AppModel.SaveSetting(SettingValues.SyncCsvLogsDropbox, ((MySwitch)sender).On);
		}

		void HandleUnlinkDropboxButtonClicked(object sender, EventArgs e)
		{
			ViewModel.VehicleLogsManager.UnlinkDropboxAccount ();
		}

		void HandleLinkDropboxButtonClicked(object sender, EventArgs e)
		{
            ViewModel.VehicleLogsManager.LinkDropboxAccount();
		}

		void HandleSyncCsvLogsiCloudValueChanged(object sender, EventArgs e)
		{
			ViewModel.AppModel.SaveSetting(SettingValues.SyncCsvLogsiCloud, ((MySwitch)sender).On);
		}

		#endregion
	}
}
