namespace WelmeBex.Mobile.Applications
{
	using System;
	using MonoTouch.Dialog;
	using WelmeBex.Shared.InAppPurchasing;
#if __UNIFIED__
	using UIKit;
#else
	using MonoTouch.UIKit;
#endif

	public class LoadingIAPDialogViewController : BaseDialogViewController
	{
		#region Public Methods

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			LoadingLabel.Hidden = false;
			CancelButton.Hidden = false;

			// hide the save button
			NavigationItem.RightBarButtonItem = null;
		}

		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);

			ViewModel.AppModel.IAPManager.QueryInventoryFailed -= HandleQueryInventoryFailed;
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);

			// if we are still querying the store, then let's inform the user
			if (ViewModel.AppModel.IAPManager.IsQueryInventoryInProgress) {
				ShowLoadingView ();
			}

			ViewModel.AppModel.IAPManager.QueryInventoryFailed += HandleQueryInventoryFailed;
		}

		public void HandleQueryInventoryFailed (object sender, InAppPurchaseErrorEventArgs e)
		{
			// dismiss our view
			DismissLoadingView ();

			if (!(sender is IIAPManager)) {
				throw new InvalidOperationException ("sender must be of type IAPManager");
			}

			var iapManager = (IIAPManager)sender;

			switch (iapManager.IAPVendor) {
			case InAppPurchaseVendor.Apple:
				new UIAlertView ("Failed to query store", "Unfortunately we were not able to query the store for available packages.  Please try again later.  If your license is not properly recognized, please stop this program and perform a \"Restore Purchases\" by clicking the \"Help\" button.", null, "OK").Show ();
				break;
			case InAppPurchaseVendor.Google:
				new UIAlertView ("Failed to query store", "Unfortunately we were not able to query the store for available packages.  Please try again later by opening this window again.", null, "OK").Show ();
				break;
			default:
				throw new InvalidOperationException ("IAP Manager's vendor is unrecognized: " + iapManager.IAPVendor.ToString ());
			}
		}

		protected void ShowLoadingView ()
		{
			ViewModel.ShowLoadingScreen ();
		}

		protected void DismissLoadingView ()
		{
			ViewModel.DismissLoadingScreen ();
		}

		protected virtual void CancelLoading ()
		{
		}

		#endregion
	}
}
