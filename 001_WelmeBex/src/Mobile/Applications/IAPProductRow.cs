using System;
using System.CodeDom.Compiler;
using System.Drawing;

using Foundation;
using UIKit;
using WelmeBex.Shared.Resources;
using WelmeBex.Shared.InAppPurchasing;

namespace WelmeBex.Mobile.Applications
{
	[Register ("IAPProductRow")]
	public partial class IAPProductRow : UITableViewCell
	{
		public static readonly string CellReuseIdentifier = "IAPProductRow";
		public static readonly NSString Key = new NSString ("IAPProductRow");
		public static UINib Nib;
		private ButtonStateAction buttonStateAction;
		private IDownloadManager downloadManager;
		private InAppProductViewModel productViewModel;

		public System.Action DownloadAction { get; private set; }

		public UIButton DownloadActionButton { get; private set; }

		private void displayActiveDownloadView()
		{
			CrossThread.RunOnMainThread(() =>
			{
				hideAllDownloadElements();
				hideAllPurchased();

				downloadStatusLabel.Hidden = false;
				downloadProgressBar.Hidden = false;
				downloadActionButton.Hidden = false;
			});
		}

		private void displayFailedDownloadView()
		{
			CrossThread.RunOnMainThread(() => {
				hideAllDownloadElements();
				hideAllPurchased();
				downloadStatusLabel.Hidden = false;
			});
		}

		private void displayDownloadPausedView()
		{
			CrossThread.RunOnMainThread(() =>
			{
				hideAllDownloadElements();
				hideAllPurchased();

				downloadStatusLabel.Hidden = false;
				downloadActionButton.Hidden = false;
				updatePurchaseAndDownloadStatusImageFromState();
			});
		}

		private void displayDownloadWaitingView()
		{
			CrossThread.RunOnMainThread(() =>
			{
				hideAllDownloadElements();
				hideAllPurchased();

				downloadStatusLabel.Hidden = false;
			});
		}

		private void displayDownloadView()
		{
			CrossThread.RunOnMainThread(() => {
				hideAllDownloadElements();
				hideAllPurchased();

				downloadActionButton.Hidden = false;
				updatePurchaseAndDownloadStatusImageFromState();
			});
		}

		private void displayPurchasedView()
		{
			CrossThread.RunOnMainThread(() => {
				priceLabel.Hidden = true;

				hideAllDownloadElements();
				updateLayoutConstraintsToDefaults();

				purchasedImage.Hidden = false;
				downloadStatusLabel.Hidden = false;
			});
		}

		private void displayNotPurchasedView()
		{
			CrossThread.RunOnMainThread(() => {
				hideAllDownloadElements();
				hideAllPurchased();
				priceLabel.Hidden = false;
			});
		}

		private void setupUIStyles()
		{
			this.BackgroundColor = StylerEngine.CurrentStyler.PrimaryBackgroundColor;
			titleLabel.TextColor = StylerEngine.CurrentStyler.PrimaryTextColor;
			titleLabel.Font = StylerEngine.CurrentStyler.ProductNameUIFont;
			titleLabel.BackgroundColor = StylerEngine.CurrentStyler.PrimaryBackgroundColor;

			priceLabel.Font = StylerEngine.CurrentStyler.ProductPriceUIFont;
			priceLabel.TextColor = StylerEngine.CurrentStyler.PrimaryTextColor;
			priceLabel.BackgroundColor = StylerEngine.CurrentStyler.PrimaryBackgroundColor;

			purchasedImage.BackgroundColor = StylerEngine.CurrentStyler.PrimaryBackgroundColor;

			downloadStatusLabel.Font = StylerEngine.CurrentStyler.ProductDescriptionFont;
			downloadStatusLabel.TextColor = StylerEngine.CurrentStyler.PrimaryTextColor;
			downloadStatusLabel.BackgroundColor = StylerEngine.CurrentStyler.PrimaryBackgroundColor;

			downloadActionButton.TintColor = StylerEngine.CurrentStyler.PrimaryTextColor;
			downloadActionButton.BackgroundColor = StylerEngine.CurrentStyler.SecondaryBackgroundColor;

			downloadProgressBar.TintColor = StylerEngine.CurrentStyler.PrimaryTextColor;
		}

		private void updateUIForProduct()
		{
			lock (productViewModel)
			{
				downloadStatusLabel.Text = productViewModel.Description;

				if (productViewModel.Title.ContainsIgnoreCase("ECOmmand"))
					titleLabel.Text = Strings.ecommandDisplayNameKey.Translate();
				else
					titleLabel.Text = productViewModel.Title;

				priceLabel.Text = productViewModel.GetFormattedPrice(downloadManager);
				CrossThread.RunOnMainThread(() => {
					determineDownloadActionFromButtonState();
					updatePurchaseAndDownloadStatusImageFromState();
					DownloadAction = getDownloadActionFromState(productViewModel.ButtonState);
					//Check to see if content is still downloading
					IDownloadInfo info = downloadManager.GetInfoForIdentifier(productViewModel.Identifier);
					if (info != null)
					{
						switch (productViewModel.DisplayState)
						{
							default:
								displayActiveDownloadView();
								break;
						}
						updateStateFromDownloadInfo(info);
					}
				});
			}
		}

		internal void InitializeCell(InAppProductViewModel productViewModel, IDownloadManager downloadManager)
		{
			this.productViewModel = productViewModel;
			this.downloadManager = downloadManager;
			updateUIForProduct();
		}
		private void hideAllDownloadElements()
		{
			downloadActionButton.Hidden = true;
			downloadProgressBar.Hidden = true;
			downloadStatusLabel.Hidden = true;
		}

		#region IAPProductRow.cs
		#region Actions
		private void determineDownloadActionFromButtonState()
		{
			if (productViewModel != null)
				DownloadAction = getDownloadActionFromState(productViewModel.ButtonState);
		}
		#endregion
		#endregion

		[Outlet]
		private UIButton downloadActionButton { get; set; }

		[Outlet]
		private NSLayoutConstraint downloadActionButtonWidth { get; set; }

		[Outlet]
		private UIProgressView downloadProgressBar { get; set; }

		[Outlet]
		private UILabel downloadStatusLabel { get; set; }

		[Outlet]
		private UILabel priceLabel { get; set; }

		[Outlet]
		private NSLayoutConstraint priceLabelTrailingMargin { get; set; }

		[Outlet]
		private UIImageView purchasedImage { get; set; }

		[Outlet]
		private UILabel titleLabel { get; set; }

		[Outlet]
		private NSLayoutConstraint titleLabelLeadingMargin { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel supportedVehiclesLabel { get; set; }

		private enum ButtonStateAction
		{
			None,
			Pause,
			Retry,
			Start,
			Stop,
			Resume,
			Waiting
		}
	}
}
