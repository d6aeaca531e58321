/*
 * Shows a message in a FlyingUpManager sheet with a don't-show-again option, stores the choice in
 * NSUserDefaults, and then runs the positive or negative action on the main thread. Callers set
 * PositiveButtonAction and NegativeButtonAction before Show, since the closures read the fields
 * when they run.
 */
using System;

using Foundation;
using UIKit;
using WelmeBex.Mobile.Basecode.Elements;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	public partial class WarningDialog
	{
		private readonly string message;

		private readonly string negativeButtonTitle;
		private readonly string positiveButtonTitle;

		private Action positiveButtonAction;
		private Action negativeButtonAction;

		private bool displayNextTime;

		public WarningDialog(string message) : this(message, RS.WarningDialog_No, RS.WarningDialog_Yes)
		{
		}

		WarningDialog(string message, string negativeButtonTitle, string positiveButtonTitle)
		{
			this.message = message;

			this.negativeButtonTitle = negativeButtonTitle;
			this.positiveButtonTitle = positiveButtonTitle;
		}

		public void Show(UIViewController parentController, bool hideDoNotShowAgainOption = false)
		{
			using (FlyingUpManager manager = new FlyingUpManager (parentController)) {
				// The sheet is 90% of the parent's width and 140 points tall, so a 320-point-wide
				// parent gives 288 by 140.
				manager.AppearingChildViewController.View.Bounds = new CoreGraphics.CGRect (0, 0, parentController.View.Bounds.Width * 0.9f, 140);

				// Passing null as the option text hides the don't-show-again choice;
				// DoNotDisplayAgainPositiveAction is the callback that sets DisplayNextTime.
				FlyingUpCustomViewController cvc = new FlyingUpCustomViewController (message, hideDoNotShowAgainOption ? null : RS.WarningDialog_DontShowAgain, DoNotDisplayAgainPositiveAction);
				manager.AppearingChildViewController.View.AddSubview (cvc.View);

				manager.Completion = (animated) => {
					// Only when DisplayNextTime was set does completion store true, under one of
					// two keys chosen by whether the checkbox is on.
					if (DisplayNextTime) {
						NSUserDefaults.StandardUserDefaults.SetBool (true, cvc.DontShowAgainRadioBox.On ? AppDelegate.Warning_DontDisplayNextTime : AppDelegate.Warning_DisplayNextTime);

						NSUserDefaults.StandardUserDefaults.Synchronize ();
					}

					if (this.positiveButtonAction != null) {
						parentController.InvokeOnMainThread (this.positiveButtonAction);
					}
				};

				manager.Cancelation = (animated) => {
					// Cancelling always stores the checkbox state under the don't-display key,
					// whether or not DisplayNextTime was set.
					NSUserDefaults.StandardUserDefaults.SetBool (cvc.DontShowAgainRadioBox.On, AppDelegate.Warning_DontDisplayNextTime);
					NSUserDefaults.StandardUserDefaults.Synchronize ();

					if (this.negativeButtonAction != null) {
						parentController.InvokeOnMainThread (this.negativeButtonAction);
					}
				};

				manager.Show (animated: true);
			}
		}

		void DoNotDisplayAgainPositiveAction ()
		{
			DisplayNextTime = true;
		}

		public Action NegativeButtonAction {
			set {
				this.negativeButtonAction = value;
			}
		}

		public Action PositiveButtonAction {
			set {
				this.positiveButtonAction = value;
			}
		}

		public bool DisplayNextTime {
			get { return this.displayNextTime; }
			private set { this.displayNextTime = value; }
		}
	}
}
