// Stand-in of iOS's StoreKit.SKStoreProductViewController (host): the App Store's page of a product, shown in the app.
using System;
using UIKit;

namespace StoreKit
{
	/// <summary>
	/// The App Store's page of a product: here a screen titled "App Store" with a Done button, which closes it
	/// and raises Finished.
	/// </summary>
	public class SKStoreProductViewController : UIViewController
	{
		/// <summary>
		/// Raised when the user taps Done.
		/// </summary>
		public event EventHandler Finished;

		/// <summary>
		/// Lays out the page: its title and the Done button.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Title = "App Store";
			UIButton done = new UIButton(UIButtonType.Custom);
			done.SetTitle("Done", UIControlState.Normal);
			done.TouchUpInside += (sender, e) =>
			{
				DismissViewController(true, null);
				EventHandler finished = Finished;
				if (finished != null)
				{
					finished(this, EventArgs.Empty);
				}
			};
			View.AddSubview(done);
		}
	}
}
