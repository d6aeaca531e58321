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

			AppWide.InAppPurchaseHelper.QueryInventoryFailed -= HandleQueryInventoryFailed;
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);

			// if we are still querying the store, then let's inform the user
			if (AppWide.InAppPurchaseHelper.IsQueryInventoryInProgress) {
				ShowLoadingView ();
			}

			AppWide.InAppPurchaseHelper.QueryInventoryFailed += HandleQueryInventoryFailed;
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

		#region Properties

		/// <summary>
		/// The label that says the add-ons load, below the dialog; created on first use.
		/// </summary>
		protected UILabel LoadingLabel
		{
			get {
				if (loadingLabel == null) {
					loadingLabel = new UILabel { Text = "Please wait while loading AddOns...", Hidden = true };
					if (TableView.TableFooterView == null)
						TableView.TableFooterView = new UIView ();
					TableView.TableFooterView.AddSubview (loadingLabel);
				}
				return loadingLabel;
			}
		}

		/// <summary>
		/// The screen's model: the store's loading (its loading view, and the routing to the add-ons).
		/// </summary>
		protected QueryInventoryHelper ViewModel
		{
			get { return viewModel ?? (viewModel = new QueryInventoryHelper (NavigationController)); }
		}

		private UILabel loadingLabel;
		private QueryInventoryHelper viewModel;

		#endregion
	}
}
