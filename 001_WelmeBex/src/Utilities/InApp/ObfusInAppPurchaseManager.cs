using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Shared.InAppPurchasing;

namespace WelmeBex.Utilities.InApp
{
	/// <summary>
	/// The purchase of the adapter's features: their add-ons not bought yet, with their App Store prices, and the
	/// prompt that buys them.
	/// </summary>
	public sealed class ObfusInAppPurchaseManager
	{
		private readonly List<string> productIdentifiers = new List<string>();

		/// <summary>
		/// A manager without items.
		/// </summary>
		public ObfusInAppPurchaseManager()
		{
			this.PurchasePrompt = new PurchasePromptView();
		}

		/// <summary>
		/// The prompt that lists the items not bought yet, each to buy.
		/// </summary>
		public PurchasePromptView PurchasePrompt { get; private set; }

		/// <summary>
		/// The adapter the items are for (its serial number).
		/// </summary>
		public string AdapterSerialNumber { get; private set; }

		/// <summary>
		/// The standard purchase items for the adapter: the add-on of each feature.
		/// </summary>
		public void PopulateUsingStandardPurchaseItems(List<OBDLinkAdapterFeatures> features, string adapterSerialNumber)
		{
			this.productIdentifiers.Clear();
			this.productIdentifiers.AddRange(features.Select(feature => InAppPurchaseManager.AddOnProductIdentifier(feature.ToString())));
			this.AdapterSerialNumber = adapterSerialNumber;
		}

		/// <summary>
		/// Asks the App Store about the items; the callback (on the main thread) gets one line per item not bought
		/// yet, its name and price (empty when all are bought), or null when the App Store could not be asked. The
		/// prompt then offers the same items.
		/// </summary>
		public void PreparePurchaseItems(Action<StringBuilder> prepared)
		{
			InAppPurchaseHelper helper = AppWide.InAppPurchaseHelper;
			EventHandler<InAppPurchaseQueryInventoryEventArgs> received = null;
			EventHandler<InAppPurchaseErrorEventArgs> failed = null;
			Action stopListening = () =>
			{
				helper.QueryInventoryResponseReceived -= received;
				helper.QueryInventoryFailed -= failed;
			};
			received = (sender, e) =>
			{
				stopListening();
				List<InAppProductViewModel> items = this.productIdentifiers
					.Select(productIdentifier => InAppProductMetadata.Find(productIdentifier))
					.Where(metadata => metadata != null && metadata.ProductViewModel != null && !metadata.ProductViewModel.HasBeenPurchased)
					.Select(metadata => metadata.ProductViewModel)
					.ToList();
				this.PurchasePrompt.Items = items;
				StringBuilder text = new StringBuilder();
				items.ForEach(item => text.AppendLine(item.Title + ": " + item.DisplayPrice));
				prepared(text);
			};
			failed = (sender, e) =>
			{
				stopListening();
				prepared(null);
			};
			helper.QueryInventoryResponseReceived += received;
			helper.QueryInventoryFailed += failed;
			InAppPurchaseManager.QueryInventory();
		}

		/// <summary>
		/// The prompt: a heading (section 0) and the items to buy (section 1), each a button that buys it.
		/// </summary>
		public sealed class PurchasePromptView : UIView
		{
			internal PurchasePromptView()
			{
				this.Items = new List<InAppProductViewModel>();
				this.Title = "Purchase Extras";
			}

			/// <summary>
			/// The prompt's heading.
			/// </summary>
			public string Title { get; set; }

			/// <summary>
			/// What the prompt tells above the items.
			/// </summary>
			public string Message { get; set; }

			internal List<InAppProductViewModel> Items { get; set; }

			/// <summary>
			/// The heading and the items.
			/// </summary>
			public int NumberOfSections()
			{
				return 2;
			}

			/// <summary>
			/// The rows of the section: the heading's one, the items'.
			/// </summary>
			public int RowsInSection(int section)
			{
				return section == 0 ? 1 : this.Items.Count;
			}

			/// <summary>
			/// Shows the prompt over the screen: Cancel, and a button per item (name and price) that buys it.
			/// </summary>
			public void Show()
			{
				List<InAppProductViewModel> items = this.Items;
				UIAlertView alert = new UIAlertView(this.Title, this.Message, null, "Cancel", items.Select(item => item.Title + " " + item.DisplayPrice).ToArray());
				alert.Clicked += (sender, e) =>
				{
					if (e.ButtonIndex >= alert.FirstOtherButtonIndex && alert.FirstOtherButtonIndex >= 0)
						items[(int)(e.ButtonIndex - alert.FirstOtherButtonIndex)].Purchase();
				};
				alert.Show();
			}
		}
	}
}
