using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Pieces of screens the screens share.
	/// </summary>
	internal static class CommonViews
	{
		/// <summary>
		/// The Cancel action of an alert or action sheet, which only closes it.
		/// </summary>
		internal static UIAlertAction CreateCancelAction()
		{
			return UIAlertAction.Create("Cancel", UIAlertActionStyle.Cancel, null);
		}
	}
}
