using System;

using Foundation;
using UIKit;
using WelmeBex.DataStores;
using WelmeBex.Shared.InAppPurchasing;

namespace WelmeBex.Mobile.Applications
{
	[Register ("IAPProductsDetailViewController")]
	public class IAPProductsDetailViewController : UIViewController
	{
		private const float TopOffsetToProductTitle = 10;

		private InAppProductViewModel productViewModel;
		private ButtonState buttonState;


		/// <summary>
		/// Loads the view from the nib of the same name; a null bundle means the main bundle.
		/// </summary>
		internal IAPProductsDetailViewController(InAppProductViewModel product) : base("IAPProductsDetailViewController", null)
		{
			productViewModel = product;
		}

		#region IAPProductsDetailViewController.cs
		#region Actions
		private void HandleBuyButtonClicked(object sender, EventArgs e)
		{

		}
		#endregion

		#region UI
		private void setupUITheme()
		{
			View.BackgroundColor = UIColor.White;

			titleLabel.Font = UIFont.SystemFontOfSize(14);
			titleLabel.TextColor = UIColor.DarkGray;

			// Reads productViewModel, so this needs the product passed to the constructor to be
			// non-null.
			descriptionTextView.Text = productViewModel.Description;
		}

		private void determineButtonState()
		{

		}

		/// <summary>
		/// The buttonState field starts as ShowPrice, the enum's zero value, until it is set.
		/// </summary>
		private void updateUIForButtonState()
		{
			switch (buttonState)
			{
				case ButtonState.ShowPrice:
					showPriceUI();
					break;
				case ButtonState.Buy:
					showBuyUI();
					break;
				case ButtonState.Purchasing:
					showPurchasingUI();
					break;
				case ButtonState.Download:
					showDownloadUI();
					break;
				case ButtonState.Update:
					showUpdateUI();
					break;
				case ButtonState.Downloading:
					showDownloadingUI();
					break;
				case ButtonState.Purchased:
					showProductPurchasedUI();
					break;
			}
		}

		private void showBuyUI()
		{
			updateButtonTitleAndColor(productViewModel.DisplayPrice, UIColor.Blue, true);
		}

		private void showPurchasingUI()
		{
			updateButtonTitleAndColor("Processing...", UIColor.Red, false);
		}

		private void showPriceUI()
		{
			updateButtonTitleAndColor(productViewModel.DisplayPrice, UIColor.DarkGray, true);
		}

		private void showProductPurchasedUI()
		{
			updateButtonTitleAndColor("Purchased", UIColor.Red, false);
		}

		private void showDownloadUI()
		{
			updateButtonTitleAndColor("Download", UIColor.Blue, true);
		}

		private void showDownloadingUI()
		{
			updateButtonTitleAndColor("Downloading...", UIColor.Gray, false);
		}

		private void showUpdateUI()
		{
			updateButtonTitleAndColor("Update Available", UIColor.Blue, true);
		}

		/// <summary>
		/// Only the title and enabled flag are applied to buyButton; the title is set for the
		/// Normal state only.
		/// </summary>
		private void updateButtonTitleAndColor(string title, UIColor color, bool enabled)
		{
			buyButton.SetTitle(title, UIControlState.Normal);
			buyButton.Enabled = enabled;
		}
		#endregion
		#endregion

		[Outlet]
		private UIButton buyButton { get; set; }

		[Outlet]
		private UITextView descriptionTextView { get; set; }

		[Outlet]
		private UILabel downloadSizeLabel { get; set; }

		[Outlet]
		private UILabel titleLabel { get; set; }

		[Outlet]
		private NSLayoutConstraint titleLabelTop { get; set; }

		/// <summary>
		/// States in which the button is disabled: Purchasing, Downloading and Purchased. All
		/// others leave it tappable.
		/// </summary>
		private enum ButtonState
		{
			/// <summary>
			/// ShowPrice and Buy both show DisplayPrice as the title and differ only in the colour
			/// passed.
			/// </summary>
			ShowPrice,
			Buy,
			Purchasing,
			Download,
			Update,
			Downloading,
			Purchased
		}
	}
}
