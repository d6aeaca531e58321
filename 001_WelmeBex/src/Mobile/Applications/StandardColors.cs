using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The colours the app's dialogs share.
	/// </summary>
	internal static class StandardColors
	{
		/// <summary>
		/// The background of a dialog's page: the light grey of the app's tables.
		/// </summary>
		internal static UIColor StandardBackgroundColor
		{
			get { return TableViewUtilities.PLXSuperLightGrey; }
		}
	}
}
