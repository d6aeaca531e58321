using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A list of choices shown over a screen; closing it (Done or back) tells the caller, which then
	/// reads the choice from the radio group of the root.
	/// </summary>
	public class ChooserDialogViewController : BaseDialogViewController
	{
		private bool closed;

		/// <summary>
		/// Shows root over parent; closed is called once when the list closes.
		/// </summary>
		public static void Show(UIViewController parent, RootElement root, bool animated, ViewClosingEventHandler closed)
		{
			ChooserDialogViewController dialog = new ChooserDialogViewController();
			dialog.Root = root;
			dialog.ModalPresentationStyle = UIModalPresentationStyle.FormSheet;
			dialog.ViewClosing += (sender, e) => closed(sender, e);
			dialog.DoneButton.TouchUpInside += (sender, e) => dialog.DismissViewController(animated, null);
			parent.PresentViewController(dialog, animated, null);
		}

		/// <summary>
		/// Tells the caller the list closes (once).
		/// </summary>
		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
			if (this.closed)
				return;
			this.closed = true;
			this.NotifyViewClosing();
		}
	}
}
