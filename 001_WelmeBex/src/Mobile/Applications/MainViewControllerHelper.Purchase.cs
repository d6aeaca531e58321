using BigTed;
using UIKit;
using WelmeBex.Utilities.InApp;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The dialogs that offer the adapter's features for purchase.
	/// </summary>
	public static partial class MainViewControllerHelper
	{
		/// <summary>
		/// Without a connection to the adapter: says that its features are bought for the adapter connected
		/// (the HUD goes); with the items of a manager, Purchase shows its prompt.
		/// </summary>
		private static void prepareNoConnectionPurchaseDialog(Vehicle vehicle, UINavigationController navigationController, ObfusInAppPurchaseManager purchaseManager = null)
		{
			BTProgressHUD.Dismiss();
			UIAlertController alert = UIAlertController.Create("Purchase Extras", "The adapter's features are bought for the adapter the app is connected to" + (vehicle.VIN == null ? "." : " (vehicle " + vehicle.VIN + ")."), UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Cancel, null));
			if (purchaseManager != null)
				alert.AddAction(UIAlertAction.Create("Purchase", UIAlertActionStyle.Default, action => purchaseManager.PurchasePrompt.Show()));
			navigationController.PresentViewController(alert, true, null);
		}

		/// <summary>
		/// Titles the manager's prompt for the adapter connected (its serial number).
		/// </summary>
		private static void prepareConnectedPurchaseDialog(string adapterSerialNumber, UINavigationController navigationController, ObfusInAppPurchaseManager purchaseManager)
		{
			purchaseManager.PurchasePrompt.Title = "Purchase Extras";
			purchaseManager.PurchasePrompt.Message = "Features for your adapter " + adapterSerialNumber + ":";
		}
	}
}
