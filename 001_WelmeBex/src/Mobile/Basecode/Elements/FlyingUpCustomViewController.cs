using System;
using UIKit;

namespace WelmeBex.Mobile.Basecode.Elements
{
	/// <summary>
	/// What a flying-up panel shows: a message and, when it has a caption, a "don't show again" box.
	/// </summary>
	public class FlyingUpCustomViewController : UIViewController
	{
		private readonly string message;
		private readonly string dontShowAgainCaption;

		/// <summary>
		/// The panel's message, the caption of its "don't show again" box (null: no box), and the action run
		/// when the user changes the box.
		/// </summary>
		public FlyingUpCustomViewController(string message, string dontShowAgainCaption, Action dontShowAgainChanged)
		{
			this.message = message;
			this.dontShowAgainCaption = dontShowAgainCaption;
			this.DontShowAgainRadioBox.ValueChanged += (sender, e) => dontShowAgainChanged();
		}

		/// <summary>
		/// The "don't show again" box.
		/// </summary>
		public UISwitch DontShowAgainRadioBox { get; } = new UISwitch();

		/// <summary>
		/// Lays out the message, then the box with its caption.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			View.AddSubview(new UILabel { Text = this.message, Lines = 0 });
			if (this.dontShowAgainCaption != null)
			{
				View.AddSubview(new UILabel { Text = this.dontShowAgainCaption });
				View.AddSubview(this.DontShowAgainRadioBox);
			}
		}
	}
}
