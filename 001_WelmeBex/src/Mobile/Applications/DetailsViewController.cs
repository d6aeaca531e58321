using System;

using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The iPad's detail pane before a screen is chosen from the menu: it says where to choose one.
	/// </summary>
	public class DetailsViewController : UIViewController
	{
		/// <summary>
		/// The split view the pane belongs to.
		/// </summary>
		public UISplitViewController IPadViewController { get; set; }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			View.BackgroundColor = UIColor.White;
			View.AddSubview(new UILabel(new CGRect(0, 0, View.Bounds.Width, 44)) { Text = "Choose a screen from the menu." });
		}
	}
}
