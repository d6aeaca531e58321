using System;

#if __UNIFIED__
using UIKit;
using Foundation;
#else
using MonoTouch.UIKit;
using MonoTouch.Foundation;
#endif

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	public class NextDialogViewController : BaseDialogViewController
	{
		#region Properties

		internal Action NextOrDoneClicked {
			set;
			private get;
		}

		internal NextDialogViewController NextViewController {
			set;
			private get;
		}

		internal bool Canceled {
			private set;
			get;
		}

		#endregion
		#region Public Methods

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			View.BackgroundColor	= StandardColors.StandardBackgroundColor;
			NextButton.TouchUpInside 			+= HandleNextButtonClicked;
			CancelButton.TouchUpInside 			+= HandleCancelButtonClicked;

			SecondButton.Hidden					= true;

			CancelButton.SetTitle ("Cancel", UIControlState.Normal);
		}


		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);

			if (NextViewController == null) {
				NextButton.SetTitle ("Done", UIControlState.Normal);
			} else {
				NextButton.SetTitle ("Next", UIControlState.Normal);
			}
		}

		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);

			if (!Canceled)
			{	
				if (NextViewController != null && NavigationController.TopViewController == NextViewController) {
					// moving forward to the next dialog; keep the stack as it is
				} else if (true == NavigationController.ViewControllers [NavigationController.ViewControllers.Length-1].GetType ().Equals (typeof(NextDialogViewController))) 
					{
					NavigationController.PopViewController (true);
					}
				else
					DismissViewController (true, null);

			} else {
				if (NavigationController != null)
					NavigationController.PopViewController(true);
				else
					DismissViewController (true, null);
			}

			if (NextOrDoneClicked != null)
				NextOrDoneClicked ();
		}

		#endregion
		#region Private Methods

		void HandleNextButtonClicked (object sender, EventArgs e)
		{
			if (NextViewController == null)
				this.DismissViewController (true, null);
			else
				this.NavigationController.PushViewController (NextViewController, true);
		}

		void HandleCancelButtonClicked (object sender, EventArgs e)
		{
			Canceled = true;
			this.DismissViewController (true, null);
		}

		#endregion
	}
}
