using System;
using System.CodeDom.Compiler;
using System.Drawing;

using Foundation;
using UIKit;
using WelmeBex.Shared.Resources;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities;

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

		/// <summary>
		/// The margin of the title and the price from the row's edges.
		/// </summary>
		private const float DefaultMargin = 15;

		/// <summary>
		/// A row built in code (there is no nib): the title, price, download status and supported vehicles labels,
		/// the purchased image, the download button (which does the download action) and its progress bar.
		/// </summary>
		internal IAPProductRow() : base(UITableViewCellStyle.Default, CellReuseIdentifier)
		{
			titleLabel = new UILabel();
			priceLabel = new UILabel();
			downloadStatusLabel = new UILabel();
			supportedVehiclesLabel = new UILabel();
			purchasedImage = new UIImageView();
			downloadProgressBar = new UIProgressView();
			DownloadActionButton = downloadActionButton = new UIButton(UIButtonType.System);
			downloadActionButton.TouchUpInside += (sender, e) => DownloadAction?.Invoke();
			ContentView.AddSubviews(titleLabel, priceLabel, purchasedImage, downloadStatusLabel, supportedVehiclesLabel, downloadProgressBar, downloadActionButton);

			titleLabelLeadingMargin = titleLabel.LeadingAnchor.ConstraintEqualTo(ContentView.LeadingAnchor, DefaultMargin);
			priceLabelTrailingMargin = ContentView.TrailingAnchor.ConstraintEqualTo(priceLabel.TrailingAnchor, DefaultMargin);
			downloadActionButtonWidth = downloadActionButton.HeightAnchor.ConstraintEqualTo(DefaultMargin * 2);
			titleLabelLeadingMargin.Active = priceLabelTrailingMargin.Active = downloadActionButtonWidth.Active = true;

			setupUIStyles();
		}

		private void displayActiveDownloadView()
		{
			NSThreadHelper.PerformUIThreadNow(() =>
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
			NSThreadHelper.PerformUIThreadNow(() => {
				hideAllDownloadElements();
				hideAllPurchased();
				downloadStatusLabel.Hidden = false;
			});
		}

		private void displayDownloadPausedView()
		{
			NSThreadHelper.PerformUIThreadNow(() =>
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
			NSThreadHelper.PerformUIThreadNow(() =>
			{
				hideAllDownloadElements();
				hideAllPurchased();

				downloadStatusLabel.Hidden = false;
			});
		}

		private void displayDownloadView()
		{
			NSThreadHelper.PerformUIThreadNow(() => {
				hideAllDownloadElements();
				hideAllPurchased();

				downloadActionButton.Hidden = false;
				updatePurchaseAndDownloadStatusImageFromState();
			});
		}

		private void displayPurchasedView()
		{
			NSThreadHelper.PerformUIThreadNow(() => {
				priceLabel.Hidden = true;

				hideAllDownloadElements();
				updateLayoutConstraintsToDefaults();

				purchasedImage.Hidden = false;
				downloadStatusLabel.Hidden = false;
			});
		}

		private void displayNotPurchasedView()
		{
			NSThreadHelper.PerformUIThreadNow(() => {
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
				NSThreadHelper.PerformUIThreadNow(() => {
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

		private void hideAllPurchased()
		{
			purchasedImage.Hidden = true;
		}

		private void updateLayoutConstraintsToDefaults()
		{
			titleLabelLeadingMargin.Constant = DefaultMargin;
			priceLabelTrailingMargin.Constant = DefaultMargin;
		}

		/// <summary>
		/// Shows the price until the product is purchased, then that it is (with how its content download goes),
		/// and the download button with what it does now.
		/// </summary>
		private void updatePurchaseAndDownloadStatusImageFromState()
		{
			bool purchased = productViewModel.HasBeenPurchased;
			priceLabel.Hidden = purchased;
			purchasedImage.Hidden = !purchased;
			if (purchased)
			{
				downloadStatusLabel.Hidden = false;
				downloadStatusLabel.Text = productViewModel.FormattedDownloadStatusString ?? "Purchased";
			}
			downloadActionButton.SetTitle(buttonStateAction.ToString(), UIControlState.Normal);
			downloadActionButton.Hidden = buttonStateAction == ButtonStateAction.None;
		}

		/// <summary>
		/// What the download button does in the download's state: for a purchased product with content to
		/// download, start it (again after a failure or stop); while it runs, stop (or pause) it; resume it when
		/// paused; nothing once it is done, or while it stops or waits.
		/// </summary>
		private System.Action getDownloadActionFromState(DownloadState state)
		{
			string productIdentifier = productViewModel.Identifier;
			bool canDownload = productViewModel.HasBeenPurchased && productViewModel.HasContentVersionToDownload;
			switch (state)
			{
				case DownloadState.Waiting:
					buttonStateAction = productViewModel.DownloadStatus.SubStatus != DownloadSubStatus.None ? ButtonStateAction.Waiting : canDownload ? ButtonStateAction.Start : ButtonStateAction.None;
					break;
				case DownloadState.Canceled:
					buttonStateAction = canDownload ? ButtonStateAction.Start : ButtonStateAction.None;
					break;
				case DownloadState.Failed:
					buttonStateAction = canDownload ? ButtonStateAction.Retry : ButtonStateAction.None;
					break;
				case DownloadState.Active:
					IDownloadInfo info = downloadManager.GetInfoForIdentifier(productIdentifier);
					buttonStateAction = info != null && info.SupportsPause ? ButtonStateAction.Pause : ButtonStateAction.Stop;
					break;
				case DownloadState.Paused:
					buttonStateAction = ButtonStateAction.Resume;
					break;
				case DownloadState.CancelStarted:
					buttonStateAction = ButtonStateAction.Waiting;
					break;
				default:
					buttonStateAction = ButtonStateAction.None;
					break;
			}
			switch (buttonStateAction)
			{
				case ButtonStateAction.Start:
				case ButtonStateAction.Retry:
					return () => downloadManager.StartDownload(productIdentifier);
				case ButtonStateAction.Stop:
					return () => downloadManager.StopDownload(productIdentifier);
				case ButtonStateAction.Pause:
					return () => downloadManager.PauseDownload(productIdentifier);
				case ButtonStateAction.Resume:
					return () => downloadManager.ResumeDownload(productIdentifier);
				default:
					return null;
			}
		}

		/// <summary>
		/// Shows how far the download got.
		/// </summary>
		private void updateStateFromDownloadInfo(IDownloadInfo info)
		{
			downloadProgressBar.Progress = info.DownloadPercentage / 100;
			downloadStatusLabel.Text = info.FormattedDownloadStatusString;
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
