/*
 * Shows one in-app product's page: ViewDidLoad builds the title, description, download size and
 * buy button in code, then works out the button's state from the view model and labels the button
 * to match. While the page is visible it listens to the model's Changed event and redoes those two
 * steps on the main thread. A tap on the button either buys the product or starts its content
 * download, depending on the state last worked out.
 */
using System;

using Foundation;
using UIKit;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	[Register ("IAPProductsDetailViewController")]
	public class IAPProductsDetailViewController : UIViewController
	{
		private const float TopOffsetToProductTitle = 10;

		private InAppProductViewModel productViewModel;
		/// <summary>
		/// Written only by determineButtonState and read by updateUIForButtonState and the tap
		/// handler, so a tap acts on whatever state was computed last.
		/// </summary>
		private ButtonState buttonState;


		internal IAPProductsDetailViewController(InAppProductViewModel product) : base("IAPProductsDetailViewController", null)
		{
			productViewModel = product;
		}

		/// <summary>
		/// The page built in code (the nib is not in the bundle): the product's title, description and download
		/// size, and the buy button.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			Title = productViewModel.Title;
			titleLabel = new UILabel { Text = productViewModel.Title };
			descriptionTextView = new UITextView();
			// Left without text when the product has nothing to download.
			downloadSizeLabel = new UILabel { Text = productViewModel.Product.IsDownloadable ? productViewModel.Product.FormattedDownloadSize : null };
			buyButton = new UIButton(UIButtonType.System);
			buyButton.TouchUpInside += HandleBuyButtonClicked;
			View.AddSubviews(titleLabel, descriptionTextView, downloadSizeLabel, buyButton);
			// The only layout constraint set here: it puts the title 10 points below the top of
			// the view.
			titleLabelTop = titleLabel.TopAnchor.ConstraintEqualTo(View.TopAnchor, TopOffsetToProductTitle);
			titleLabelTop.Active = true;

			setupUITheme();
			// Must come before updateUIForButtonState, which only reads the stored state.
			determineButtonState();
			updateUIForButtonState();
		}

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);

			// Balanced by the removal in ViewWillDisappear, so each appearance adds one handler
			// and each disappearance takes it off again. The state is recomputed here because the
			// model may have changed while the page was hidden.
			productViewModel.Changed += HandleProductChanged;
			determineButtonState();
			updateUIForButtonState();
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);

			productViewModel.Changed -= HandleProductChanged;
		}

		#region IAPProductsDetailViewController.cs
		#region Actions
		/// <summary>
		/// Buys the product at its price, or downloads its content once purchased.
		/// </summary>
		private void HandleBuyButtonClicked(object sender, EventArgs e)
		{
			// Purchasing, Downloading and Purchased fall through with no action; those states also
			// leave the button disabled.
			switch (buttonState)
			{
				case ButtonState.ShowPrice:
				case ButtonState.Buy:
					productViewModel.Purchase();
					break;
				case ButtonState.Download:
				case ButtonState.Update:
					AppWide.InAppPurchaseHelper.StartDownload(productViewModel.ProductIdentifier);
					break;
			}
		}

		private void HandleProductChanged(object sender, EventArgs e)
		{
			// UIKit views must only be touched on the main thread, so both steps run there.
			GCD.RunOnMainThread(() =>
			{
				determineButtonState();
				updateUIForButtonState();
			});
		}
		#endregion

		#region UI
		private void setupUITheme()
		{
			View.BackgroundColor = UIColor.White;

			titleLabel.Font = UIFont.SystemFontOfSize(14);
			titleLabel.TextColor = UIColor.DarkGray;

			descriptionTextView.Text = productViewModel.Description;
		}

		/// <summary>
		/// Buy (ShowPrice where the device may not pay) until purchased, Purchasing while the App Store has
		/// the payment; then Download, Update when newer content is out, Downloading while it downloads, and
		/// Purchased once there is nothing to download.
		/// </summary>
		private void determineButtonState()
		{
			// The order of the checks decides ties. For example, a purchased product whose
			// download is Active shows Downloading even when newer content is also out, because
			// that check comes before the Update check.
			InAppProduct product = productViewModel.Product;
			if (productViewModel.IsPurchasing)
				buttonState = ButtonState.Purchasing;
			else if (!productViewModel.HasBeenPurchased)
				buttonState = AppWide.InAppPurchaseHelper.CanMakePayments ? ButtonState.Buy : ButtonState.ShowPrice;
			else if (productViewModel.State == DownloadState.Active)
				buttonState = ButtonState.Downloading;
			else if (product.WasPurchasedAndNewContentDownloadIsAvailable)
				buttonState = ButtonState.Update;
			else if (productViewModel.HasContentVersionToDownload && !product.WasContentDownloaded)
				buttonState = ButtonState.Download;
			else
				buttonState = ButtonState.Purchased;
		}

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

		private void updateButtonTitleAndColor(string title, UIColor color, bool enabled)
		{
			buyButton.SetTitle(title, UIControlState.Normal);
			// Disabled for Purchasing, Downloading and Purchased, the states whose tap does
			// nothing.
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

		private enum ButtonState
		{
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
